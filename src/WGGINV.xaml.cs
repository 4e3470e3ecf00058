/*
 * Builds a stock ledger for one chosen year and month, shows it in two grids and sends it to an
 * Excel report. SetUp stores the Oracle connection and service proxy, builds the one-row parameter
 * table and fills in the current month and year. Window_Loaded then creates the parameter row that
 * btnQuery_Click fills with period date strings and passes to WGGINVData.BuildWBBST. The result is
 * merged into the XAML resource dataset, which the grids bind to and which GenerateReport later
 * hands to WGGINVReport. The regenerate button reruns the query with a flag set, and that flag
 * reaches the data layer.
 */
using ReflectionStudio.Components.UserControls;
using ReflectionStudio.Core.Events;
using ReflectionStudio.Core.Helpers;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using ExcelX.ExcelLib;
using System.Data.OracleClient;
using System.Data;
namespace WPFExcelReport
{
    /// <summary>
    /// Interaction logic for WGGINV.xaml
    /// </summary>
    public partial class WGGINV : DocumentBase
    {
        public OracleConnection OracleDB;
        public IntexReptServBLClient proxy;
        private Dictionary<string, object> dicParamater;
        /// <summary>
        /// Query-side data object, created in SetUp and reused by every query and by SaveAsInv;
        /// m_DataX is rebuilt for each report.
        /// </summary>
        private WGGINVData m_Data;
        private WGGINVData m_DataX;
        public DataSet setResult;
        DataRow dwUI;
        private WGGINVReport m_rpt;
        /// <summary>
        /// True only while btnRegenerateLastInv_Click runs its query; the query copies it into
        /// m_Data.
        /// </summary>
        private bool flagRegenerateLastMonthData;
        public INTEXDataSet setUI
        {
            get
            {
                // The dataset is looked up on every access, so it is null if the resource cannot
                // be found.
                return TryFindResource("iNTEXDataSet") as INTEXDataSet;
            }
        }
        ExcelAgent m_exAgent;
        DataTable tableUI;
        private int ThreadCount = 0;
        private int finishedcount = 0;
        private int totalrecord = 0;
        public OracleCommand orlReadCommand = new OracleCommand();
        public INTEXDataSet setWorker = new INTEXDataSet();
        DataSet setANINFOR = new DataSet();
        private string LASTINVDATE;
        DatePicker dateChooser;
        public WGGINV()
        {
            InitializeComponent();
            this.Name = "产品进出流水帐";
            this.Title = "产品进出流水帐";
        }
        public override void SetUp(System.Collections.Generic.Dictionary<string, object> dicParamater)
        {
            try
            {
                base.SetUp(dicParamater);
                InitializeComponent();
                this.dicParamater = dicParamater;
                this.OracleDB = (OracleConnection)dicParamater["OracleDB"];
                this.proxy = (IntexReptServBLClient)dicParamater["proxy"];

                // The command is created from the stored connection, so it must run after OracleDB
                // is assigned.
                orlReadCommand = OracleDB.CreateCommand();
                orlReadCommand.Parameters.Add("OrdNum", OracleType.NVarChar).Value = "";

                m_Data = new WGGINVData();
                m_Data.OracleDB = OracleDB;
                m_Data.proxy = proxy;

                tableUI = new DataTable("UIData");
                tableUI.Columns.Add("INVDATE", typeof(string));
                tableUI.Columns.Add("LASTINVDATE", typeof(string));
                tableUI.Columns.Add("WBSRTDATE", typeof(string));
                tableUI.Columns.Add("WBENTDATE", typeof(string));


                // The "00" prefix with Right(…, 2) gives the month as two digits, matching how
                // btnQuery_Click pads its inputs.
                txtMONTH.Text = m_Data.Right("00" + DateTime.Now.Month.ToString(), 2);
                txtYEAR.Text = DateTime.Now.Year.ToString();
                flagRegenerateLastMonthData = false;


            }
            catch (System.Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }



        private void btnQuery_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                finishedcount = 0;
                // Clearing and accepting changes keeps rows from an earlier query from mixing with
                // this merge and resets row states.
                setUI.Clear();
                setUI.AcceptChanges();
                String YEAR = txtYEAR.Text;
                String MONTH = m_Data.Right("00" + txtMONTH.Text, 2);
                String DAY = m_Data.Right("00" + txtDAY.Text, 2);
                // Whatever is typed as the day, the period always starts on the first of the
                // month.
                DAY = "01";
                int iCURYEAR = Convert.ToInt16(YEAR);
                int iCURMONTH = Convert.ToInt16(MONTH);
                int iCURDAY = Convert.ToInt16(DAY);
                int iLASTMONTH = Convert.ToInt16(MONTH) - 1;
                int iLASTYEAR = Convert.ToInt16(YEAR);
                if (iLASTMONTH == 0)
                {
                    iLASTYEAR = iLASTYEAR - 1;
                }

                String WBSRTDATE = YEAR + m_Data.Right("00" + MONTH, 2) + m_Data.Right("00" + DAY, 2);
                // The end date is the month's last day; for example, February in a leap year gives
                // 29, so WBENTDATE ends in "0229".
                iCURDAY = DateTime.DaysInMonth(iCURYEAR, iCURMONTH);
                String WBENTDATE = iCURYEAR.ToString() + m_Data.Right("00" + iCURMONTH.ToString(), 2) + m_Data.Right("00" + iCURDAY.ToString(), 2);

                String INVDATE = YEAR + MONTH;

                String YEAR2 = YEAR;
                String MONTH2 = m_Data.Right("00" + (Convert.ToInt16(MONTH) - 1).ToString(), 2);
                // In month 1 the subtraction yields "00", so the previous period becomes month 12
                // of the year before, padded to four digits.
                if (MONTH2 == "00")
                {
                    MONTH2 = "12";
                    YEAR2 = m_Data.Right("0000" + (Convert.ToInt16(YEAR) - 1).ToString(), 4);
                }
                LASTINVDATE = YEAR2 + MONTH2;
                // When regenerating, the range runs to today instead of the end of the chosen
                // month.
                if (flagRegenerateLastMonthData)
                {
                    WBENTDATE = System.DateTime.Now.Year + m_Data.Right("00" + System.DateTime.Now.Month.ToString(), 2) + m_Data.Right("00" + System.DateTime.Now.Day, 2);


                }

                // dwUI is created in Window_Loaded, so a query before the window loads fails here
                // and is only traced by the catch below.
                dwUI["INVDATE"] = INVDATE;
                dwUI["LASTINVDATE"] = LASTINVDATE;
                dwUI["WBSRTDATE"] = WBSRTDATE;
                dwUI["WBENTDATE"] = WBENTDATE;
                m_Data.flagRegenerateLastMonthData = flagRegenerateLastMonthData;
                using (LongOperation mouseBusy = new LongOperation(this, "读取符合条件的记录"))
                {
                    setResult = m_Data.BuildWBBST(dwUI);
                    setUI.Merge(setResult);

                    // totalrecord counts ABPOS rows, while the grids below show WBBEW and
                    // WBDATINV.
                    totalrecord = setUI.ABPOS.Rows.Count;

                    // The grids bind through DataContext to tables inside the shared dataset, so a
                    // later Clear and Merge updates the same tables.
                    this.MasterDg.DataContext = setUI.Tables["WBBEW"];
                    this.SndDg.DataContext = setUI.Tables["WBDATINV"];

                }

            }
            catch (System.Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {

                dateChooser = (DatePicker)this.FindName("DateChooser");
                dwUI = tableUI.NewRow();
                if (setUI != null)
                {
                }

            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }



        }

