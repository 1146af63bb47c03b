/*
 * Tests deals through UserUtil and PayUtil. Deals are recorded with their detail rows, searched
 * and deleted. A deal is dropped whole when one of its detail rows cannot be read. The payment
 * methods move only the named member's balance, bonus and visits left.
 */
using System;
using System.Data;
using BizLib.Common.DB;
using BizLib.Common.Utils;
using Xunit;

namespace BizLib.Tests
{
    public class DealTests : TestDatabase
    {
        [Fact]
        public void DealIsRecordedWithItsDetailsAndDeleted()
        {
            AddMember("A100", "Li Lei", "男", 1);
            // The first deal's id is kept so that its details can be searched and deleted, while
            // the second deal stays as a control.
            string strDealId = AddDeal("A100", "G1");
            AddDeal("A100", "G1");

            DataTable dtHistory = UserUtil.SearchDealHistory("A100");
            Assert.Equal(2, dtHistory.Rows.Count);
            Assert.Equal("Li Lei", dtHistory.Rows[0]["MEMBER_NAME"]);
            Assert.Equal(15.0, Convert.ToDouble(dtHistory.Rows[0]["DEAL_MONEY_CASH"]));
            Assert.Equal("现金支付", dtHistory.Rows[0]["PAY_TYPE"]);

            DataTable dtDetail = UserUtil.SearchDealDetail(strDealId);
            Assert.Equal(2, dtDetail.Rows.Count);
            Assert.Equal("Tea", dtDetail.Rows[0]["PRODUCT_NAME"]);
            Assert.Equal(4.5, Convert.ToDouble(dtDetail.Rows[0]["DEAR_PRICE"]));
            Assert.Equal("G1", dtDetail.Rows[0]["SHOPPING_GUIDE_ID"]);
            // A blank guide goes in as NULL.
            Assert.Equal(DBNull.Value, dtDetail.Rows[1]["SHOPPING_GUIDE_ID"]);

            // Deleting with an empty id removes nothing: one deal remains, and only the deleted
            // deal's detail rows are gone.
            UserUtil.DelDealHistory(strDealId);
            UserUtil.DelDealHistory("");
            Assert.Equal(1, UserUtil.SearchDealHistory("A100").Rows.Count);
            Assert.Equal(0, UserUtil.SearchDealDetail(strDealId).Rows.Count);
            Assert.True(DBHelper.RecordIsExist("SELECT 1 FROM DEAL_DETAIL"));
        }

        [Fact]
        public void DealWithAFailingDetailRowIsNotKept()
        {
            AddMember("A100", "Li Lei", "男", 1);
            DataTable dt = MakeDealDetail("G1");
            // The second row was removed from the basket: reading it fails after the first is written.
            dt.AcceptChanges();
            // After AcceptChanges the row is Deleted rather than Added, and reading its fields
            // throws DeletedRowInaccessibleException partway through the write.
            dt.Rows[1].Delete();

            Assert.ThrowsAny<Exception>(() => PayUtil.AddDealHistory("A100", "op1", "9", "0", "0", "0", 1, dt, "现金支付"));
            // The deal header written before the failure must not remain either.
            Assert.Equal(0, UserUtil.SearchDealHistory("A100").Rows.Count);
            Assert.False(DBHelper.RecordIsExist("SELECT 1 FROM DEAL_DETAIL"));
        }

        [Fact]
        public void PaymentsMoveTheMembersFigures()
        {
            AddMember("A100", "Li Lei", "男", 1);
            AddMember("B200", "Han Mei", "女", 1);
            UserUtil.MemberCharge("A100", "100", "50", "10", "op1");
            UserUtil.MemberCharge("B200", "100", "50", "10", "op1");

            // Trace from 100, 50 and 10: the cash payment takes the balance to 100 − 30.5 = 69.5
            // and the bonus to 54. The bonus payment brings the bonus to 34, and the visits
            // payment brings visits left to 10 − 3 = 7.
            PayUtil.UpdateMemberInfoAfterCashPay("A100", "30.5", 4);
            PayUtil.UpdateMemberInfoAfterBonusPay("A100", "20");
            PayUtil.UpdateMemberInfoAfterExpenseTimePay("A100", "3");

            Member(UserUtil.GetMember("A100"), 69.5f, 34, 7);
            // B200 keeps its top-up figures, so the updates reach only the member named.
            Member(UserUtil.GetMember("B200"), 100f, 50, 10);
        }

        private static void Member(BizLib.Common.Business.Member objMember, float fBalance, int nBonus, int nTimes)
        {
            Assert.Equal(fBalance, objMember.Balance);
            Assert.Equal(nBonus, objMember.Bonus);
            Assert.Equal(nTimes, objMember.LeaveDealTimes);
        }
    }
}
