/*
 * Checks ReportUtil's report queries and the settings round trip through SysUtil, each on a fresh
 * database. Member reports count members added through TestDatabase.AddMember. Dated reports count
 * the charges and deals made today, over ranges whose end days are included. A report with no rows
 * comes back as null rather than as an empty table.
 */
using System;
using System.Data;
using BizLib.Common.Business;
using BizLib.Common.Utils;
using Xunit;

namespace BizLib.Tests
{
    public class ReportTests : TestDatabase
    {
        [Fact]
        public void MemberReportsCountBySexAndGrade()
        {
            // With no members yet, the grade report returns null instead of an empty table.
            Assert.Null(ReportUtil.GetMemberGradeReport());
            UserUtil.AddMemberGrade("Gold", 90);
            AddMember("A1", "A", "女", 1);
            AddMember("A2", "B", "女", 2);
            AddMember("A3", "C", "男", 2);
            // An empty sex string lands in the NONE column, so the counts come out as 2 for 女, 1
            // for 男 and 1 for none.
            AddMember("A4", "D", "", 2);

            DataRow dr = ReportUtil.GetMemberSexReport();
            Assert.Equal(new[] { 2, 1, 1 }, new[] { Convert.ToInt32(dr["WOMAN"]), Convert.ToInt32(dr["MAN"]), Convert.ToInt32(dr["NONE"]) });
            DataTable dt = ReportUtil.GetMemberGradeReport();
            // Two grades have members: grade 1 holds A1, and Gold holds A2, A3 and A4, which gives
            // the count of 3.
            Assert.Equal(2, dt.Rows.Count);
            Assert.Equal(3, Convert.ToInt32(dt.Select("GRADE_NAME = 'Gold'")[0]["MEMBER_COUNT"]));
        }

        [Fact]
        public void DatedReportsIncludeBothEndDays()
        {
            AddMember("A1", "A", "女", 1);
            AddMember("A2", "B", "男", 1);
            UserUtil.MemberCharge("A1", "100", "0", "0", "op1");
            UserUtil.MemberCharge("A2", "50", "0", "0", "op1");
            AddDeal("A1", "G1");
            AddDeal("A2", "G1");
            DateTime dtToday = DateTime.Today;

            // Passing today as both start and end must still find today's rows, so the end day is
            // inclusive; the sell report gives a single row totalling the two deals of 15 each,
            // which is 30.
            DataTable dtSell = ReportUtil.GetSellInfoReport(dtToday, dtToday);
            Assert.Equal(1, dtSell.Rows.Count);
            Assert.Equal(30.0, Convert.ToDouble(dtSell.Rows[0]["DEAL_MONEY"]));
            Assert.Equal(2, ReportUtil.GetMemberChargeReport(dtToday, dtToday).Rows.Count);
            // Each of the two deals carries one detail line for guide G1, which gives the 2 rows.
            Assert.Equal(2, ReportUtil.GetShoppingGuideSellReport(dtToday, dtToday, "G1").Rows.Count);

            // A range wholly after today, a range wholly before today, or an unknown guide each
            // yield null.
            Assert.Null(ReportUtil.GetSellInfoReport(dtToday.AddDays(1), dtToday.AddDays(3)));
            Assert.Null(ReportUtil.GetMemberChargeReport(dtToday.AddDays(-3), dtToday.AddDays(-1)));
            Assert.Null(ReportUtil.GetShoppingGuideSellReport(dtToday, dtToday, "G2"));
        }

        [Fact]
        public void SettingsAreSavedAndRead()
        {
            SysInfo objSysInfo = new SysInfo();
            objSysInfo.BonusRatio = 25;
            // The CanMoidfi flags are stored as Y/N text and read back unchanged.
            objSysInfo.CanMoidfiBonus = "Y";
            objSysInfo.CanMoidfiMoney = "N";
            objSysInfo.CanMoidfiDiscount = "Y";
            objSysInfo.IsPrintReport = false;
            objSysInfo.ReportTitle = "My Shop";
            objSysInfo.PrintReportNum = 2;
            SysUtil.UpdateSysBaseInfo(objSysInfo);

            SysInfo objRead = SysUtil.GetSysBaseInfo();
            Assert.Equal(25, objRead.BonusRatio);
            Assert.Equal(new[] { "Y", "N", "Y", "My Shop" }, new[] { objRead.CanMoidfiBonus, objRead.CanMoidfiMoney, objRead.CanMoidfiDiscount, objRead.ReportTitle });
            Assert.False(objRead.IsPrintReport);
            Assert.Equal(2, objRead.PrintReportNum);
        }
    }
}
