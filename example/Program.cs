using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.OracleClient;
using System.Windows;

namespace WPFExcelReport
{
    // The host shell's part: the parameters that the document reads, then WGGINV in a window.
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Dictionary<string, object> dicParamater = new Dictionary<string, object>
            {
                // Nothing opens the connection: every command goes through the proxy.
                { "OracleDB", new OracleConnection() },
                { "proxy", new IntexReptServBLClient(ConfigurationManager.AppSettings["ReportDatabase"]) },
                { "Company", "ZENVAREL" },
                { "ExcelFile", @"ZENVAREL\ZENVARELInventory.xls" }
            };
            WGGINV document = new WGGINV();
            document.SetUp(dicParamater);
            new Application().Run(new Window { Title = document.Title, Content = document });
        }
    }
}
