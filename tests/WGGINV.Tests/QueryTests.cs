using System.Data;
using System.Linq;
using Xunit;

namespace WGGINV.Tests
{
    public class QueryTests
    {
        // Two articles over November 2026: ART1 from a stored October balance of 100.5 m in 3
        // pieces, ART2 from nothing. Code 20 is not in TrisInclude; December is outside the month.
        public const string Rows = @"
INSERT INTO WBBST VALUES ('R1','R','ART1','RED','01','L1','P1',20000), ('R2','R','ART1','RED','01','L1','P1',10750),
 ('R3','R','ART1','RED','01','L1','P1',6000), ('R4','R','ART2','BLUE','02','L2','P2',13000), ('R5','R','ART2','BLUE','02','L2','P2',3000);
INSERT INTO WBBEW VALUES ('R1','R','ART1','RED','01','L1',20261103,'10',20000,'B1'), ('R2','R','ART1','RED','01','L1',20261103,'10',10750,'B2'),
 ('R3','R','ART1','RED','01','L1',20261110,'31',6000,'B3'), ('R1','R','ART1','RED','01','L1',20261115,'20',20000,'B4'),
 ('R1','R','ART1','RED','01','L1',20261201,'10',20000,'B5'), ('R4','R','ART2','BLUE','02','L2',20261105,'13',13000,'B6'),
 ('R5','R','ART2','BLUE','02','L2',20261120,'36',3000,'B7');";
        public const string October = "<NewDataSet><WBDATINV><INVDATE>202610</INVDATE><WBBLO>L1</WBBLO><ARTICLE>ART1-RED-01</ARTICLE>"
            + "<WBBDPART>P1</WBBDPART><INVPCNUM>3</INVPCNUM><INVQTYMTR>100.5</INVQTYMTR></WBDATINV></NewDataSet>";

        // A row's ENDQTY is the next row's STARTQTY for the same article, lot and part.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void QueryBalancesTheMonthFromTheStoredBalance(bool globalParameters)
        {
            Ledger ledger = new Ledger(Rows, October);

            DataSet result = ledger.Data(globalParameters).BuildWBBST(Ledger.Month("202611", "202610", "20261130"));

            var rows = result.Tables["WBBEW"].Rows.Cast<DataRow>().Select(dw => string.Join("|",
                new[] { "ARTICLE", "WBEWBUCHDAT", "WBEWBS", "FUNCTION", "WBBDPART", "WBEWMTR", "PCNUM", "STARTQTY", "ENDQTY", "STARTPCNUM", "ENDPCNUM" }
                .Select(col => dw[col].ToString())));
            Assert.Equal(new[] {
                "ART1-RED-01|20261103|10|货物收入|P1|30.75|2|100.5|131.25|3|5",
                "ART1-RED-01|20261110|31|发货|P1|-6|-1|131.25|125.25|5|4",
                "ART2-BLUE-02|20261105|13|产品汇报录入|P2|13|1|0|13|0|1",
                "ART2-BLUE-02|20261120|36|生产消耗|P2|-3|-1|13|10|1|0" }, rows);
            Assert.Single(result.Tables["WBDATINV"].Rows);
        }

        // Lot L9 of ART1's part P1 starts from nothing, not from lot L1's balance; 41 adds, 42 takes away.
        [Fact]
        public void EachLotHasItsOwnBalanceAndEachCodeItsDirection()
        {
            Ledger ledger = new Ledger(Rows + @"INSERT INTO WBBST VALUES ('R9','R','ART1','RED','01','L9','P1',3000);
INSERT INTO WBBEW VALUES ('R9','R','ART1','RED','01','L9',20261104,'41',5000,'B8'), ('R9','R','ART1','RED','01','L9',20261106,'42',2000,'B9');", October);

            DataSet result = ledger.Data().BuildWBBST(Ledger.Month("202611", "202610", "20261130"));

            Assert.Equal(new[] { "0|5", "5|3" }, result.Tables["WBBEW"].Rows.Cast<DataRow>()
                .Where(dw => dw["WBEWLO"].ToString() == "L9").Select(dw => dw["STARTQTY"] + "|" + dw["ENDQTY"]));
        }
    }
}
