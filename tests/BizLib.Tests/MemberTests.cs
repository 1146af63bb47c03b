/*
 * Tests a member's life through UserUtil. A member is added with every field and read back with
 * its grade name and discount. The member is then updated, listed, searched, counted, reported
 * lost and found, and moved to a new card number. Deleting a member is expected to remove its
 * charges, deals and detail rows, and top-ups add up. The members come from the AddMember helper,
 * which uses grade 1.
 */
using System;
using System.Data;
using BizLib.Common.Business;
using BizLib.Common.DB;
using BizLib.Common.Utils;
using Xunit;

namespace BizLib.Tests
{
    public class MemberTests : TestDatabase
    {
        [Fact]
        public void MemberIsAddedReadAndUpdated()
        {
            UserUtil.AddMemberGrade("Gold", 90);
            Member objMember = new Member();
            objMember.MeberId = "M001";
            // The grade added above is expected to get id 2, next to grade 1.
            objMember.UserGrade = 2;
            objMember.MemberName = "王芳";
            objMember.Password = "pw";
            objMember.Balance = 12.5f;
            objMember.LeaveDealTimes = 3;
            objMember.Bonus = 7;
            objMember.Sex = "女";
            objMember.MemberTel = "010-1";
            objMember.Mobile = "139";
            objMember.Mail = "w@example.com";
            objMember.IdCardType = "10";
            objMember.IDCardNo = "ID1";
            objMember.QQ = "555";
            objMember.Birthday = new DateTime(1990, 5, 6);
            objMember.Address = "Road 1";
            objMember.Company = "Shop";
            objMember.Comment = "note";
            objMember.CustomC1 = "c1";
            objMember.CustomC2 = "c2";
            objMember.CustomC3 = "c3";
            objMember.CustomC4 = "c4";
            UserUtil.AddMember(objMember);

            Member objRead = UserUtil.GetMember("M001");
            Assert.Equal(2, objRead.UserGrade);
            Assert.Equal("Gold", objRead.UserGradeName);
            // The discount is given as the number 90 and comes back as the string "90".
            Assert.Equal("90", objRead.DiscountPercent);
            Assert.Equal(12.5f, objRead.Balance);
            Assert.Equal(3, objRead.LeaveDealTimes);
            Assert.Equal(7, objRead.Bonus);
            Assert.Equal(new DateTime(1990, 5, 6), objRead.Birthday);
            // A new member is expected to be in state "Y" without it being set; reporting the card
            // lost turns it to "L".
            Assert.Equal("Y", objRead.MemberState);
            // The arrays are compared in order, so each value must come back in its own field.
            Assert.Equal(new[] { "王芳", "pw", "女", "010-1", "139", "w@example.com", "10", "ID1", "555", "Road 1", "Shop", "note", "c1", "c2", "c3", "c4" },
                new[] { objRead.MemberName, objRead.Password, objRead.Sex, objRead.MemberTel, objRead.Mobile, objRead.Mail, objRead.IdCardType, objRead.IDCardNo,
                    objRead.QQ, objRead.Address, objRead.Company, objRead.Comment, objRead.CustomC1, objRead.CustomC2, objRead.CustomC3, objRead.CustomC4 });

            objRead.UserGrade = 1;
            objRead.MemberName = "王芳芳";
            // DateTime.MinValue must be kept as it is, and an empty CustomC4 must read back as
            // null.
            objRead.Birthday = DateTime.MinValue;
            objRead.CustomC4 = "";
            UserUtil.UpdateMemberInfo(objRead);
            Member objUpdated = UserUtil.GetMember("M001");
            Assert.Equal(1, objUpdated.UserGrade);
            Assert.Equal("王芳芳", objUpdated.MemberName);
            Assert.Equal(DateTime.MinValue, objUpdated.Birthday);
            Assert.Null(objUpdated.CustomC4);

            // An empty id and an unknown id both give null instead of throwing.
            Assert.Null(UserUtil.GetMember(""));
            Assert.Null(UserUtil.GetMember("unknown"));
        }

