using System;
using System.Collections;
using System.Data.OleDb;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CIODMLib;
using Microsoft.Win32;
using WISConnection;
using Xunit;

public class WISConnectionTests : TestBase
{
	[Fact]
	public void QueryGivesTheMatchingFilesInRankOrder()
	{
		createIndex("notes.txt", "the heron flies", "heron.txt", "nothing here", "other.txt", "plain");

		OleDbDataReader reader = WISConnect.query("'heron\"");
		ArrayList paths = new ArrayList();
		while (reader.Read())
		{
			paths.Add(reader["Path"]);
		}
		reader.Close();

		Assert.Equal(new object[] { Path.Combine(docs, "heron.txt"), Path.Combine(docs, "notes.txt") }, paths.ToArray());
	}
}
