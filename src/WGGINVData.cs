/*
 * Computes a running stock balance per article, lot and part for each movement row in a date
 * range, and keeps those balances in an XML file between runs. BuildWBBST takes InvDate and
 * LASTINVDATE from the UI row, then LoadINVQty rebuilds ListWBInventory from the file (and, with
 * flagRegenerateLastMonthData set, from current stock stamped with LASTINVDATE). GetRawData then
 * queries grouped movements and hands each row to BalanceQty, which signs it by its movement code,
 * writes start and end balances and moves the matching ListWBInventory entry on. SaveINVQty or
 * SaveAsInv write those entries back to the file, so LoadINVQty has to run before GetRawData and
 * the save methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.OleDb;
using System.Data.OracleClient;
using System.IO;
using System.Windows;


using ReflectionStudio.Core.Events;


namespace WPFExcelReport
{
    public class WGGINVData:BaseFunction
    {
     
        /// <summary>
        /// Movement codes, each with its sign ("+" or "-") and a label; BalanceQty looks a row's
        /// code up here to get its direction and FUNCTION text.
        /// </summary>
        ArrayList ListTris = new ArrayList();
        /// <summary>
        /// Semicolon-terminated codes; BalanceQty deletes any movement row whose code followed by
        /// ";" does not occur in this text.
        /// </summary>
        string TrisInclude = "";
        /// <summary>
        /// When true, LoadINVQty replaces the LASTINVDATE balances with current stock, BalanceQty
        /// subtracts movements instead of adding them, and SaveINVQty writes the file; when false,
        /// BuildWBBST saves nothing.
        /// </summary>
        public bool flagRegenerateLastMonthData = false;
        /// <summary>
        /// InvDate and LASTINVDATE are plain text from the UI row, and balances are matched by
        /// exact string equality on INVDATE, so stored dates must use the same format.
        /// </summary>
        String InvDate;
        String LASTINVDATE;


        /// <summary>
        /// Holds the one WBDATINV table that is read from and written back to fileWBDATINV.
        /// </summary>
        DataSet setWBDATINV = new DataSet();
        DataTable tbWBDATINV;
        string fileWBDATINV = @"C:\intex.w\Report\Warehouse\WBDATINV.xml";
        /// <summary>
        /// One WBInventory per date, lot, article and part, rebuilt by LoadINVQty from every table
        /// row; BalanceQty changes these entries in place and appends new ones.
        /// </summary>
        ArrayList ListWBInventory = null;
        public int ThreadCount;

        string OrderNum;
     
        public WGGINVData()
        {
          
            ListWBInventory = new ArrayList();

            BuildTrisList();
            // Column order matters: LoadINVQty copies rows by ItemArray position, so the XML file
            // and its stock query must list INVDATE, WBBLO, ARTICLE, WBBDPART, INVPCNUM, INVQTYMTR
            // in this same order.
            tbWBDATINV = new DataTable("WBDATINV");
            tbWBDATINV.Columns.Add("INVDATE",typeof(string));
            tbWBDATINV.Columns.Add("WBBLO", typeof(string));
            tbWBDATINV.Columns.Add("ARTICLE", typeof(string));
            tbWBDATINV.Columns.Add("WBBDPART", typeof(string));
            tbWBDATINV.Columns.Add("INVPCNUM", typeof(int));
            tbWBDATINV.Columns.Add("INVQTYMTR", typeof(double));
            // Later code reaches the table through setWBDATINV.Tables["WBDATINV"], not through
            // this field.
            setWBDATINV.Merge(tbWBDATINV);
        }
      
        public WGGINVData(System.Collections.Generic.Dictionary<string, object> DicGlobalPara)
            : base(DicGlobalPara)
        {
       
            ListWBInventory = new ArrayList();

            // Here tbWBDATINV stays null until LoadINVQty assigns it, so the save methods need
            // LoadINVQty to have run first.
            BuildTrisList();
            // The stored balances' table, as the constructor without parameters makes it.
            setWBDATINV = new WGGINVData().setWBDATINV;

        }

        /**************************************************************************************************/
        //Description:Get information which will join the ship count.
        /**************************************************************************************************/
        private void BuildTrisList()
        {
            ListTris = new ArrayList();
            TrisType tris = null;
            // Codes in ListTris that are missing from this text, such as 20 or 21, never reach the
            // lookup in BalanceQty, because their rows are deleted first.
            TrisInclude = "01;10;11;12;36;13;26;27;31;32;40;41;42;43;";
            tris = new TrisType("01", "+", "净长");
            ListTris.Add(tris);
            tris = new TrisType("10", "+", "货物收入");
            ListTris.Add(tris);
            tris = new TrisType("11", "+", "货物收入");
            ListTris.Add(tris);
            tris = new TrisType("12", "-", "销售返回");
            ListTris.Add(tris);
            tris = new TrisType("13", "+", "产品汇报录入");
            ListTris.Add(tris);
            tris = new TrisType("20", "-", "货物发出");
            ListTris.Add(tris);
            tris = new TrisType("21", "+", "货物进入");
            ListTris.Add(tris);
            tris = new TrisType("26", "-", "旧布卷减少");
            ListTris.Add(tris);
            tris = new TrisType("27", "+", "新布卷增加");
            ListTris.Add(tris);
            tris = new TrisType("31", "-", "发货");
            ListTris.Add(tris);
            tris = new TrisType("32", "+", "退货");
            ListTris.Add(tris);
            tris = new TrisType("36", "-", "生产消耗");
            ListTris.Add(tris);
            tris = new TrisType("40", "-", "等级修改减少");
            ListTris.Add(tris);
            tris = new TrisType("41", "+", "等级修改增加");
            ListTris.Add(tris);
            tris = new TrisType("42", "-", "库存修正减少");
            ListTris.Add(tris);
            tris = new TrisType("43", "+", "库存修正增加");
            ListTris.Add(tris);
            tris = new TrisType("48", "-", "生产差异-");
            ListTris.Add(tris);
            tris = new TrisType("49", "+", "生产差异+");
            ListTris.Add(tris);
            tris = new TrisType("51", "+", "消耗差异");
            ListTris.Add(tris);
            tris = new TrisType("61", "-", "留位");
            ListTris.Add(tris);
            tris = new TrisType("62", "+", "取消留位");
            ListTris.Add(tris);
            tris = new TrisType("64", "+", "留位剪布");
            ListTris.Add(tris);
            tris = new TrisType("65", "+", "锁定");
            ListTris.Add(tris);
            tris = new TrisType("66", "+", "解锁");
            ListTris.Add(tris);
            tris = new TrisType("69", "+", "其他修正");
            ListTris.Add(tris);
            tris = new TrisType("80", "+", "发票数量");
            ListTris.Add(tris);
            tris = new TrisType("88", "-", "价值更改-");
            ListTris.Add(tris);
            tris = new TrisType("89", "+", "价值更改");
            ListTris.Add(tris);
            tris = new TrisType("IN", "+", "系统自动调节");
            ListTris.Add(tris);
        }
        /**************************************************************************************************/
        //Description:Get information which will join the ship count.
        /**************************************************************************************************/
        public DataSet GetRawData(DataRow dwABPOS)
        {
            DataSet dsResult = new DataSet();
            DataSet dsTemp = new DataSet();
            DataTable tb = null;

            try
            {
    
  

                // The dates go into the SQL as quoted literals with any quote doubled, so the UI
                // row's WBSRTDATE and WBENTDATE must be in the form WBEWBUCHDAT is compared with.
                string start_date = dwABPOS["WBSRTDATE"].ToString().Trim().Replace("'", "''");
                string end_date = dwABPOS["WBENTDATE"].ToString().Trim().Replace("'", "''");
                OracleCommand cmd;

                cmd = OracleDB.CreateCommand();
                // Movements are grouped per lot, article, booking date, code and part: PCNUM
                // counts the grouped rows, WBEWMTR sums their lengths times 0.001, and the zero
                // columns are placeholders that BalanceQty fills in.
                cmd.CommandText = "SELECT TRIM(WBEWART)||'-'||TRIM(WBEWFARBE)||'-'||TRIM(WBEWVAR) AS ARTICLE,WBEWBUCHDAT,WBEWBS,' ' AS FUNCTION,WBBDPART, COUNT(WBEWSTKNR)AS PCNUM,WBEWLO,SUM(WBEWMTR)*0.001 AS WBEWMTR,0 AS STARTQTY,0 AS ENDQTY,0 AS STARTPCNUM,0 AS ENDPCNUM,MAX(WBEWBELEG) AS WBEWBELEG "
                          + "FROM WBBEW W JOIN WBBST B ON WBEWSTKNR=WBBSTKNR WHERE WBEWWAKZ='R' AND WBEWBUCHDAT>='" + start_date + "' AND WBEWBUCHDAT<='" + end_date + "' GROUP BY WBEWLO,WBEWART,WBEWFARBE,WBEWVAR,WBEWBUCHDAT,WBEWBS,WBBDPART ORDER BY ARTICLE,WBEWBUCHDAT, WBEWBELEG";

                // With no table returned, dsResult is handed back empty.
                dsTemp=base.Connect2Proxy(cmd);
                if (dsTemp.Tables.Count > 0)
                {
                    tb = dsTemp.Tables[0];
                    // The report fills its sheet from the table of this name.
                    tb.TableName = "WBBEW";
                    base.SetDefault(tb);
                   
                    string Article="";
                    string WBBDPART = "";
                 
                    // Rows are processed in SQL order (article, booking date, document), so each
                    // row's start quantity is the previous row's end quantity for the same
                    // article, lot and part.
                    foreach (DataRow dwWBBEW in tb.Rows)
                    {
                        var strField="ARTICLE";                        
                        // The text arrives with one character per byte. Taking the bytes back as
                        // ISO-8859-1 and decoding them as gb2312 restores the Chinese characters
                        // before BalanceQty matches them against stored balances.
                        byte[] bytes = System.Text.Encoding.GetEncoding("ISO-8859-1").GetBytes(dwWBBEW[strField].ToString().Trim());
                        Article=System.Text.Encoding.GetEncoding("gb2312").GetString(bytes) ;                   
                        dwWBBEW[strField]=Article;
                        
                        strField="WBBDPART";
                        bytes = System.Text.Encoding.GetEncoding("ISO-8859-1").GetBytes(dwWBBEW[strField].ToString().Trim());
                        WBBDPART = System.Text.Encoding.GetEncoding("gb2312").GetString(bytes) ;                   
                        dwWBBEW[strField]=WBBDPART;
                     
                 
                        // This may delete the row when its code is not counted.
                        BalanceQty(dwWBBEW);
                    }
                  

                    // This commits the computed columns and drops any rows still marked deleted,
                    // so the merged result holds only counted movements.
                    dsTemp.AcceptChanges();
                    dsResult.Merge(dsTemp);

                }

             }

            catch (Exception e)
            {
                Tracer.Error(e.StackTrace, e);
                throw;
            }
            return dsResult;

        }

        /// <summary>
        /// Signs one grouped movement row by its code, fills FUNCTION and the start and end columns
        /// from the running balance of its article, lot and part, and moves that balance on; rows
        /// with codes outside TrisInclude are deleted instead.
        /// </summary>
        private void BalanceQty(DataRow dwWBBEW)
        {
            string strDirect = "+";

            string WBEWBS=dwWBBEW["WBEWBS"].ToString().Trim();

           
           if (!TrisInclude.Contains(WBEWBS + ";"))
           {
               dwWBBEW.Delete();
               return;
           }
           // If a code were listed twice, the loop below would keep the last entry's sign and
           // label.
           var trisList = from TrisType tris in ListTris
                          where tris.TrisCode == WBEWBS
                          select tris;
           foreach (TrisType tris in trisList)
           {
               strDirect = tris.TrisDirect;
               dwWBBEW["FUNCTION"] = tris.Description;
           }
 
           string Article = dwWBBEW["ARTICLE"].ToString().Trim();
           string WBBLO = dwWBBEW["WBEWLO"].ToString().Trim();
           string WBBDPART = dwWBBEW["WBBDPART"].ToString().Trim();
           double qtyMtr = 0;
           int pcNum = 0;

           WBInventory currentInv = null;
           try
           {
               //查找前一工作日汇总记录的进出数量及转运记录的进出数量
               var wbinvList = from WBInventory wbinv in ListWBInventory
                               where (wbinv.INVDATE == LASTINVDATE&&wbinv.Article == Article && wbinv.WBBLO == WBBLO && wbinv.WBBDPART == WBBDPART)
                               select wbinv;

               // Only the LASTINVDATE entry serves as the running balance; if several match, the
               // last one in the list is used.
               foreach (WBInventory wbinv in wbinvList)
               {

                   currentInv = wbinv;
               }
               // A first movement for an unseen article, lot and part starts from zero and adds a new
               // entry, so SaveINVQty or SaveAsInv will write it back as a new row.
               if (currentInv == null)
               {
                   currentInv = new WBInventory( LASTINVDATE,WBBLO,Article, WBBDPART, 0,0);
                   ListWBInventory.Add(currentInv);
               }

               //累计
               qtyMtr = Math.Round(System.Convert.ToDouble(dwWBBEW["WBEWMTR"].ToString()) * 100 * 0.01, 2);
               // qtyMtr has just been rounded to two places (20.456 becomes 20.46). PCNUM must fit
               // an Int16; a larger count throws, the catch below only logs it, and the row keeps
               // its zero start and end columns.
               pcNum = System.Convert.ToInt16(dwWBBEW["PCNUM"].ToString());
               // For a "-" code such as 31 with 20.5 m and 2 pieces, the row is rewritten as -20.5
               // and -2, so the sheet shows signed movements.
               if (strDirect == "-")
               {
                   qtyMtr = 0 - qtyMtr;
                   pcNum = -pcNum;
                   dwWBBEW["WBEWMTR"] = qtyMtr;
                   dwWBBEW["PCNUM"] = pcNum;
               }

               // The start values are taken before the balance is updated, which makes each row
               // show the balance before and after its own movement.
               dwWBBEW["STARTQTY"] = Math.Round(currentInv.lastQtyMtr, 2);
               dwWBBEW["STARTPCNUM"] = currentInv.LastPcNum;
               // With a start of 100.00 and a signed movement of -20.5, the normal branch ends at
               // 79.5, while the regenerate branch ends at 120.5.
               if (flagRegenerateLastMonthData)
               {
                   currentInv.lastQtyMtr -= qtyMtr;
                   currentInv.LastPcNum -= pcNum;
               }
               else
               {
                   currentInv.lastQtyMtr += qtyMtr;
                   currentInv.LastPcNum += pcNum;
               }
               // ENDQTY keeps two decimals as STARTQTY does, so it equals the next row's STARTQTY.
               dwWBBEW["ENDQTY"] = Math.Round(currentInv.lastQtyMtr, 2);
               dwWBBEW["ENDPCNUM"] = currentInv.LastPcNum;

           }
           catch (Exception e)
           {
               // The exception is logged and swallowed, so the loop in GetRawData goes on with the
               // next row.
               Tracer.Error(e.StackTrace, e);
           }
        }
        
        /// <summary>
        /// Fills the WBDATINV table from the XML file, optionally replaces the LASTINVDATE rows
        /// with current stock, then rebuilds ListWBInventory from every row in the table.
        /// </summary>
        public void LoadINVQty()
        {
            DataRow dwINVGRP = null;
           
            try
            {
                dwINVGRP = null;
                
                // Emptying the table first keeps repeated runs from adding the file's rows twice.
                setWBDATINV.Clear();
                DataSet dstemp = new DataSet();//用于装入setINVGRP
                DataTable tb = null;//temp
                if (File.Exists(fileWBDATINV))
                {
                    // The file is read into a separate set and copied row by row by position, so
                    // its columns must follow the order defined in the constructor.
                    dstemp.ReadXml(fileWBDATINV);
                    tbWBDATINV = setWBDATINV.Tables["WBDATINV"];

                    if (dstemp.Tables.Contains("WBDATINV"))
                    {
                        foreach (DataRow dwTemp in dstemp.Tables["WBDATINV"].Rows)
                        {
                            dwINVGRP = tbWBDATINV.NewRow();
                            dwINVGRP.ItemArray = dwTemp.ItemArray;
                            tbWBDATINV.Rows.Add(dwINVGRP);
                        }
                    }
                }

                if (flagRegenerateLastMonthData)//生成上一月份的文件。
                {
                    tbWBDATINV = setWBDATINV.Tables["WBDATINV"];
                    if (tbWBDATINV != null)
                    {
                        var invLast = from DataRow dwTemp in tbWBDATINV.AsEnumerable()
                                      where dwTemp["INVDATE"].ToString() == LASTINVDATE
                                      select dwTemp;

                        // Rows are collected before deletion so the query over the table is not
                        // changed while it is being enumerated.
                        List<DataRow> dwRemoveList = new List<DataRow>();
                        foreach (DataRow dwTemp in invLast)
                        {
                            dwRemoveList.Add(dwTemp);
                        }
                        foreach (DataRow dwTemp in dwRemoveList)
                        {
                            dwTemp.Delete();
                        }
                        // Deleted rows must be gone before the rebuild below, because reading
                        // fields of a row still marked deleted throws.
                        tbWBDATINV.AcceptChanges();
                    }
                    OracleCommand cmd;
                    cmd = OracleDB.CreateCommand();

                    // Current stock per lot, article and part, stamped with LASTINVDATE as its
                    // date; a null LASTINVDATE becomes an empty literal.
                    cmd.CommandText = "SELECT DISTINCT '"+(LASTINVDATE ?? "").Replace("'", "''")+"' AS INVDATE,WBBLO,TRIM(WBBART)||'-'||TRIM(WBBFARBE)||'-'||TRIM(WBBVAR) AS ARTICLE,WBBDPART, COUNT(*)AS INVPCNUM,SUM(WBBSSTKLG)*0.001 AS INVQTYMTR "
                          + "FROM  WBBST B WHERE WBBWAKZ='R'GROUP BY WBBLO,WBBART,WBBFARBE,WBBVAR,WBBDPART ORDER BY ARTICLE";

                    dstemp = base.Connect2Proxy(cmd);
                    if (dstemp.Tables.Count > 0)
                    {
                        tb = dstemp.Tables[0];
                        tb.TableName = "WBDATINV";


                        string strField = "";
                        foreach (DataRow dwTemp in tb.Rows)//将汉字编码解码。
                        {
                            strField = "ARTICLE";
                            byte[] bytes = System.Text.Encoding.GetEncoding("ISO-8859-1").GetBytes(dwTemp[strField].ToString().Trim());
                            string Article = System.Text.Encoding.GetEncoding("gb2312").GetString(bytes);
                            dwTemp[strField] = Article;

                            strField = "WBBDPART";
                            bytes = System.Text.Encoding.GetEncoding("ISO-8859-1").GetBytes(dwTemp[strField].ToString().Trim());
                            string WBBDPART = System.Text.Encoding.GetEncoding("gb2312").GetString(bytes);
                            dwTemp[strField] = WBBDPART;


                            // The copy is by position, so the select list must keep the table's
                            // column order.
                            dwINVGRP = tbWBDATINV.NewRow();
                            dwINVGRP.ItemArray = dwTemp.ItemArray;
                            tbWBDATINV.Rows.Add(dwINVGRP);
                        }
                    }
                }

   
                //从库存表中装入WBINV数组。
                if (setWBDATINV.Tables.Contains("WBDATINV"))
                {
                    tbWBDATINV = setWBDATINV.Tables["WBDATINV"];
                    // A new list drops entries left from earlier runs, including any that
                    // BalanceQty added.
                    ListWBInventory = new ArrayList();
                    WBInventory wbinv = null;
                    foreach (DataRow dwTemp in tbWBDATINV.Rows)
                    {
                        string strArticle = dwTemp["ARTICLE"].ToString();
                        string strWBBDPART = dwTemp["WBBDPART"].ToString();
                        string strWBBLO = dwTemp["WBBLO"].ToString();
                        string strINVDATE = dwTemp["INVDATE"].ToString();

                        double dbLastQtyMtr = Math.Round(System.Convert.ToDouble(dwTemp["INVQTYMTR"].ToString()), 2);
                        // INVPCNUM must fit an Int16; otherwise the exception reaches the catch
                        // below and is thrown on.
                        int iLastPcNum = System.Convert.ToInt16(dwTemp["INVPCNUM"].ToString());
                        wbinv = new WBInventory(strINVDATE,strWBBLO,strArticle, strWBBDPART, iLastPcNum, dbLastQtyMtr);
                        ListWBInventory.Add(wbinv);
                    }
                }
            }
            catch (Exception e)
            {
                Tracer.Error(e.StackTrace, e);
                throw;
            }
        }
        //存储结存数据
        public void SaveAsInv()
        {
            // Before any query nothing is loaded or balanced, and the file would be rewritten empty.
            if (InvDate == null)
                return;
            DataRow dwNew = null;
            dwNew = tbWBDATINV.NewRow();
            bool flagUpdate = false;


            // Each entry replaces the row with the same InvDate, article, lot and part, or is
            // appended as a new row when none exists.
            foreach (WBInventory wbinv in ListWBInventory)
            {
                // Only the LASTINVDATE entries were rolled on to this month's end by BalanceQty.
                if (wbinv.INVDATE != LASTINVDATE)
                    continue;
                flagUpdate = false;
                var invList = from DataRow dwInv in tbWBDATINV.AsEnumerable()
                              where (dwInv["INVDATE"].ToString() == InvDate&&dwInv["ARTICLE"].ToString() == wbinv.Article && dwInv["WBBLO"].ToString() == wbinv.WBBLO && dwInv["WBBDPART"].ToString() == wbinv.WBBDPART)
                              select dwInv;

                foreach (DataRow dwInv in invList)
                {
                    dwNew = dwInv;
                    flagUpdate = true;
                }

                if (!flagUpdate)
                {
                    dwNew = tbWBDATINV.NewRow();
                }
                dwNew["INVDATE"] = InvDate;
                dwNew["ARTICLE"] = wbinv.Article;
                dwNew["WBBLO"] = wbinv.WBBLO;
                dwNew["WBBDPART"] = wbinv.WBBDPART;
                dwNew["INVPCNUM"] = wbinv.LastPcNum;
                dwNew["INVQTYMTR"] = Math.Round(wbinv.lastQtyMtr,2);
                if (!flagUpdate)
                    tbWBDATINV.Rows.Add(dwNew);
            }
            if (File.Exists(fileWBDATINV))
            {
                File.Delete(fileWBDATINV);
            }
            // The whole set is written, rows of every other date included, so the file keeps its
            // full history.
            setWBDATINV.WriteXml(fileWBDATINV);
        }
        //存储结存数据
        public void SaveINVQty()
        {
            // Without the regenerate flag, BuildWBBST leaves the file unchanged.
            if (!flagRegenerateLastMonthData)
                return;
            DataRow dwNew = null;
            dwNew = tbWBDATINV.NewRow();
            bool flagUpdate = false;


            // Every entry is written under its own INVDATE, so rows loaded from the file come back
            // as they were, except the LASTINVDATE balances that BalanceQty moved and any entries
            // it added.
            foreach (WBInventory wbinv in ListWBInventory)
            {
                flagUpdate = false;
                var invList = from DataRow dwInv in tbWBDATINV.AsEnumerable()
                              where (dwInv["INVDATE"].ToString() == wbinv.INVDATE && dwInv["ARTICLE"].ToString() == wbinv.Article && dwInv["WBBLO"].ToString() == wbinv.WBBLO && dwInv["WBBDPART"].ToString() == wbinv.WBBDPART)
                              select dwInv;

                foreach (DataRow dwInv in invList)
                {
                    dwNew = dwInv;
                    flagUpdate = true;
                }

                if (!flagUpdate)
                {
                    dwNew = tbWBDATINV.NewRow();
                }
                dwNew["INVDATE"] = wbinv.INVDATE;
                dwNew["ARTICLE"] = wbinv.Article;
                dwNew["WBBLO"] = wbinv.WBBLO;
                dwNew["WBBDPART"] = wbinv.WBBDPART;
                dwNew["INVPCNUM"] = wbinv.LastPcNum;
                dwNew["INVQTYMTR"] = Math.Round(wbinv.lastQtyMtr, 2);

                if (!flagUpdate)
                    tbWBDATINV.Rows.Add(dwNew);
            }
            if (File.Exists(fileWBDATINV))
            {
                File.Delete(fileWBDATINV);
            }
            setWBDATINV.WriteXml(fileWBDATINV);
        }
        /// <summary>
        /// Runs the whole calculation for one UI row and returns the balanced movement rows
        /// together with the balance table, raising status messages between the steps.
        /// </summary>
        public DataSet BuildWBBST(DataRow dwUI)
        {

            string strResult="查询完成";
            DataSet dsResult = new DataSet();
            DataSet dsWBBST = new DataSet();
            // Both dates must be set before LoadINVQty and BalanceQty read them; dwUI must also
            // carry WBSRTDATE and WBENTDATE for GetRawData.
            InvDate= dwUI["INVDATE"].ToString();
            LASTINVDATE= dwUI["LASTINVDATE"].ToString();

            try
            {
                EventDispatcher.Instance.RaiseStatus("查询开始", StatusEventType.AFFAIRSTART);


                EventDispatcher.Instance.RaiseStatus("装载结存表", StatusEventType.INFORMATION);
                LoadINVQty();
                tbWBDATINV = setWBDATINV.Tables["WBDATINV"];
                  
                EventDispatcher.Instance.RaiseStatus("装载出入库记录", StatusEventType.INFORMATION);
                dsWBBST = GetRawData(dwUI);

                EventDispatcher.Instance.RaiseStatus("计算结存", StatusEventType.INFORMATION);
                dsResult.Merge(dsWBBST);

                EventDispatcher.Instance.RaiseStatus("保存结存表", StatusEventType.INFORMATION);
               
                // Saving comes before the merge below, so the returned balance table holds the
                // rows just written.
                SaveINVQty();

                dsResult.Merge(setWBDATINV);

                EventDispatcher.Instance.RaiseStatus(strResult, StatusEventType.COMPLETED);

            }
            catch (Exception e)
            {
                // The error is logged and not thrown on, so the caller gets whatever was merged so
                // far and no COMPLETED status.
                Tracer.Error(ABPOS + e.StackTrace, e);
            }

            return dsResult;
        }
    }
}
