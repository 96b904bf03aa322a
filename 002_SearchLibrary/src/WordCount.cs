/*
 * Pairs a word with a count; only the two-argument constructor records the word's length.
 */
namespace SearchLibrary
{
	public class WordCount
	{
		public string word;
		public int count;
		public int wordLength;
		
		public WordCount(string inWord, int inCount)
		{
			word=inWord;
			count=inCount;
			wordLength=inWord.Length;
		}
		
		public WordCount()
		{
			count=0;
		}
		
		public void increment()
		{
			count++;
		}
	}
}
