// Stand-in for System.Data.OleDb with the Visual FoxPro provider, which Mono lacks: it reads dBASE/FoxPro .dbf tables
// from the folder that Data Source names (or the folder of the file it names).
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Text;

namespace System.Data.OleDb
{
    public class OleDbException : Exception
    {
        public OleDbException(string message) : base(message) { }
    }

    public class OleDbConnection
    {
        private readonly string source;
        internal string Folder;

        public OleDbConnection(string connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            if (!builder.TryGetValue("Provider", out object provider) || provider.ToString().Length == 0)
                throw new ArgumentException("No OLE DB provider in the connection string");
            source = builder["Data Source"].ToString().Replace('\\', Path.DirectorySeparatorChar);
        }

        public void Open()
        {
            Folder = Directory.Exists(source) ? source : Path.GetDirectoryName(source);
            if (!Directory.Exists(Folder)) throw new OleDbException("No data folder: " + source);
        }

        public void Close()
        {
            Folder = null;
        }
    }

    public class OleDbDataAdapter
    {
        private readonly string select;
        private readonly OleDbConnection connection;

        public OleDbDataAdapter(string select, OleDbConnection connection)
        {
            this.select = select;
            this.connection = connection;
        }

        /// <summary>
        /// Answers "SELECT * FROM table" with the records of table.dbf that are not deleted, one string column a field.
        /// </summary>
        public int Fill(DataSet dataSet, string srcTable)
        {
            // Only the last word of the command is used as the table name, so columns and WHERE
            // clauses are ignored, unlike the provider, which runs the query.
            string[] words = select.TrimEnd(';', ' ').Split(' ');
            string file = Path.Combine(connection.Folder, words[words.Length - 1] + ".dbf");
            if (!File.Exists(file)) throw new OleDbException("No table: " + file);
            byte[] dbf = File.ReadAllBytes(file);
            int count = BitConverter.ToInt32(dbf, 4), header = BitConverter.ToInt16(dbf, 8), length = BitConverter.ToInt16(dbf, 10);
            DataTable table = dataSet.Tables.Add(srcTable);
            List<int> widths = new List<int>();
            for (int f = 32; dbf[f] != 0x0D; f += 32)
            {
                table.Columns.Add(Encoding.ASCII.GetString(dbf, f, 11).Split('\0')[0]);
                widths.Add(dbf[f + 16]);
            }
            for (int r = 0; r < count; r++)
            {
                int pos = header + r * length;
                if (dbf[pos++] == '*') continue;
                DataRow row = table.NewRow();
                for (int c = 0; c < widths.Count; pos += widths[c++])
                    row[c] = Encoding.Default.GetString(dbf, pos, widths[c]).Trim();
                table.Rows.Add(row);
            }
            return table.Rows.Count;
        }
    }
}
