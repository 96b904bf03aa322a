/*
 * Searches the Indexing Service catalog named by catalogName through the MSIDXS OLE DB provider,
 * and builds that catalog's registry path for other code. query strips quotes from a term and
 * builds a ranked full-text search over contents, title and file name, while freeQuery sends the
 * given SQL. Both open a new connection on each call and return a reader that owns it, or null
 * after a provider error. catalogName is a public static field, so changing it changes the
 * registry path and every later query.
 */
using System;
using System.Data.OleDb;
using Microsoft.Win32;

namespace WISConnection
{
	/// <summary>
	/// Summary description for WISConnect.
	/// </summary>
	public class WISConnect
	{
        /// <summary>
        /// Read on every call, so a new value applies to the next query or registry path built.
        /// </summary>
        public static string catalogName = "FusionSearch";

        public enum SearchType { AND, OR, ANDOR };

        public WISConnect()
        {
            
        }

        public static string getCatalogRegistryPath()
        {
            // With the default name this yields the path ending in Catalogs\FusionSearch.
            return "SYSTEM\\CurrentControlSet\\Control\\ContentIndex\\Catalogs\\" + WISConnect.catalogName;
        }

        private static string cleanSearchTerm(string searchTerm)
        {
            // A null term becomes empty, which still produces a query, just with an empty phrase.
            if (searchTerm == null)
            {
                return "";
            }
            // Both quote kinds are removed because the term is placed inside a double-quoted
            // phrase within a single-quoted ISABOUT string; for example O'Brien becomes OBrien.
            return searchTerm.Replace("'", "").Replace("\"", "");
        }

        /// <summary>
        /// Runs caller-supplied SQL against the catalog as is. Returns null when the provider
        /// raises an error; closing the reader closes the connection.
        /// </summary>
        public static System.Data.OleDb.OleDbDataReader freeQuery(string searchSQL)
        {
            System.Data.OleDb.OleDbConnection myConnection = new OleDbConnection();
            System.Data.OleDb.OleDbCommand myCommand = new System.Data.OleDb.OleDbCommand();
            OleDbDataReader RetVal = null;

            try
            {
                myConnection.ConnectionString = "Provider=MSIDXS;Data Source=" + WISConnect.catalogName + ";";
                myCommand.Connection = myConnection;
                myCommand.CommandText = searchSQL;
                myConnection.Open();
                RetVal = myCommand.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
            }
            catch (OleDbException ex)
            {
                System.Console.WriteLine("Error querying indexing service!" + ex.ErrorCode);
                myConnection.Close();
            }

            return RetVal;
        }

        public static System.Data.OleDb.OleDbDataReader query(string searchTerm)
        {
            System.Data.OleDb.OleDbConnection myConnection = new OleDbConnection();
            System.Data.OleDb.OleDbCommand myCommand = new System.Data.OleDb.OleDbCommand();
            OleDbDataReader RetVal = null;

            try
            {
                myConnection.ConnectionString = "Provider=MSIDXS;Data Source=" + WISConnect.catalogName + ";";
                myCommand.Connection = myConnection;

                string qu;
                qu = "SELECT Path, Write, Characterization, DocAuthor, size " +
                     "FROM scope() WHERE (";

                searchTerm = cleanSearchTerm(searchTerm);
                
                // A match in the title or file name weighs 1 and a match in the contents weighs
                // 0.8, so those fields rank higher under ORDER BY Rank desc. For the term report
                // the first clause is CONTAINS (Contents, 'ISABOUT ("report" WEIGHT(0.8))').
                qu = qu
                    + "CONTAINS (Contents, 'ISABOUT (\"" + searchTerm + "\" WEIGHT(0.8))') OR "
                    + "CONTAINS (DocTitle, 'ISABOUT (\"" + searchTerm + "\" WEIGHT(1))') OR "
                    + "CONTAINS (Filename, 'ISABOUT (\"" + searchTerm + "\" WEIGHT(1))')";
                qu += ") ORDER by Rank desc";

                myCommand.CommandText = qu;
                myConnection.Open();
                // CloseConnection hands the connection to the reader, so the caller must close the
                // reader to release it.
                RetVal = myCommand.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
            }
            catch (OleDbException ex)
            {
                System.Console.WriteLine("Error querying indexing service!" + ex.ErrorCode);
                // No reader owns the connection on this path, so it is closed here and null is
                // returned.
                myConnection.Close();
            }

            return RetVal;
        }
	}
}
