/*
 * Records a completed sale and adjusts the member's balances. AddDealHistory writes one
 * DEAL_HISTORY row and one DEAL_DETAIL row for each line of the detail table, all in a single
 * transaction and all tied to a newly generated history ID. Each UpdateMemberInfoAfter... method
 * runs its own UPDATE outside that transaction. The history and the member totals therefore commit
 * separately, and the caller has to run both. Amounts and counts arrive as strings and are tagged
 * with numeric or date DbTypes.
 */
using System;
using BizLib.Common.DB;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;

namespace BizLib.Common.Utils
{
    public class PayUtil
    {
        /// <summary>
        /// 增加交易记录
        /// </summary>
        /// <param name="strMemberNo">会员编号</param>
        /// <param name="strOperatorId">交易员工</param>
        /// <param name="strDealMoneyCash">现金交易</param>
        /// <param name="strDealMoneyBalance">余额交易</param>
        /// <param name="strDealBonus">积分交易</param>
        /// <param name="strTime">消费次数</param>
        /// <param name="nGetBonus">获得积分</param>
        /// <param name="dtDealDetail">交易明细</param>
        /// <param name="strPayType">支付方式</param>
        public static void AddDealHistory(string strMemberNo, string strOperatorId, string strDealMoneyCash, string strDealMoneyBalance, string strDealBonus, string strTime, int nGetBonus, DataTable dtDealDetail, string strPayType)
        {
            // The history ID joins StringUtil's primary-key string to the result of
            // MakeRandomNum(4). The same ID is written to the history row and to every detail row
            // that belongs to it.
            String DealHistoryId = StringUtil.MakeDBPrimaryKey() + StringUtil.MakeRandomNum(4);

            Database db = DBControl.GetDataBase();
            string strDealHistorySql = "INSERT INTO DEAL_HISTORY(DEAL_HISTORY_ID,MEMBER_NO, OPERATOR_ID, DEAL_DATETIME, DEAL_DATE, DEAL_MONEY_CASH, DEAL_MONEY_BALANCE, DEAL_BONUS, DEAL_TIME, GET_BONUS, PAY_TYPE) VALUES(@DEAL_HISTORY_ID, @MEMBER_NO, @OPERATOR_ID, @DEAL_DATETIME, @DEAL_DATE, @DEAL_MONEY_CASH, @DEAL_MONEY_BALANCE, @DEAL_BONUS, @DEAL_TIME, @GET_BONUS, @PAY_TYPE) ";
            DbCommand cmd = db.GetSqlStringCommand(strDealHistorySql);
            db.AddInParameter(cmd, "DEAL_HISTORY_ID", DbType.String, DealHistoryId);
            db.AddInParameter(cmd, "MEMBER_NO", DbType.String, strMemberNo);
            db.AddInParameter(cmd, "OPERATOR_ID", DbType.String, strOperatorId);
            // Both date columns take the current time as strings formatted by StringUtil, tagged
            // as DateTime and Date. The detail rows call DateTime.Now again, so near midnight they
            // can get a different DEAL_DATE from the history row.
            db.AddInParameter(cmd, "DEAL_DATETIME", DbType.DateTime, StringUtil.GetDateTimeStr_YYYYMMDDHHMMSS(DateTime.Now));
            db.AddInParameter(cmd, "DEAL_DATE", DbType.Date, StringUtil.GetDateStr_YYYYMMDD(DateTime.Now));
            // The cash, balance, bonus and usage-count amounts are passed as the caller's strings.
            // Only their DbType marks them as numbers.
            db.AddInParameter(cmd, "DEAL_MONEY_CASH", DbType.Double, strDealMoneyCash);
            db.AddInParameter(cmd, "DEAL_MONEY_BALANCE", DbType.Double, strDealMoneyBalance);
            db.AddInParameter(cmd, "DEAL_BONUS", DbType.Int32, strDealBonus);
            db.AddInParameter(cmd, "DEAL_TIME", DbType.Int32, strTime);
            db.AddInParameter(cmd, "GET_BONUS", DbType.Int32, nGetBonus);
            db.AddInParameter(cmd, "PAY_TYPE", DbType.String, strPayType);
            // The history row and the detail rows are written in one transaction, so a failure
            // partway through keeps none of them and reaches the caller.
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    // The history row is inserted first, so any failure in the detail loop also
                    // rolls it back.
                    db.ExecuteNonQuery(cmd, tran);

                    //add pay detail
                    string strPayDetailSql = "INSERT INTO DEAL_DETAIL(DEAL_HISTORY_ID,SHOPPING_GUIDE_ID, SHOPPING_GUIDE_NAME, PRODUCT_INFO_ID, PRODUCT_NAME, PRODUCT_GROUP_NAME, DEAR_PRICE, BUY_COUNT, TOTAL_PRICE, GET_BONUS, DEAL_DATE) VALUES(@DEAL_HISTORY_ID,@SHOPPING_GUIDE_ID, @SHOPPING_GUIDE_NAME, @PRODUCT_INFO_ID, @PRODUCT_NAME, @PRODUCT_GROUP_NAME, @DEAR_PRICE, @BUY_COUNT, @TOTAL_PRICE, @GET_BONUS, @DEAL_DATE) ";
                    // An empty detail table still commits the history row on its own. The table
                    // must contain every column read below, or the row lookup throws and
                    // everything rolls back.
                    foreach (DataRow dr in dtDealDetail.Rows)
                    {
                        // Each detail row gets a fresh command, so no parameters are carried over
                        // from the history insert or from the previous row.
                        cmd = db.GetSqlStringCommand(strPayDetailSql);
                        cmd.Parameters.Clear();

                        db.AddInParameter(cmd, "DEAL_HISTORY_ID", DbType.String, DealHistoryId);
                        // A blank or whitespace-only guide ID is stored as NULL rather than as an
                        // empty string.
                        db.AddInParameter(cmd, "SHOPPING_GUIDE_ID", DbType.String, string.IsNullOrEmpty(dr["SHOPPING_GUIDE_ID"].ToString().Trim())?null:dr["SHOPPING_GUIDE_ID"].ToString());
                        // The source column names differ from the target columns. SHOPPING_GUIDE
                        // goes to SHOPPING_GUIDE_NAME, PRODUCT_GROUP to PRODUCT_GROUP_NAME,
                        // PRODUCT_PRICE to DEAR_PRICE and PRODUCT_COUNT to BUY_COUNT.
                        db.AddInParameter(cmd, "SHOPPING_GUIDE_NAME", DbType.String, dr["SHOPPING_GUIDE"].ToString());
                        db.AddInParameter(cmd, "PRODUCT_INFO_ID", DbType.String, dr["PRODUCT_INFO_ID"].ToString());
                        db.AddInParameter(cmd, "PRODUCT_NAME", DbType.String, dr["PRODUCT_NAME"].ToString());
                        db.AddInParameter(cmd, "PRODUCT_GROUP_NAME", DbType.String, dr["PRODUCT_GROUP"].ToString());
                        db.AddInParameter(cmd, "DEAR_PRICE", DbType.String, dr["PRODUCT_PRICE"].ToString());
                        db.AddInParameter(cmd, "BUY_COUNT", DbType.String, dr["PRODUCT_COUNT"].ToString());
                        db.AddInParameter(cmd, "TOTAL_PRICE", DbType.String, dr["TOTAL_PRICE"].ToString());
                        db.AddInParameter(cmd, "GET_BONUS", DbType.String, dr["GET_BONUS"].ToString());
                        db.AddInParameter(cmd, "DEAL_DATE", DbType.Date, StringUtil.GetDateStr_YYYYMMDD(DateTime.Now));
                        db.ExecuteNonQuery(cmd, tran);
                    }
                    tran.Commit();
                }
                catch
                {
                    tran.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Takes the balance part of the payment off the stored balance and adds the earned bonus,
        /// in one statement. For example, a balance of 100, a payment of 30 and a bonus of 5 leave
        /// 70 and add 5 to the bonus. No lower limit is checked, and a member number that matches
        /// no row changes nothing without any error.
        /// </summary>
        public static void UpdateMemberInfoAfterCashPay(string strMemberNo, string strDealMoneyBalance, int nGetBonus)
        {
            Database db = DBControl.GetDataBase();
            String strSql = "UPDATE MEMBER SET BALANCE = BALANCE - @BALANCE, BONUS  = BONUS + @BONUS WHERE  MEMBER_NO = @MEMBER_NO";

            DbCommand cmd = db.GetSqlStringCommand(strSql);
            db.AddInParameter(cmd, "BALANCE", DbType.Double, strDealMoneyBalance);
            db.AddInParameter(cmd, "BONUS", DbType.Int32, nGetBonus);
            db.AddInParameter(cmd, "MEMBER_NO", DbType.String, strMemberNo);

            db.ExecuteNonQuery(cmd);
        }

        /// <summary>
        /// Takes the bonus points spent off the member's bonus. No check stops the result from
        /// going below zero.
        /// </summary>
        public static void UpdateMemberInfoAfterBonusPay(string strMemberNo, string strPayBonus)
        {
            Database db = DBControl.GetDataBase();
            String strSql = "UPDATE MEMBER SET BONUS  = BONUS - @BONUS WHERE  MEMBER_NO = @MEMBER_NO";

            DbCommand cmd = db.GetSqlStringCommand(strSql);
            db.AddInParameter(cmd, "BONUS", DbType.Int32, strPayBonus);
            db.AddInParameter(cmd, "MEMBER_NO", DbType.String, strMemberNo);

            db.ExecuteNonQuery(cmd);
        }

        /// <summary>
        /// Reduces the member's remaining number of uses by the number given. The affected-row
        /// count is discarded, as in the other update methods.
        /// </summary>
        public static void UpdateMemberInfoAfterExpenseTimePay(string strMemberNo, string strPayExpenseTime)
        {
            Database db = DBControl.GetDataBase();
            String strSql = "UPDATE MEMBER SET LEAVING_DEAL_TIMES  = LEAVING_DEAL_TIMES - @LEAVING_DEAL_TIMES WHERE  MEMBER_NO = @MEMBER_NO";

            DbCommand cmd = db.GetSqlStringCommand(strSql);
            db.AddInParameter(cmd, "LEAVING_DEAL_TIMES", DbType.Int32, strPayExpenseTime);
            db.AddInParameter(cmd, "MEMBER_NO", DbType.String, strMemberNo);

            db.ExecuteNonQuery(cmd);
        }
    }
}
