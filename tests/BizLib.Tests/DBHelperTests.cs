/*
 * Tests DBHelper against the database the test base provides. The first test writes rows through
 * both plain SQL and a parameterised command, then reads them back through GetMaxID,
 * RecordIsExist, ExecuteDataSet and ExecuteReader. The second test checks that ExecuteSqlTran
 * keeps every statement of a batch or none of them.
 */
using System.Collections;
using System.Data;
using BizLib.Common.DB;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Xunit;

namespace BizLib.Tests
{
    public class DBHelperTests : TestDatabase
    {
        [Fact]
        public void HelpersWriteAndReadThroughTheConfiguredDatabase()
        {
            // GetMaxID is expected to return 1 here, and 10 after ids 7 and 9 exist, so it returns
            // the largest id plus one.
            Assert.Equal(1, DBHelper.GetMaxID("ADMIN_ID", "SYS_ADMIN"));
            Assert.Equal(1, DBHelper.ExecuteNonQuery("INSERT INTO SHOPPING_GUIDE(GUIDE_ID, GUIDE_NAME) VALUES('7', 'Li')"));

            Database db = DBControl.GetDataBase();
            var cmd = db.GetSqlStringCommand("INSERT INTO SHOPPING_GUIDE(GUIDE_ID, GUIDE_NAME) VALUES(@GUIDE_ID, @GUIDE_NAME)");
            db.AddInParameter(cmd, "GUIDE_ID", DbType.String, "9");
            // The Database turns a null value into DBNull.Value, so this row's GUIDE_NAME is NULL.
            db.AddInParameter(cmd, "GUIDE_NAME", DbType.String, null);
            Assert.Equal(1, DBHelper.ExecuteNonQuery(cmd));

            Assert.Equal(10, DBHelper.GetMaxID("GUIDE_ID", "SHOPPING_GUIDE"));
            Assert.True(DBHelper.RecordIsExist("SELECT GUIDE_NAME FROM SHOPPING_GUIDE WHERE GUIDE_ID = '7'"));
            // A NULL value and no row both count as absent.
            Assert.False(DBHelper.RecordIsExist("SELECT GUIDE_NAME FROM SHOPPING_GUIDE WHERE GUIDE_ID = '9'"));
            Assert.False(DBHelper.RecordIsExist("SELECT GUIDE_NAME FROM SHOPPING_GUIDE WHERE GUIDE_ID = '8'"));

            DataSet ds = DBHelper.ExecuteDataSet(db.GetSqlStringCommand("SELECT * FROM SHOPPING_GUIDE ORDER BY GUIDE_ID"));
            // Both inserted guides come back, and ordering by id puts '7', named Li, first.
            Assert.Equal(2, ds.Tables[0].Rows.Count);
            Assert.Equal("Li", ds.Tables[0].Rows[0]["GUIDE_NAME"]);

            using (IDataReader reader = DBHelper.ExecuteReader("SELECT GUIDE_ID FROM SHOPPING_GUIDE ORDER BY GUIDE_ID"))
            {
                // Two rows give two true reads, and the third read returns false.
                Assert.True(reader.Read());
                Assert.Equal("7", reader.GetString(0));
                Assert.True(reader.Read());
                Assert.False(reader.Read());
            }
        }

        [Fact]
        public void ExecuteSqlTranCommitsAllOrNothing()
        {
            // The blank middle entry must not stop the batch. The update sees the insert made
            // earlier in the same batch.
            DBHelper.ExecuteSqlTran(new ArrayList
            {
                "INSERT INTO SHOPPING_GUIDE(GUIDE_ID, GUIDE_NAME) VALUES('1', 'A')",
                " ",
                "UPDATE SHOPPING_GUIDE SET GUIDE_NAME = 'B' WHERE GUIDE_ID = '1'"
            });
            Assert.True(DBHelper.RecordIsExist("SELECT 1 FROM SHOPPING_GUIDE WHERE GUIDE_NAME = 'B'"));

            ArrayList lstFailing = new ArrayList
            {
                "INSERT INTO SHOPPING_GUIDE(GUIDE_ID, GUIDE_NAME) VALUES('2', 'C')",
                "INSERT INTO SHOPPING_GUIDE(GUIDE_ID, GUIDE_NAME) VALUES('1', 'duplicate key')"
            };
            Assert.ThrowsAny<System.Exception>(() => DBHelper.ExecuteSqlTran(lstFailing));
            Assert.False(DBHelper.RecordIsExist("SELECT 1 FROM SHOPPING_GUIDE WHERE GUIDE_ID = '2'"));
        }
    }
}
