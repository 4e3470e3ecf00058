using System.Data;
using System.Linq;
using WPFExcelReport;
using Xunit;

namespace WGGINV.Tests
{
    public class BalanceTests
    {
        // The stored balances of a month, a line per article and part.
        static string[] Stored(string invDate)
        {
            DataSet ds = new DataSet();
            ds.ReadXml(Ledger.InvFile);
            return ds.Tables["WBDATINV"].Rows.Cast<DataRow>().Where(dw => dw["INVDATE"].ToString() == invDate)
                .Select(dw => dw["ARTICLE"] + "|" + dw["WBBDPART"] + "|" + dw["INVPCNUM"] + "|" + dw["INVQTYMTR"]).ToArray();
        }

        [Fact]
        public void SavingAMonthTwiceKeepsOneRowEachAndTheNextMonthStartsFromIt()
        {
            Ledger ledger = new Ledger(QueryTests.Rows, QueryTests.October);
            WGGINVData data = ledger.Data();
            for (int i = 0; i < 2; i++)
            {
                data.BuildWBBST(Ledger.Month("202611", "202610", "20261130"));
                data.SaveAsInv();
            }

            Assert.Equal(new[] { "ART1-RED-01|P1|4|125.25", "ART2-BLUE-02|P2|0|10" }, Stored("202611"));
            DataRow december = data.BuildWBBST(Ledger.Month("202612", "202611", "20261231")).Tables["WBBEW"].Rows[0];
            Assert.Equal("125.25|145.25", december["STARTQTY"] + "|" + december["ENDQTY"]);
        }

        // Current stock: ART1 36.75 m in 3 rolls, ART2 16 m in 2; rolled back through November's
        // counted movements, as if regenerated on 30 November.
        [Fact]
        public void RegenerateReplacesLastMonthByTheStockRolledBack()
        {
            Ledger ledger = new Ledger(QueryTests.Rows, QueryTests.October);
            WGGINVData data = ledger.Data();
            data.flagRegenerateLastMonthData = true;

            data.BuildWBBST(Ledger.Month("202611", "202610", "20261130"));

            Assert.Equal(new[] { "ART1-RED-01|P1|2|12", "ART2-BLUE-02|P2|2|6" }, Stored("202610"));
        }
    }
}
