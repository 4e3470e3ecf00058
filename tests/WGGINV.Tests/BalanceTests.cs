using System.Data;
using System.Linq;
using WPFExcelReport;
using Xunit;

namespace WGGINV.Tests
{
    public class BalanceTests
    {
        // The stored balances of a month, a line per article, lot and part.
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
            data.BuildWBBST(Ledger.Month("202611", "202610", "20261130"));
            data.SaveAsInv();
            // A return booked late in November counts when the month is saved again.
            ledger.proxy.GetDataSet("INSERT INTO WBBEW VALUES ('R3','R','ART1','RED','01','L1',20261130,'32',6000,'B9');");
            data.BuildWBBST(Ledger.Month("202611", "202610", "20261130"));
            data.SaveAsInv();

            Assert.Equal(new[] { "ART1-RED-01|P1|5|131.25", "ART2-BLUE-02|P2|0|10" }, Stored("202611"));
            DataRow december = data.BuildWBBST(Ledger.Month("202612", "202611", "20261231")).Tables["WBBEW"].Rows[0];
            Assert.Equal("131.25|151.25", december["STARTQTY"] + "|" + december["ENDQTY"]);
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

        // Saving before any query, and regenerating when the movements cannot be read, keep October.
        [Fact]
        public void StoredBalancesStayWhenNothingWasBalanced()
        {
            Ledger ledger = new Ledger(QueryTests.Rows + "DROP TABLE WBBEW;", QueryTests.October);
            ledger.Data().SaveAsInv();
            WGGINVData data = ledger.Data();
            data.flagRegenerateLastMonthData = true;

            data.BuildWBBST(Ledger.Month("202611", "202610", "20261130"));

            Assert.Equal(new[] { "ART1-RED-01|P1|3|100.5" }, Stored("202610"));
        }
    }
}