        [Fact]
        public void MembersAreListedSearchedAndCounted()
        {
            AddMember("A100", "Li Lei", "男", 1);
            AddMember("B200", "Han Mei", "女", 1);

            Assert.Equal(2, UserUtil.GetMemberNum());
            DataTable dtAll = UserUtil.GetAllMember();
            // B200 is expected before A100, which is the reverse of both insertion order and
            // alphabetical order.
            Assert.Equal(new[] { "B200", "A100" }, new[] { dtAll.Rows[0]["MEMBER_NO"], dtAll.Rows[1]["MEMBER_NO"] });
            // "20" matches part of a member number and "Lei" part of a name; no match gives an
            // empty table.
            Assert.Equal("B200", UserUtil.SearchMember("20").Rows[0]["MEMBER_NO"]);
            Assert.Equal("A100", UserUtil.SearchMember("Lei").Rows[0]["MEMBER_NO"]);
            Assert.Equal(0, UserUtil.SearchMember("nobody").Rows.Count);
        }

        [Fact]
        public void CardIsReportedLostAndFound()
        {
            AddMember("A100", "Li Lei", "男", 1);
            UserUtil.MemberReportLoss("A100");
            Assert.Equal("L", UserUtil.GetMember("A100").MemberState);
            UserUtil.MemberUnReportLoss("A100");
            Assert.Equal("Y", UserUtil.GetMember("A100").MemberState);
            // An empty id must not throw.
            UserUtil.MemberReportLoss("");
        }

        [Fact]
        public void NewCardNumberTakesTheChargesAndDeals()
        {
            AddMember("OLD1", "Li Lei", "男", 1);
            UserUtil.MemberCharge("OLD1", "50", "5", "2", "op1");
            string strDealId = AddDeal("OLD1", "");

            // The balance, charges and deals move to NEW1, and the deal keeps its id.
            UserUtil.ChangeMemberCardNo("OLD1", "NEW1");

            Assert.Null(UserUtil.GetMember("OLD1"));
            Assert.Equal(50f, UserUtil.GetMember("NEW1").Balance);
            Assert.Equal(1, UserUtil.SearchChargeHistory("NEW1").Rows.Count);
            Assert.Equal(strDealId, UserUtil.SearchDealHistory("NEW1").Rows[0]["DEAL_HISTORY_ID"]);
            Assert.Equal(0, UserUtil.SearchChargeHistory("OLD1").Rows.Count);
        }

        [Fact]
        public void DeletedMemberTakesItsRowsAlong()
        {
            AddMember("A100", "Li Lei", "男", 1);
            AddMember("B200", "Han Mei", "女", 1);
            foreach (string strNo in new[] { "A100", "B200" })
            {
                UserUtil.MemberCharge(strNo, "10", "1", "1", "op1");
                AddDeal(strNo, "");
            }

            UserUtil.DelMember("A100");
            // An empty id deletes no member.
            UserUtil.DelMember("");

            Assert.Null(UserUtil.GetMember("A100"));
            Assert.False(DBHelper.RecordIsExist("SELECT 1 FROM CHARGE_HISTORY WHERE MEMBER_NO = 'A100'"));
            Assert.False(DBHelper.RecordIsExist("SELECT 1 FROM DEAL_HISTORY WHERE MEMBER_NO = 'A100'"));
            // Each deal has two detail rows, so two members' deals give four rows; after A100 is
            // deleted, two are left.
            Assert.Equal(2, DBHelper.ExecuteDataSet(DBControl.GetDataBase().GetSqlStringCommand("SELECT * FROM DEAL_DETAIL")).Tables[0].Rows.Count);
            Assert.Equal(1, UserUtil.GetMemberNum());
            Assert.Equal(1, UserUtil.SearchChargeHistory("B200").Rows.Count);
        }

        [Fact]
        public void TopUpsAddUpAndAreListed()
        {
            AddMember("A100", "Li Lei", "男", 1);
            UserUtil.MemberCharge("A100", "100", "10", "5", "op1");
            UserUtil.MemberCharge("A100", "20.5", "2", "1", "op2");

            Member objMember = UserUtil.GetMember("A100");
            // 100 + 20.5 = 120.5, 10 + 2 = 12 and 5 + 1 = 6. 120.5 is exact as a float, so
            // equality holds.
            Assert.Equal(120.5f, objMember.Balance);
            Assert.Equal(12, objMember.Bonus);
            Assert.Equal(6, objMember.LeaveDealTimes);
            DataTable dt = UserUtil.SearchChargeHistory("A100");
            Assert.Equal(2, dt.Rows.Count);
            Assert.Equal(120.5, Convert.ToDouble(dt.Compute("SUM(CHARGE_NUM)", "")));
            // An empty member number gives an empty table.
            Assert.Equal(0, UserUtil.SearchChargeHistory("").Rows.Count);
        }
    }
}
