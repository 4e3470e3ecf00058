using System.Data;

namespace WPFExcelReport
{
    /// <summary>
    /// The document's dataset: the table ABPOS, and the tables of each query merged into it.
    /// </summary>
    public class INTEXDataSet : DataSet
    {
        public INTEXDataSet()
        {
            Tables.Add("ABPOS");
        }
        public DataTable ABPOS
        {
            get { return Tables["ABPOS"]; }
        }
    }
}
