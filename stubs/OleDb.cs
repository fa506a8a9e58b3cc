// Stand-in for the Jet OLE DB provider, which Mono lacks: the Data Source names a SQLite file.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbConnection
    {
        internal readonly SqliteConnection Sqlite;

        public OleDbConnection(string connectionString)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            // Only Data Source is kept, so Provider and every other key are dropped, whereas
            // OleDbConnection passes them on to the named provider.
            Sqlite = new SqliteConnection("Data Source=" + builder["Data Source"]);
        }

        public void Open() { Sqlite.Open(); }

        public void Close() { Sqlite.Close(); }
    }

    public class OleDbDataAdapter
    {
        internal readonly SqliteDataAdapter Sqlite;

        public OleDbDataAdapter(string selectCommandText, OleDbConnection connection)
        {
            Sqlite = new SqliteDataAdapter(selectCommandText, connection.Sqlite);
        }

        public int Fill(DataSet dataSet, string srcTable) { return Sqlite.Fill(dataSet, srcTable); }

        public int Update(DataSet dataSet, string srcTable) { return Sqlite.Update(dataSet, srcTable); }
    }

    public class OleDbCommandBuilder
    {
        public OleDbCommandBuilder(OleDbDataAdapter adapter)
        {
            new SqliteCommandBuilder(adapter.Sqlite);
        }
    }
}
