// Stand-in for the Indexing Service's OLE DB provider (MSIDXS), which these machines don't have;
// under Mono, System.Data's OleDb classes only throw. It answers the Indexing Service SQL that
// WISConnect writes, SELECT <columns> FROM scope() [WHERE CONTAINS (<property>, '... "phrase" ...
// [WEIGHT(w)] ...') [OR CONTAINS (...)]...] [ORDER BY Rank DESC], from the files of the catalog's
// searched scopes, best rank first. A phrase with no word in it is refused, as the service refuses it.
using System.Collections;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using CIODMLib;
using Microsoft.Win32;

namespace System.Data
{
	public enum CommandBehavior
	{
		CloseConnection = 32
	}
}

namespace System.Data.OleDb
{
	public class OleDbException : ExternalException
	{
		public OleDbException(string message) : base(message, unchecked((int)0x80040E14))
		{
		}
	}

	public class OleDbConnection
	{
		public string ConnectionString { get; set; }
		internal string catalogName;

		/// <summary>
		/// Throws when the Data Source names no catalog.
		/// </summary>
		public void Open()
		{
			catalogName = Regex.Match(ConnectionString, @"Data Source=([^;]*)", RegexOptions.IgnoreCase).Groups[1].Value.Trim();
			RegistryKey catalogKey = Registry.LocalMachine.OpenSubKey(AdminIndexServerClass.catalogsPath + catalogName);
			if (catalogName == "" || catalogKey == null)
			{
				throw new OleDbException("There is no catalog named '" + catalogName + "'.");
			}
			catalogKey.Close();
		}

		/// <summary>
		/// The provider holds nothing for a connection but the catalog it names.
		/// </summary>
		public void Close()
		{
			catalogName = null;
		}
	}

	public class OleDbCommand
	{
		private const string containsPattern = @"CONTAINS\s*\(\s*(?<property>\w+)\s*,\s*'(?<restriction>[^']*)'\s*\)";
		private static Regex select = new Regex(@"^\s*SELECT\s+(?<columns>\w+(\s*,\s*\w+)*)\s+FROM\s+scope\s*\(\s*\)"
			+ @"(\s+WHERE\s+(?<open>\()?\s*" + containsPattern + @"(\s+OR\s+" + containsPattern + @")*\s*(?(open)\)))?"
			+ @"(\s+ORDER\s+BY\s+Rank\s+DESC)?\s*$", RegexOptions.IgnoreCase);
		private static Regex phrase = new Regex("\"(?<phrase>[^\"]*)\"(.*WEIGHT\\s*\\(\\s*(?<weight>[0-9.]+)\\s*\\))?", RegexOptions.IgnoreCase);
		private static string[] columnNames = { "Path", "Write", "Characterization", "DocAuthor", "size" };

		public OleDbConnection Connection { get; set; }
		public string CommandText { get; set; }

