/*
 * Writes the movement rows computed by WGGINVData into an Excel workbook. The constructor fixes
 * the template path and the report's column list. WriteExcelReport opens that template through
 * exAgent, creates a new sheet with a stamp taken from the current time, fills it from the WBBEW
 * table and then hands over to the base class.
 */
using System;
using System.Data;
using System.Collections;

using ReflectionStudio.Core.Events;



namespace WPFExcelReport
{
    /// <summary>
    /// Class represents the inventory movement report class.
    /// </summary>

    public class WGGINVReport : BaseReport
    {
        private string strCompany = @"ZENVAREL";
        private string strExcelFile = @"";

        private string sheetName = "";
        private string Standard = "WGGINV";

        private string filePath = @"C:\intex.w\Report\ZENVAREL\ZENVARELPlanningReport.xls";

      
        /// <summary>
        /// Parameterless constructor.
        /// </summary>
    
      
        public WGGINVReport()
        {

        }
        /// <summary>
        /// The dictionary must contain Company and ExcelFile keys, or the lookups throw; the
        /// ExcelFile value is read but then replaced by the fixed template path.
        /// </summary>
        public WGGINVReport(System.Collections.Generic.Dictionary<string, object> dicParamater)
            : base(dicParamater)
        {
            strCompany = dicParamater["Company"].ToString().Trim();
            strExcelFile = dicParamater["ExcelFile"].ToString().Trim();

            strExcelFile = @"ZENVAREL\ZENVARELInventory.xls";
            //Column
            columns.Add("ARTICLE");
            // The order here is the column order handed to FillInData, and each name must match a
            // column of the WBBEW table built by GetRawData and BalanceQty.
            columns.Add("WBEWBUCHDAT");
            columns.Add("WBEWBS");
            columns.Add("FUNCTION");
            columns.Add("WBBDPART");
            columns.Add("WBEWLO");
            columns.Add("STARTQTY");
            columns.Add("STARTPCNUM");
            columns.Add("WBEWMTR");
            columns.Add("PCNUM");
            columns.Add("ENDPCNUM");
            columns.Add("ENDQTY");

        }
        //Fill the data in Excel, the data will be filled from the row 3.
        public void FillInExcelData(ArrayList columns, DataTable dtSoruce)
        {

            try
            {
                

                // Each table column is written as text in the table's own column order, starting
                // at column 1 of row 3 and moving one row down per data row.
                int Index = 3;
                int i = 1;


                foreach (DataRow dwTemp in dtSoruce.Rows)
                {
                    i = 1;
                    foreach (DataColumn col in dtSoruce.Columns)
                    {
                        exAgent.SetCellValue(Index, i, dwTemp[col.ColumnName].ToString(),false);
                        i++;
                    }
                    Index++;
                }
            }
            catch (Exception e)
            {
                Tracer.Error(e.StackTrace, e);
            }
        }
        public override void WriteExcelReport(string fileType)
        {


            string strFile = "";
            string strTempFile = "";
            string packageName = @"WBINV";

            // The template is fixed here whatever the constructor set.
            strExcelFile = @"ZENVAREL\ZENVARELInventory.xls";


            string targetFile = @"C:\intex.w\Report\" + strExcelFile;
            exAgent.Open(targetFile);

            exAgent.Company = strCompany;
            exAgent.strExcelFile = strExcelFile;

            string strTemp = System.DateTime.Now.Year.ToString() + System.DateTime.Now.Month.ToString() + System.DateTime.Now.Day.ToString();
            strFile = @"Warehouse\产品进出流水帐.xls";
            // The short time loses its colons, so 14:05 becomes "1405"; the result depends on the
            // current culture's time format.
            strTempFile=System.DateTime.Now.ToShortTimeString().Replace(":","");

            exAgent.CreateNewSheet(strFile, packageName, strTempFile, "", "");
            // dsSource must already hold the WBBEW table, as merged into the result by BuildWBBST.
            base.FillInData(columns, dsSource.Tables["WBBEW"], 5, 2);
            base.WriteExcelReport(fileType);

        }



    }
}
