/*
 * Reads machine identifiers through WMI, loads and saves the single row of system settings in
 * SYS_INFO, and prints sale receipts. MakePrintReportXMLTemplate writes PrintTemplate.xml from
 * PrintTemplate.config with the report title filled in. PrintReport loads that file from the
 * application startup folder, so the template must be written there first. The SysInfo from
 * GetSysBaseInfo decides whether a receipt is printed and how many copies.
 */
using System;
using System.Collections;
using System.Text;
using System.Management;
using System.Net.NetworkInformation;
using BizLib.Common.Business;
using System.Windows.Forms;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using daReport;
using System.Drawing.Printing;
using System.IO;

namespace BizLib.Common.Utils
{
    public class SysUtil
    {
        /// <summary>
        /// Goes through every network adapter configuration and keeps the MAC address of the last
        /// one with IP enabled. Returns an empty string when none is enabled.
        /// </summary>
        public static string GetPcMacAdd()
        {
            string strMac=string.Empty;
            ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
            ManagementObjectCollection moc = mc.GetInstances();
            foreach (ManagementObject mo in moc)
            {
                if ((bool)mo["IPEnabled"] == true)
                {
                    strMac = mo["MacAddress"].ToString();
                }
            }
            return strMac;
        }

        /// <summary>
        /// Returns the processor ID of the first processor WMI reports, or an empty string when it
        /// reports none.
        /// </summary>
        public static string GetCpuID()
        {
            string strCpuId = string.Empty;
            ManagementClass mc = new ManagementClass("win32_processor");
            ManagementObjectCollection moc = mc.GetInstances();
            foreach (ManagementObject mo in moc)
            {
                strCpuId = mo["processorid"].ToString();
                break;
            }

            return strCpuId;
        }

        public static SysInfo GetSysBaseInfo()
        {
            string strSql = "SELECT * FROM SYS_INFO";
            Database db = BizLib.Common.DB.DBControl.GetDataBase();
            DbCommand cmd = db.GetSqlStringCommand(strSql);

            DataSet ds = new DataSet();
            SysInfo objSysinfo = new SysInfo();

            ds = db.ExecuteDataSet(cmd);
            // The settings are filled in only when SYS_INFO has exactly one row. With zero rows or
            // several rows, a SysInfo with its default values is returned.
            if (ds.Tables[0] != null && ds.Tables[0].Rows.Count == 1)
            {
                DataRow drBaseInfo = ds.Tables[0].Rows[0];
                // BONUS_RATIO and PRINT_REPORT_NUM must hold whole numbers, or Int32.Parse throws.
                objSysinfo.BonusRatio = Int32.Parse(drBaseInfo["BONUS_RATIO"].ToString());
                objSysinfo.CanMoidfiBonus = drBaseInfo["CAN_MODIFI_BONUS"].ToString();
                objSysinfo.CanMoidfiMoney = drBaseInfo["CAN_MODIFI_MONEY"].ToString();
                objSysinfo.CanMoidfiDiscount = drBaseInfo["CAN_MODIFI_DISCOUNT"].ToString();
                // Only the exact value "N" turns printing off. An empty or NULL column leaves it
                // on.
                objSysinfo.IsPrintReport = drBaseInfo["IS_PRINT_REPORT"].ToString() == "N" ? false : true;
                objSysinfo.ReportTitle = drBaseInfo["REPORT_TITLE"].ToString();
                objSysinfo.PrintReportNum = Int32.Parse(drBaseInfo["PRINT_REPORT_NUM"].ToString());
            }

            return objSysinfo;
        }