		/// <summary>
		/// With CloseConnection, closing the reader closes the command's connection.
		/// </summary>
		public OleDbDataReader ExecuteReader(CommandBehavior behavior)
		{
			Match query = select.Match(CommandText);
			if (!query.Success)
			{
				throw new OleDbException("The provider can't read this query: " + CommandText);
			}
			string[] columns = Regex.Split(query.Groups["columns"].Value, @"\s*,\s*");
			foreach (string column in columns)
			{
				if (Array.FindIndex(columnNames, name => name.Equals(column, StringComparison.OrdinalIgnoreCase)) < 0)
				{
					throw new OleDbException("There is no column " + column + ".");
				}
			}

			//each restriction's phrase, read once for all the files
			Match[] restrictions = new Match[query.Groups["restriction"].Captures.Count];
			for (int i = 0; i < restrictions.Length; i++)
			{
				restrictions[i] = phrase.Match(query.Groups["restriction"].Captures[i].Value);
				if (!Regex.IsMatch(restrictions[i].Groups["phrase"].Value, @"\w"))
				{
					throw new OleDbException("Expecting phrase in '" + query.Groups["restriction"].Captures[i].Value + "'.");
				}
			}

			RegistryKey catalogKey = Registry.LocalMachine.OpenSubKey(AdminIndexServerClass.catalogsPath + Connection.catalogName);
			int maxCharacterization = 1.Equals(catalogKey.GetValue("GenerateCharacterization")) ? (int)catalogKey.GetValue("MaxCharacterization", 0) : -1;
			catalogKey.Close();

			ArrayList rows = new ArrayList();
			ArrayList ranks = new ArrayList();
			foreach (string file in CatAdm.searchedFiles(Connection.catalogName))
			{
				string text = File.ReadAllText(file);
				bool isHtml = Regex.IsMatch(file, @"\.html?$", RegexOptions.IgnoreCase);
				string title = isHtml ? Regex.Match(text, @"<title>(.*?)</title>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups[1].Value : "";
				Match author = Regex.Match(text, "<meta\\s+name=\"author\"\\s+content=\"([^\"]*)\"", RegexOptions.IgnoreCase);

				double rank = restrictions.Length == 0 ? 1 : 0;
				for (int i = 0; i < restrictions.Length; i++)
				{
					string property = query.Groups["property"].Captures[i].Value;
					string within = property.Equals("Contents", StringComparison.OrdinalIgnoreCase) ? text
						: property.Equals("Filename", StringComparison.OrdinalIgnoreCase) ? Path.GetFileName(file)
						: property.Equals("DocTitle", StringComparison.OrdinalIgnoreCase) ? title : null;
					Match restriction = restrictions[i];
					if (within == null)
					{
						throw new OleDbException("The provider can't read CONTAINS (" + property + ", '" + query.Groups["restriction"].Captures[i].Value + "').");
					}
					double weight = restriction.Groups["weight"].Success ? double.Parse(restriction.Groups["weight"].Value, CultureInfo.InvariantCulture) : 1;
					if (within.IndexOf(restriction.Groups["phrase"].Value, StringComparison.OrdinalIgnoreCase) >= 0 && weight > rank)
					{
						rank = weight;
					}
				}
				if (rank == 0)
				{
					continue;
				}

				Hashtable row = new Hashtable(StringComparer.OrdinalIgnoreCase);
				row["Path"] = file;
				row["Write"] = File.GetLastWriteTime(file);
				row["Characterization"] = maxCharacterization < 0 ? (object)DBNull.Value : text.Substring(0, Math.Min(text.Length, maxCharacterization));
				row["DocAuthor"] = isHtml && author.Success ? (object)author.Groups[1].Value : DBNull.Value;
				row["size"] = new FileInfo(file).Length;
				int at = 0;
				while (at < ranks.Count && (double)ranks[at] >= rank)
				{
					at++;
				}
				ranks.Insert(at, rank);
				rows.Insert(at, row);
			}
			return new OleDbDataReader(rows, columns, (behavior & CommandBehavior.CloseConnection) != 0 ? Connection : null);
		}
	}

	public class OleDbDataReader
	{
		private ArrayList rows;
		private string[] columns;
		private int current = -1;
		private OleDbConnection connection;

		internal OleDbDataReader(ArrayList inRows, string[] inColumns, OleDbConnection inConnection)
		{
			rows = inRows;
			columns = inColumns;
			connection = inConnection;
		}

		public bool Read()
		{
			current++;
			return current < rows.Count;
		}

		/// <summary>
		/// A selected column's value in the current row; any other column throws.
		/// </summary>
		public object this[string name]
		{
			get
			{
				if (Array.FindIndex(columns, column => column.Equals(name, StringComparison.OrdinalIgnoreCase)) < 0)
				{
					throw new IndexOutOfRangeException(name);
				}
				return ((Hashtable)rows[current])[name];
			}
		}

		public void Close()
		{
			if (connection != null)
			{
				connection.Close();
			}
		}
	}
}
