/*
 * Runs the BizLib calls once, end to end, against the database the configuration names, and prints
 * what they leave behind to the console. One generated key links every row of the run: it is the
 * member number, and with "op" in front it is the operator id. The grade is read back before the
 * member is added, because the member takes that grade's id. The charge and the cash deal then
 * change the member's figures. The receipt is printed from the template made just before it, and
 * the member, deal history and reports are read back at the end.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using BizLib.Common.Business;
using BizLib.Common.DB;
using BizLib.Common.Utils;

namespace Example
{
    /// <summary>
    /// A short run through BizLib: an operator, a grade, a member, a top-up, a cash deal with its
    /// receipt, and the reports.
    /// </summary>
    internal class Program
    {
        private static void Main()
        {
            // The database named in App.config; made from the shipped schema when it is missing.
            string strDir = AppDomain.CurrentDomain.BaseDirectory;
            // The whole schema script goes through in one call, and only when BizLib.db is absent
            // from the base directory.
            if (!File.Exists(Path.Combine(strDir, "BizLib.db")))
            {
                DBHelper.ExecuteNonQuery(File.ReadAllText(Path.Combine(strDir, "BizLib.sql")));
            }
            string strKey = StringUtil.MakeDBPrimaryKey();

            string strOperatorId = "op" + strKey;
            UserUtil.AddOperator(strOperatorId, "secret", "系统管理员");
            string strResult = string.Empty;
            // The login message comes back through the ref argument, and the Operator comes back
            // as the return value.
            Operator objOperator = UserUtil.LoginSystem(strOperatorId, "secret", ref strResult);
            Console.WriteLine("Login " + strOperatorId + ": " + strResult + ", admin " + objOperator.IsAdmin);

            // MemberTests reads this 90 back as the grade's DiscountPercent, "90".
            UserUtil.AddMemberGrade("金卡会员", 90);
            DataTable dtGrades = UserUtil.GetUserGradeBaseInfo();
            Member objMember = new Member();
            objMember.MeberId = strKey;
            objMember.MemberName = "张三";
            objMember.Sex = "男";
            // The last row of the grade table is taken to be the grade just added.
            objMember.UserGrade = Convert.ToInt32(dtGrades.Rows[dtGrades.Rows.Count - 1]["MEMBER_GRADE_ID"]);
            UserUtil.AddMember(objMember);
            // The three figures are added to balance, bonus and visits left, as
            // TopUpsAddUpAndAreListed shows, so the member now holds 100, 10 and 5.
            UserUtil.MemberCharge(strKey, "100", "10", "5", strOperatorId);

            DataTable dtDetail = new DataTable();
            // Blank guide ids go in as NULL, as DealTests checks.
            foreach (string strColumn in new[] { "SHOPPING_GUIDE_ID", "SHOPPING_GUIDE", "PRODUCT_INFO_ID", "PRODUCT_NAME", "PRODUCT_GROUP", "PRODUCT_PRICE", "PRODUCT_COUNT", "TOTAL_PRICE", "GET_BONUS" })
            {
                dtDetail.Columns.Add(strColumn);
            }
            // Each row's total is price times count: 18.00 × 2 = 36.00 and 12.50 × 1 = 12.50.
            // Together they make the 48.50 of the deal, and the bonuses 3 + 1 make its 4.
            dtDetail.Rows.Add("", "", "P01", "Jasmine Tea 250g", "默认组", "18.00", "2", "36.00", "3");
            dtDetail.Rows.Add("", "", "P02", "Mooncake", "默认组", "12.50", "1", "12.50", "1");
            PayUtil.AddDealHistory(strKey, strOperatorId, "48.50", "0", "0", "0", 4, dtDetail, "现金支付");
            PayUtil.UpdateMemberInfoAfterCashPay(strKey, "0", 4);

            SysInfo objSysInfo = SysUtil.GetSysBaseInfo();
            SysUtil.MakePrintReportXMLTemplate(objSysInfo.ReportTitle, Application.StartupPath);
            // The amounts are total, paid and change: 50.00 − 48.50 = 1.50, the same pattern as
            // 20.00 − 12.00 = 8.00 in PrintTests.
            SysUtil.PrintReport(dtDetail, objSysInfo, strOperatorId, "48.50", "50.00", "1.50");

            Member objSaved = UserUtil.GetMember(strKey);
            Console.WriteLine("Member " + objSaved.MeberId + " " + objSaved.MemberName + " (" + objSaved.UserGradeName + "): balance "
                + objSaved.Balance + ", bonus " + objSaved.Bonus + ", visits left " + objSaved.LeaveDealTimes);
            foreach (DataRow dr in UserUtil.SearchDealHistory(strKey).Rows)
            {
                Console.WriteLine("Deal " + dr["DEAL_HISTORY_ID"] + ": cash " + dr["DEAL_MONEY_CASH"] + ", " + dr["PAY_TYPE"]);
            }
            // Today is passed as both the start and the end, so only today's sales are listed.
            foreach (DataRow dr in ReportUtil.GetSellInfoReport(DateTime.Today, DateTime.Today).Rows)
            {
                Console.WriteLine("Sales on " + ((DateTime)dr["DEAL_DATE"]).ToString("yyyy-MM-dd") + ": " + dr["DEAL_MONEY"]);
            }
            foreach (DataRow dr in ReportUtil.GetMemberGradeReport().Rows)
            {
                Console.WriteLine("Grade " + dr["GRADE_NAME"] + ": " + dr["MEMBER_COUNT"] + " member(s)");
            }
        }
    }
}
