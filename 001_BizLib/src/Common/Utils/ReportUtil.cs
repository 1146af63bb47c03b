/*
 * Builds report tables from member, sales, charge and detail data. Each method runs one query and
 * returns the first result table, or its first row for the sex report, and returns null when the
 * query returns no rows. The sales, charge and guide reports take inclusive start and end dates
 * and widen them by one day on each side because the query comparisons are strict.
 */
using System;
using BizLib.Common.DB;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace BizLib.Common.Utils
{
    public class ReportUtil
    {
        #region MemberReport
        public static DataRow GetMemberSexReport()
        {
            DataSet ds = new DataSet();

            Database db = DBControl.GetDataBase();
            // Each sum counts the members whose sex is 女, 男 or NULL in its own column. A member
            // with any other value falls into none of the three. The query has no GROUP BY, so it
            // returns one row even when the table is empty.
            string strSql = "select sum(IIF(sex='女','1','0')) as WOMAN, sum(IIF(sex='男','1','0')) as MAN, sum(IIF(sex is null,'1','0')) as NONE from Member";
            DbCommand cmd = db.GetSqlStringCommand(strSql);
            ds = db.ExecuteDataSet(cmd);

            if (ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
            {
                return ds.Tables[0].Rows[0];
            }

            return null;
        }

        public static DataTable GetMemberGradeReport()
        {
            DataSet ds = new DataSet();

            Database db = DBControl.GetDataBase();
            // The inner join counts only members whose grade ID exists in MEMBER_GRADE. Grades
            // that have no members do not appear.
            string strSql = "select A.MEMBER_GRADE_ID,B.GRADE_NAME, count(*) as  MEMBER_COUNT from MEMBER A, MEMBER_GRADE B where A.MEMBER_GRADE_ID = B.MEMBER_GRADE_ID group by A.MEMBER_GRADE_ID, B.GRADE_NAME";
            DbCommand cmd = db.GetSqlStringCommand(strSql);
            ds = db.ExecuteDataSet(cmd);

            if (ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
            {
                return ds.Tables[0];
            }

            return null;
        }
        #endregion

        #region SellReport
        public static DataTable GetSellInfoReport(DateTime dtStartDate, DateTime dtEndDate)
        {
            DataSet ds = new DataSet();

            Database db = DBControl.GetDataBase();
            // Only rows whose pay type is 现金支付 are included. Each day's figure is the sum of cash
            // plus the sum of balance for that day.
            string strDealHistorySql = "select sum(DEAL_MONEY_CASH) + sum(DEAL_MONEY_BALANCE) AS DEAL_MONEY, DEAL_DATE  from DEAL_HISTORY where PAY_TYPE = '现金支付' AND DEAL_DATE > @START_DATE AND DEAL_DATE < @END_DATE  group by DEAL_DATE order by DEAL_DATE";
            DbCommand cmd = db.GetSqlStringCommand(strDealHistorySql);
            //销售时间开始结束时间上下枚举一天
            dtEndDate = dtEndDate.AddDays(1);
            // The query uses strict > and <, so moving both ends out by one day makes the range
            // inclusive. A start of day 10 and an end of day 12 select days 10, 11 and 12.
            dtStartDate = dtStartDate.AddDays(-1);
            db.AddInParameter(cmd, "START_DATE", DbType.Date,dtStartDate);
            db.AddInParameter(cmd, "END_DATE", DbType.Date, dtEndDate);
            ds = db.ExecuteDataSet(cmd);

            if (ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
            {
                return ds.Tables[0];
            }

            return null;
        }
        #endregion

        #region MemberChargeReport
        public static DataTable GetMemberChargeReport(DateTime dtStartDate, DateTime dtEndDate)
        {
            DataSet ds = new DataSet();

            Database db = DBControl.GetDataBase();
            string strSql = "select *  from CHARGE_HISTORY where CHARGE_DATETIME > @START_DATE AND CHARGE_DATETIME < @END_DATE order by CHARGE_HISTORY_ID";
            DbCommand cmd = db.GetSqlStringCommand(strSql);
            //销售时间开始结束时间上下枚举一天
            dtEndDate = dtEndDate.AddDays(1);
            // The end bound is set to midnight at the start of the next day, so every charge on
            // the end date is counted and none on the next day.
            dtEndDate = DateTime.Parse(dtEndDate.ToString("yyyy-MM-dd")+" 00:00:00");
            dtStartDate = dtStartDate.AddDays(-1);
            // The start becomes 23:59:59 on the day before. With the strict >, a charge made at
            // any time on the start date is included, while one in the last second before it is
            // not.
            dtStartDate = DateTime.Parse(dtStartDate.ToString("yyyy-MM-dd") + " 23:59:59");
            db.AddInParameter(cmd, "START_DATE", DbType.DateTime, dtStartDate);
            db.AddInParameter(cmd, "END_DATE", DbType.DateTime, dtEndDate);
            ds = db.ExecuteDataSet(cmd);

            if (ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
            {
                return ds.Tables[0];
            }

            return null;
        }
        #endregion

        #region ShoppingGuideSellReport
        public static DataTable GetShoppingGuideSellReport(DateTime dtStartDate, DateTime dtEndDate, string strShoppingGuideId)
        {
            DataSet ds = new DataSet();

            Database db = DBControl.GetDataBase();
            // Only detail rows for the given guide ID are returned, widened by one day on each
            // side as in the sales report, so the dates chosen count inclusively.
            string strSql = "select SHOPPING_GUIDE_ID,PRODUCT_GROUP_NAME,PRODUCT_NAME,TOTAL_PRICE,DEAL_DATE  from DEAL_DETAIL where SHOPPING_GUIDE_ID = @SHOPPING_GUIDE_ID AND DEAL_DATE > @START_DATE AND DEAL_DATE < @END_DATE order by DEAL_DETAIL_ID";
            DbCommand cmd = db.GetSqlStringCommand(strSql);
            //销售时间开始结束时间上下枚举一天
            dtEndDate = dtEndDate.AddDays(1);
            dtStartDate = dtStartDate.AddDays(-1);

            db.AddInParameter(cmd, "SHOPPING_GUIDE_ID", DbType.String, strShoppingGuideId);
            db.AddInParameter(cmd, "START_DATE", DbType.Date, dtStartDate);
            db.AddInParameter(cmd, "END_DATE", DbType.Date, dtEndDate);
            ds = db.ExecuteDataSet(cmd);

            if (ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
            {
                return ds.Tables[0];
            }

            return null;
        }
        #endregion
    }
}
