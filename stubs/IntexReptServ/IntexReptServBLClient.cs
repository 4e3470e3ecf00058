// Stand-in for IntexReptServBLClient, the client of the report server that runs SQL on the company's
// Oracle database: this one runs the text on the SQLite database file that its constructor names.
using System;
using System.Data;
using Mono.Data.Sqlite;

namespace WPFExcelReport
{
    public class IntexReptServBLClient
    {
        private readonly string databaseFile;

        public IntexReptServBLClient(string databaseFile)
        {
            this.databaseFile = databaseFile;
        }

        // Answers the rows in the first table, unchanged as a data adapter fills them; numbers come
        // as decimal, as Oracle's NUMBER does.
        public DataSet GetDataSet(string strSQL)
        {
            DataSet ds = new DataSet();
            DataTable tb = ds.Tables.Add("Table");
            using (SqliteConnection con = new SqliteConnection("Data Source=" + databaseFile))
            {
                con.Open();
                using (SqliteCommand cmd = new SqliteCommand(strSQL, con))
                using (SqliteDataReader reader = cmd.ExecuteReader())
                {
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        Type type = reader.GetFieldType(i);
                        if (type == typeof(long) || type == typeof(double))
                            type = typeof(decimal);
                        else if (type == typeof(object))
                            type = typeof(string);
                        tb.Columns.Add(reader.GetName(i), type);
                    }
                    object[] values = new object[reader.FieldCount];
                    while (reader.Read())
                    {
                        reader.GetValues(values);
                        tb.Rows.Add(values);
                    }
                }
            }
            ds.AcceptChanges();
            return ds;
        }
    }
}
