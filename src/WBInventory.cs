namespace WPFExcelReport
{
    /// <summary>
    /// The balance of one article and part in a lot at an inventory date.
    /// </summary>
    public class WBInventory
    {
        public string INVDATE;
        public string WBBLO;
        public string Article;
        public string WBBDPART;
        public int LastPcNum;
        public double lastQtyMtr;

        public WBInventory(string INVDATE, string WBBLO, string Article, string WBBDPART, int LastPcNum, double lastQtyMtr)
        {
            this.INVDATE = INVDATE;
            this.WBBLO = WBBLO;
            this.Article = Article;
            this.WBBDPART = WBBDPART;
            this.LastPcNum = LastPcNum;
            this.lastQtyMtr = lastQtyMtr;
        }
    }
}
