using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using ExcelX.ExcelLib;

namespace WPFExcelReport
{
    /// <summary>
    /// Base of the report data classes: the connections that the host hands in, the Excel agent
    /// and the helpers that the data classes share.
    /// </summary>
    public class BaseFunction
    {
        public OracleConnection OracleDB;
        public IntexReptServBLClient proxy;
        public ExcelAgent exAgent;
        // Put before the stack trace of an error that the data classes trace.
        public string ABPOS = "";

        public BaseFunction()
        {
        }
        public BaseFunction(Dictionary<string, object> dicParamater)
        {
            exAgent = new ExcelAgent();
        }
        // Every command goes through the report server, which runs its text on the database.
        public DataSet Connect2Proxy(OracleCommand cmd)
        {
            return proxy.GetDataSet(cmd.CommandText);
        }
        // Makes the columns of a result writable and unbounded, so that the rows can be filled in
        // afterwards with values longer than the ones the query selected.
        public void SetDefault(DataTable tb)
        {
            foreach (DataColumn col in tb.Columns)
            {
                col.ReadOnly = false;
                if (col.DataType == typeof(string))
                    col.MaxLength = -1;
            }
        }
        public string Right(string str, int length)
        {
            return length >= str.Length ? str : str.Substring(str.Length - length);
        }
    }
}