        public void ItemsControls_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DataRowView dv = null;
            try
            {
                ItemsControl itm = sender as ItemsControl;
                ICollectionView view = CollectionViewSource.GetDefaultView(itm.ItemsSource);

                if (e.AddedItems.Count > 0)
                {
                     dv = e.AddedItems[0] as DataRowView;

                }
                      


            }
            catch (System.Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }
        private void Date_GotFocus(object sender, RoutedEventArgs e)
        {
        }


        private void btnReport_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                String PrintType = "JustExcel";

                GenerateReport(PrintType);
            }
            catch (System.Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }

        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            String PrintType = "DirectPrint";
            GenerateReport(PrintType);
        }


        private void btnPrintPreview_Click(object sender, RoutedEventArgs e)
        {
            String PrintType = "OpenExcel";
            GenerateReport(PrintType);
        }

        /// <summary>
        /// The report reads the dataset from the last query, so running it before a query exports
        /// whatever that dataset holds at the time.
        /// </summary>
        public void GenerateReport(String PrintType)
        {
            Process[] pp = System.Diagnostics.Process.GetProcessesByName("EXCEL");

            using (LongOperation mouseBusy = new LongOperation(this, "读取符合条件的记录"))
            {

                // A new data object is built from the parameter dictionary for each report; its
                // Excel agent is hidden and then given to the report writer.
                m_DataX = new WGGINVData(dicParamater);
                m_DataX.exAgent._app.Visible = false;
                m_DataX.OracleDB = OracleDB;
                m_DataX.proxy = proxy;

                m_rpt = new WGGINVReport(dicParamater);
                // PrintType is passed through unchanged; the three buttons differ only in this
                // string.
                m_rpt.dsSource = setUI;
                m_rpt.PrintType = PrintType;
                m_rpt.exAgent = m_DataX.exAgent;
                m_rpt.WriteExcelReport("EXCEL");
            }
        }
        private void txt_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox txt = sender as TextBox;

        }


        /// <summary>
        /// btnQuery_Click catches its own exceptions, so the flag is reset even if the query fails.
        /// </summary>
        private void btnRegenerateLastInv_Click(object sender, RoutedEventArgs e)
        {
            flagRegenerateLastMonthData = true;
            btnQuery_Click(null, null);
            flagRegenerateLastMonthData = false;
        }

        private void btnSaveAsInv_Click(object sender, RoutedEventArgs e)
        {
            // Runs on the m_Data instance that the last query went through, not on the per-report
            // m_DataX.
            m_Data.SaveAsInv();
        }



    }//class
}//namespace
