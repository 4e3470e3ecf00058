using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.IO;
using WPFExcelReport;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WGGINV.Tests
{
    // The report server's database and the stored balances, made anew for each test. Under Mono the
    // program's paths C:\intex.w\Report\... are file names in the working directory.
    public class Ledger
    {
        public const string InvFile = @"C:\intex.w\Report\Warehouse\WBDATINV.xml";
        public readonly IntexReptServBLClient proxy;

        public Ledger(string rows, string stored)
        {
            File.WriteAllText(InvFile, stored);
            File.Delete("ledger.db");
            proxy = new IntexReptServBLClient("ledger.db");
            proxy.GetDataSet(File.ReadAllText("schema.sql") + rows);
        }

        // WGGINVData as WGGINV.SetUp joins it, or built from the global parameters as GenerateReport builds it.
        public WGGINVData Data(bool globalParameters = false)
        {
            WGGINVData data = globalParameters ? new WGGINVData(new Dictionary<string, object>()) : new WGGINVData();
            data.OracleDB = new OracleConnection();
            data.proxy = proxy;
            return data;
        }

        // The row of dates that btnQuery_Click fills for a month.
        public static DataRow Month(string invDate, string lastInvDate, string endDate)
        {
            DataTable tableUI = new DataTable("UIData");
            foreach (string col in new[] { "INVDATE", "LASTINVDATE", "WBSRTDATE", "WBENTDATE" })
                tableUI.Columns.Add(col, typeof(string));
            return tableUI.Rows.Add(invDate, lastInvDate, invDate + "01", endDate);
        }
    }
}
