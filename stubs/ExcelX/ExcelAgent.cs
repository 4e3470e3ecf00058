// Stand-in for ExcelX.ExcelLib.ExcelAgent, which drives Excel: the workbook is read and written with
// NPOI (.xls). Excel's window and the printer are plain stand-ins in ExcelApplication.
using System.Collections.Generic;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace ExcelX.ExcelLib
{
    // Excel itself: Visible says whether its window is shown, PrintedSheets what went to the printer.
    public class ExcelApplication
    {
        public bool Visible;
        public List<string> PrintedSheets = new List<string>();
    }

    public class ExcelAgent
    {
        public ExcelApplication _app = new ExcelApplication();
        public string Company;
        public string strExcelFile;
        private const string ReportPath = @"C:\intex.w\Report\";
        private HSSFWorkbook workbook;
        private ISheet sheet;
        private string fileName;

        public void Open(string template)
        {
            using (FileStream fs = File.OpenRead(template))
                workbook = new HSSFWorkbook(fs);
        }

        // Copies the active sheet of the template into a new sheet, sheetName, which takes the
        // cells from here on; the workbook is saved as file, under the report folder.
        public void CreateNewSheet(string file, string packageName, string sheetName, string title, string subTitle)
        {
            fileName = ReportPath + file;
            sheet = workbook.CloneSheet(workbook.ActiveSheetIndex);
            int index = workbook.GetSheetIndex(sheet);
            workbook.SetSheetName(index, sheetName);
            workbook.SetActiveSheet(index);
        }

        // Row and column are counted from 1, as in Excel; the callers pass false for format:
        // the text is written as it is.
        public void SetCellValue(int row, int column, string text, bool format)
        {
            IRow sheetRow = sheet.GetRow(row - 1) ?? sheet.CreateRow(row - 1);
            (sheetRow.GetCell(column - 1) ?? sheetRow.CreateCell(column - 1)).SetCellValue(text);
        }

        public void Save()
        {
            using (FileStream fs = File.Create(fileName))
                workbook.Write(fs);
        }

        public void Show()
        {
            _app.Visible = true;
        }

        public void PrintOut()
        {
            _app.PrintedSheets.Add(sheet.SheetName);
        }
    }
}
