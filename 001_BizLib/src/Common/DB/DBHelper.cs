/*
 * Static helpers that run SQL through the Enterprise Library Database from DBControl. Each call
 * builds its own Database and command, so no state is shared between calls. Single statements run
 * on their own; ExecuteSqlTran runs a list of statements on one connection and transaction.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace BizLib.Common.DB
{
    public class DBHelper
    {
        /// <summary>
        /// 得到表中最大ID
        /// </summary>
        public static int GetMaxID(string FieldName, string TableName)
        {
            // The field and table names are joined straight into the SQL. The query returns one
            // more than the current maximum, so a maximum of 41 gives 42.
            string strsql = "select max(" + FieldName + ")+1 from " + TableName;
            Database db = DBControl.GetDataBase();
            DbCommand cmd = db.GetSqlStringCommand(strsql);
            object obj = db.ExecuteScalar(cmd);

            // An empty table makes max() return NULL, which arrives as DBNull, so the first ID
            // handed out is 1.
            if (object.Equals(obj, null) || object.Equals(obj, System.DBNull.Value))
            {
                return 1;
            }
            else
            {
                // The scalar goes through its string form, so a value that is not a whole number,
                // or is larger than an int, makes int.Parse throw.
                return int.Parse(obj.ToString());
            }
        }

        /// <summary>
        /// 判断是否存在某表的某个字段的某个记录
        /// </summary>
        /// <param name="strSql">SQL语句</param>
        /// <returns>是否存在</returns>
        public static bool RecordIsExist(string strSql)
        {
            // Only the first column of the first row is checked. Any value that is not NULL counts
            // as existing, including 0 or an empty string, so a count(*) query always returns
            // true.
            Database db = DBControl.GetDataBase();
            DbCommand cmd = db.GetSqlStringCommand(strSql);
            object obj = db.ExecuteScalar(cmd);
            if (object.Equals(obj, null) || object.Equals(obj, System.DBNull.Value))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// 执行SQL语句，返回影响的记录数
        /// </summary>
        /// <param name="objDbCommand">SQL命令</param>
        /// <returns>影响的记录数</returns>
        public static int ExecuteNonQuery(DbCommand objDbCommand)
        {
            Database db = DBControl.GetDataBase();
            return db.ExecuteNonQuery(objDbCommand);
        }

        /// <summary>
        /// Runs a command the caller has already built and returns every result table it produces.
        /// </summary>
        public static DataSet ExecuteDataSet(DbCommand objDbCommand)
        {
            Database db = DBControl.GetDataBase();
            return db.ExecuteDataSet(objDbCommand);
        }

        /// <summary>
        /// 执行SQL语句，返回影响的记录数
        /// </summary>
        /// <param name="strSql">SQL语句</param>
        /// <returns>影响的记录数</returns>
        public static int ExecuteNonQuery(String strSql)
        {
            Database db = DBControl.GetDataBase();

            DbCommand cmd = db.GetSqlStringCommand(strSql);
            return db.ExecuteNonQuery(cmd);
        }

        /// <summary>
        /// 执行事务
        /// </summary>
        public static void ExecuteSqlTran(ArrayList SQLStringList)
        {
            Database db = DBControl.GetDataBase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    // The statements run in list order on the same transaction, so a later
                    // statement sees the effects of earlier ones.
                    for (int i = 0; i < SQLStringList.Count; i++)
                    {
                        // Every element is turned into a string with ToString, so a null element
                        // throws inside the try and rolls back what already ran.
                        string sql = SQLStringList[i].ToString();

                        // Blank entries and one-character entries are skipped rather than sent to
                        // the database.
                        if (sql.Trim().Length > 1)
                        {
                            DbCommand cmd = db.GetSqlStringCommand(sql);
                            db.ExecuteNonQuery(cmd, tran);
                        }
                    }
                    tran.Commit();
                }
                catch
                {
                    // Any failure rolls back every statement, and the exception reaches the
                    // caller.
                    tran.Rollback();
                    throw;
                }
                finally
                {
                    // Closes the connection whether the commit succeeded or the rollback rethrew.
                    conn.Close();
                }
            }
        }

        public static IDataReader ExecuteReader(String strSql)
        {

            Database db = DBControl.GetDataBase();

            DbCommand cmd = db.GetSqlStringCommand(strSql);
            // The provider's own reader; closing it closes its connection.
            return db.ExecuteReader(cmd);
        }
    }
}
