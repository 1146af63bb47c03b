/*
 * Base class for the database tests. xUnit creates a new instance for each test, and the
 * constructor deletes the test database file next to the test assembly and replays the shipped
 * schema script, so every test starts from the same rows. Test parallelization is switched off for
 * the assembly because all tests share that one file. Helpers add a member and record a two-line
 * cash deal through the same utility calls the application uses.
 */
using System;
using System.Data;
using System.IO;
using BizLib.Common.Business;
using BizLib.Common.DB;
using BizLib.Common.Utils;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BizLib.Tests
{
    /// <summary>
    /// Each test starts on a fresh database made from the schema that ships with BizLib.
    /// </summary>
    public abstract class TestDatabase
    {
        protected TestDatabase()
        {
            string strDir = AppDomain.CurrentDomain.BaseDirectory;
            // File.Delete does nothing when the file does not exist, so the first run needs no
            // special case.
            File.Delete(Path.Combine(strDir, "BizLibTest.db"));
            DBHelper.ExecuteNonQuery(File.ReadAllText(Path.Combine(strDir, "BizLib.sql")));
        }

        protected static void AddMember(string strMemberNo, string strName, string strSex, int nGrade)
        {
            Member objMember = new Member();
            objMember.MeberId = strMemberNo;
            objMember.MemberName = strName;
            objMember.Sex = strSex;
            objMember.UserGrade = nGrade;
            UserUtil.AddMember(objMember);
        }

        /// <summary>
        /// A cash deal of two products, the way the deal screen hands it to PayUtil.
        /// </summary>
        protected static string AddDeal(string strMemberNo, string strGuideId)
        {
            // The amount 15 is the cash total of the two detail lines, 9 plus 6.
            PayUtil.AddDealHistory(strMemberNo, "op1", "15", "0", "0", "0", 1, MakeDealDetail(strGuideId), "现金支付");
            // Row 0 of the member's deal history is taken as the new deal, which holds only while
            // the member has this one deal.
            return UserUtil.SearchDealHistory(strMemberNo).Rows[0]["DEAL_HISTORY_ID"].ToString();
        }

        protected static DataTable MakeDealDetail(string strGuideId)
        {
            DataTable dt = new DataTable();
            foreach (string strColumn in new[] { "SHOPPING_GUIDE_ID", "SHOPPING_GUIDE", "PRODUCT_INFO_ID", "PRODUCT_NAME", "PRODUCT_GROUP", "PRODUCT_PRICE", "PRODUCT_COUNT", "TOTAL_PRICE", "GET_BONUS" })
            {
                dt.Columns.Add(strColumn);
            }
            dt.Rows.Add(strGuideId, "Guide", "P1", "Tea", "Drinks", "4.5", "2", "9", "1");
            // The second line has a single space as its guide id and no guide name, which makes it
            // a line without a real guide.
            dt.Rows.Add(" ", "", "P2", "Cake", "Food", "6", "1", "6", "0");
            return dt;
        }
    }
}
