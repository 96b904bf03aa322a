/*
 * Stand-in for the Windows shell's shell32.dll, which these machines don't have. SearchLibrary's
 * FileIcon asks it for icons; this shell has none, so both calls answer that no icon was found.
 */
#include <stddef.h>

/* ExtractIconEx: the number of icons extracted, here none. */
unsigned int ExtractIconEx(const char *file, int index, void **large, void **small, unsigned int icons)
{
	return 0;
}

/* SHGetFileInfo: 0 when the file's information could not be had. */
size_t SHGetFileInfo(const char *path, unsigned int attributes, void *info, unsigned int size, unsigned int flags)
{
	return 0;
}