        public static void UpdateSysBaseInfo(SysInfo objSysinfo)
        {
            Database db = BizLib.Common.DB.DBControl.GetDataBase();
            // The statement has no WHERE clause, so every row in SYS_INFO gets the same values, in
            // keeping with the single-row rule of GetSysBaseInfo.
            String strSql = "UPDATE SYS_INFO SET BONUS_RATIO = @BONUS_RATIO, CAN_MODIFI_BONUS = @CAN_MODIFI_BONUS, CAN_MODIFI_MONEY = @CAN_MODIFI_MONEY, CAN_MODIFI_DISCOUNT = @CAN_MODIFI_DISCOUNT, IS_PRINT_REPORT = @IS_PRINT_REPORT, REPORT_TITLE = @REPORT_TITLE, PRINT_REPORT_NUM = @PRINT_REPORT_NUM";
            DbCommand cmd = db.GetSqlStringCommand(strSql);
            db.AddInParameter(cmd, "BONUS_RATIO", DbType.Int32, objSysinfo.BonusRatio);
            db.AddInParameter(cmd, "CAN_MODIFI_BONUS", DbType.String, objSysinfo.CanMoidfiBonus);
            db.AddInParameter(cmd, "CAN_MODIFI_MONEY", DbType.String, objSysinfo.CanMoidfiMoney);
            db.AddInParameter(cmd, "CAN_MODIFI_DISCOUNT", DbType.String, objSysinfo.CanMoidfiDiscount);
            db.AddInParameter(cmd, "IS_PRINT_REPORT", DbType.String, objSysinfo.IsPrintReport ? "Y" : "N");
            db.AddInParameter(cmd, "REPORT_TITLE", DbType.String, objSysinfo.ReportTitle);
            db.AddInParameter(cmd, "PRINT_REPORT_NUM", DbType.Int16, objSysinfo.PrintReportNum);

            db.ExecuteNonQuery(cmd);
        }

        public static void PrintReport(DataTable dtProductInfo, SysInfo objSysInfo, string strOperator, string strTotalPrice, string strPaiclupMoney, string strCharge)
        {
            //如果不是打印小票
            if (objSysInfo == null || !objSysInfo.IsPrintReport)
            {
                return;
            }

            DaPrintDocument pd = new DaPrintDocument();
            // The caller's table is renamed, and the name must match the data name the template
            // uses.
            dtProductInfo.TableName = "PRODUCT_INFO";
            pd.AddData(dtProductInfo);
            // The path is the application startup folder. MakePrintReportXMLTemplate writes the
            // same file name into the folder it is given.
            pd.setXML(Application.StartupPath + @"\PrintTemplate.xml");

            Hashtable ht = new Hashtable();
            // The product total passed to the template is the number of rows, not the sum of the
            // quantities.
            ht.Add("para_total_product_num", dtProductInfo.Rows.Count);
            ht.Add("para_total_price", strTotalPrice);
            ht.Add("para_paicl_up_money", strPaiclupMoney);
            ht.Add("para_change_money", strCharge);
            ht.Add("para_operator", strOperator);
            ht.Add("para_datetime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            pd.SetParameters(ht);
            // The copy count is cast to short, so a value above 32767 wraps.
            pd.PrinterSettings.Copies = (short)objSysInfo.PrintReportNum;

            pd.Print();
        }

        public static void MakePrintReportXMLTemplate(string strReportTitle, string strAppPath)
        {
            // When the source template is missing, nothing is written and any existing
            // PrintTemplate.xml stays as it was.
            string xmlTemplateFile = strAppPath + @"\PrintTemplate.config";
            if (!File.Exists(xmlTemplateFile))
            {
                return;
            }

            string strXmlContent = string.Empty;
            using (StreamReader sr = new StreamReader(xmlTemplateFile, Encoding.UTF8))
            {
                strXmlContent = sr.ReadToEnd();
            }

            // Every occurrence of the {Report_Title} placeholder is replaced with the title,
            // escaped for XML so that characters such as & and < stay text.
            strXmlContent = strXmlContent.Replace("{Report_Title}", System.Security.SecurityElement.Escape(strReportTitle));
            // false overwrites any existing PrintTemplate.xml instead of appending to it.
            using (StreamWriter sw = new StreamWriter(strAppPath + @"\PrintTemplate.xml", false, Encoding.UTF8))
            {
                sw.Write(strXmlContent);
            }

        }
    }
}
