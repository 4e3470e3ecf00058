/*
 * Runs the report once for each print type. It balances November from the shared ledger and merges
 * the result into an INTEXDataSet. It then hands the report the data class's Excel agent and
 * writes the workbook. Last, it reopens the saved .xls and checks the caption row, the movement
 * rows, that nothing follows the last movement, and how PrintType set the agent's window and
 * printer state.
 */
using System;
using System.Collections.Generic;
using System.Data.OracleClient;
using System.IO;
using System.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using WPFExcelReport;
using Xunit;

namespace WGGINV.Tests
{
    public class ReportTests
    {
        const string Output = @"C:\intex.w\Report\Warehouse\产品进出流水帐.xls";

        [Theory]
        [InlineData("JustExcel")]
        [InlineData("OpenExcel")]
        [InlineData("DirectPrint")]
        public void ReportWritesTheMovementsUnderTheTemplateCaptions(string printType)
        {
            Ledger ledger = new Ledger(QueryTests.Rows, QueryTests.October);
            File.Copy(Path.Combine("Report", "ZENVAREL", "ZENVARELInventory.xls"), @"C:\intex.w\Report\ZENVAREL\ZENVARELInventory.xls", true);
            // Deleting first means the checks below can only read a file written by this run.
            File.Delete(Output);
            INTEXDataSet setUI = new INTEXDataSet();
            setUI.Merge(ledger.Data().BuildWBBST(Ledger.Month("202611", "202610", "20261130")));
            Dictionary<string, object> dicParamater = new Dictionary<string, object> {
                { "OracleDB", new OracleConnection() }, { "proxy", ledger.proxy }, { "Company", "ZENVAREL" }, { "ExcelFile", "" } };

            // As WGGINV.GenerateReport joins the report.
            WGGINVData m_DataX = new WGGINVData(dicParamater);
            // Starting hidden means any Visible seen at the end was set by the report.
            m_DataX.exAgent._app.Visible = false;
            WGGINVReport m_rpt = new WGGINVReport(dicParamater);
            m_rpt.dsSource = setUI;
            m_rpt.PrintType = printType;
            // Both objects share one agent, so the window and printer state checked at the end is
            // what the report changed.
            m_rpt.exAgent = m_DataX.exAgent;
            m_rpt.WriteExcelReport("EXCEL");

            ISheet sheet;
            using (FileStream fs = File.OpenRead(Output))
            {
                HSSFWorkbook workbook = new HSSFWorkbook(fs);
                sheet = workbook.GetSheetAt(workbook.ActiveSheetIndex);
            }
            // NPOI counts from 0, so cells 1 to 12 are Excel columns B to M; a missing row or cell
            // throws here.
            Func<int, string> row = r => string.Join("|", Enumerable.Range(1, 12).Select(c => sheet.GetRow(r).GetCell(c).StringCellValue));
            Assert.Equal("品种|日期|代码|说明|部分|库位|期初米数|期初匹数|米数|匹数|期末匹数|期末米数", row(3));
            Assert.Equal("ART1-RED-01|20261103|10|货物收入|P1|L1|100.5|3|30.75|2|5|131.25", row(4));
            Assert.Equal("ART2-BLUE-02|20261120|36|生产消耗|P2|L2|13|1|-3|-1|0|10", row(7));
            // November has four counted movements, on sheet rows 4 to 7, so row 8 must not exist.
            Assert.Null(sheet.GetRow(8));
            Assert.Equal(printType == "OpenExcel", m_DataX.exAgent._app.Visible);
            Assert.Equal(printType == "DirectPrint" ? new[] { sheet.SheetName } : new string[0], m_DataX.exAgent._app.PrintedSheets);
        }
    }
}
