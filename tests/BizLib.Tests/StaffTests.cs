/*
 * Covers operators, member grades and shopping guides kept through UserUtil. Operators log in
 * through LoginSystem, which returns null and reports the reason through its ref argument when the
 * name or password fails. Admin rights follow the role text. Grades and guides are added, renamed
 * and deleted, with checks on what happens to members whose grade is removed and to deal lines
 * that name a renamed guide.
 */
using System;
using System.Data;
using BizLib.Common.Business;
using BizLib.Common.DB;
using BizLib.Common.Utils;
using Xunit;

namespace BizLib.Tests
{
    public class StaffTests : TestDatabase
    {
        [Fact]
        public void OperatorsAreKeptAndLogIn()
        {
            // The role 系统管理员 gives IsAdmin true at login, and 一般操作员 does not.
            UserUtil.AddOperator("boss", "pw1", "系统管理员");
            UserUtil.AddOperator("clerk", "pw2", "一般操作员");
            Assert.Equal(2, UserUtil.GetOperatorList().Rows.Count);

            string strResult = string.Empty;
            Operator objBoss = UserUtil.LoginSystem("boss", "pw1", ref strResult);
            Assert.Equal("OK", strResult);
            Assert.Equal("boss", objBoss.OperatorID);
            Assert.True(objBoss.IsAdmin);
            Assert.False(UserUtil.LoginSystem("clerk", "pw2", ref strResult).IsAdmin);
            // An unknown name returns null with 用户名不存在！ in strResult; a password that differs only
            // in case returns null with 密码错误！, so passwords compare case-sensitively.
            Assert.Null(UserUtil.LoginSystem("nobody", "pw1", ref strResult));
            Assert.Equal("用户名不存在！", strResult);
            Assert.Null(UserUtil.LoginSystem("boss", "PW1", ref strResult));
            Assert.Equal("密码错误！", strResult);

            // Changing the role to 系统管理员 grants admin rights at the next login, together with the
            // new password.
            UserUtil.UpdateOperatorInfo("clerk", "new", "系统管理员");
            Assert.True(UserUtil.LoginSystem("clerk", "new", ref strResult).IsAdmin);

            UserUtil.DelOperator("clerk");
            // An empty id deletes nothing, so one operator remains.
            UserUtil.DelOperator("");
            Assert.Null(UserUtil.LoginSystem("clerk", "new", ref strResult));
            Assert.Equal(1, UserUtil.GetOperatorList().Rows.Count);
        }

        [Fact]
        public void GradesAreKeptAndTheirMembersFallBack()
        {
            UserUtil.AddMemberGrade("Silver", 95);
            UserUtil.AddMemberGrade("Gold", 90);
            DataTable dt = UserUtil.GetUserGradeBaseInfo();
            // The default grade is row 0, so the two added grades are rows 1 and 2, and Gold
            // carries the id "3" used below.
            Assert.Equal(3, dt.Rows.Count);
            Assert.Equal("Gold", dt.Rows[2]["GRADE_NAME"]);

            UserUtil.UpdateMemberGradeInfo("3", "Platinum", 80);
            dt = UserUtil.GetUserGradeBaseInfo();
            Assert.Equal("Platinum", dt.Rows[2]["GRADE_NAME"]);
            Assert.Equal(80.0, Convert.ToDouble(dt.Rows[2]["DISCOUNT_PERCENT"]));

            AddMember("A100", "Li Lei", "男", 3);
            AddMember("B200", "Han Mei", "女", 2);
            // Deleting grade 3 moves its member A100 back to grade 1, while B200 in grade 2 is
            // left untouched.
            UserUtil.DelMemberGrade("3");
            UserUtil.DelMemberGrade("");
            Assert.Equal(2, UserUtil.GetUserGradeBaseInfo().Rows.Count);
            Assert.Equal(1, UserUtil.GetMember("A100").UserGrade);
            Assert.Equal(2, UserUtil.GetMember("B200").UserGrade);
        }

        [Fact]
        public void GuidesAreKeptAndRenamedInTheirDeals()
        {
            UserUtil.AddMemberGrade("G1", "Zhang");
            UserUtil.AddMemberGrade("G2", "Zhao");
            Assert.Equal(2, UserUtil.GetShoppingGudieList().Rows.Count);
            AddMember("A100", "Li Lei", "男", 1);
            string strDealId = AddDeal("A100", "G1");

            // Renaming a guide also rewrites the guide name stored on deal detail lines that carry
            // that guide id.
            UserUtil.UpdateShoppingGuideName("Zhang Wei", "G1");
            Assert.Equal("Zhang Wei", UserUtil.GetShoppingGudieList().Rows[0]["GUIDE_NAME"]);
            Assert.Equal("Zhang Wei", UserUtil.SearchDealDetail(strDealId).Rows[0]["SHOPPING_GUIDE_NAME"]);
            // The deal's second line has a single space as its guide id and keeps an empty guide
            // name.
            Assert.Equal("", UserUtil.SearchDealDetail(strDealId).Rows[1]["SHOPPING_GUIDE_NAME"]);

            UserUtil.DelShoppingGudie("G2");
            UserUtil.DelShoppingGudie("");
            Assert.Equal(1, UserUtil.GetShoppingGudieList().Rows.Count);
        }
    }
}
