using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using ExcelX.ExcelLib;

namespace WPFExcelReport
{
    /// <summary>
    /// Base of the Excel reports: fills a table into the sheet and ends the workbook by PrintType.
    /// </summary>
    public class BaseReport
    {
        public ArrayList columns = new ArrayList();
        public ExcelAgent exAgent;
        public DataSet dsSource;
        public string PrintType;

        public BaseReport()
        {
        }
        public BaseReport(Dictionary<string, object> dicParamater)
        {
        }
        // The listed columns of each row, a sheet row each, from the given cell on.
        public void FillInData(ArrayList columns, DataTable dtSource, int row, int column)
        {
            foreach (DataRow dwTemp in dtSource.Rows)
            {
                int i = column;
                foreach (string col in columns)
                {
                    exAgent.SetCellValue(row, i, dwTemp[col].ToString(), false);
                    i++;
                }
                row++;
            }
        }
        public virtual void WriteExcelReport(string fileType)
        {
            exAgent.Save();
            if (PrintType == "OpenExcel")
                exAgent.Show();
            else if (PrintType == "DirectPrint")
                exAgent.PrintOut();
        }
    }
}
