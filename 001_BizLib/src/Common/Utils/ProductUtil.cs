/*
 * Reads and writes the PRODUCT_GROUP and PRODUCT_INFO tables. Each method gets its own Database
 * from DBControl.GetDataBase and builds one command from a SQL string (two in DelProductGroup), so
 * no state is shared between calls. Queries return the first table of the result set. Writes bind
 * their values as named parameters and run with ExecuteNonQuery, without reading back the affected
 * row count. Group IDs are generated inside AddProductGroup, while product IDs and prices come
 * from the caller as strings; prices are parsed with double.Parse.
 */
using System;
using System.Data;
using System.Data.Common;

using Microsoft.Practices.EnterpriseLibrary.Data;

using BizLib.Common.DB;
using BizLib.Common.Business;

namespace BizLib.Common.Utils
{
    public class ProductUtil : UtilBase
    {


        /// <summary>
        /// 获得商品类别信息
        /// </summary>
        /// <returns>商品类别信息</returns>
        public static DataTable GetProductGroupInfo()
        {
            // This empty DataSet is replaced by the result of ExecuteDataSet, so it only serves as
            // an initial value.
            DataSet ds = new DataSet();
            // SQL文
            String strSql = @"SELECT PRODUCT_GROUP_ID, GROUP_NAME FROM PRODUCT_GROUP ORDER BY PRODUCT_GROUP_ID";
            // db
            Database db = DBControl.GetDataBase();
            DbCommand cmd = db.GetSqlStringCommand(strSql);
            ds = db.ExecuteDataSet(cmd);
            // A query that matches no rows still yields a table with zero rows, so callers must
            // check Rows.Count as well as null.
            if (ds == null || ds.Tables[0] == null)
            {
                return null;
            }
            return ds.Tables[0];
        }

        /// <summary>
        /// 获得所有商品信息
        /// </summary>
        /// <returns>所有商品信息</returns>
        public static DataTable GetAllProductInfo()
        {
            DataSet ds = new DataSet();
            // SQL文
            String strSql = @"SELECT A.PRODUCT_INFO_ID, A.PRODUCT_GROUP_ID, A.PRODUCT_NAME, A.ORIGI_PRICE, A.SALE_PRICE, A.DANWEI, A.COMMENT,  B.GROUP_NAME AS PRODUCT_GROUP_NAME FROM PRODUCT_INFO A, PRODUCT_GROUP B WHERE A.PRODUCT_GROUP_ID = B.PRODUCT_GROUP_ID ORDER BY A.PRODUCT_GROUP_ID, A.PRODUCT_INFO_ID";
            // db
            Database db = DBControl.GetDataBase();
            // The join on PRODUCT_GROUP_ID leaves out products whose group row is missing and
            // exposes the group name as PRODUCT_GROUP_NAME. Rows come ordered by group, then by
            // product ID within each group.
            DbCommand cmd = db.GetSqlStringCommand(strSql);
            ds = db.ExecuteDataSet(cmd);
            if (ds == null || ds.Tables[0] == null)
            {
                return null;
            }
            return ds.Tables[0];
        }

        /// <summary>
        /// 添加商品类型
        /// </summary>
        public static string AddProductGroup(string strGroupName)
        {
            // The key is generated here and returned, so the caller learns the new group's ID
            // without querying. The name is not checked for being empty or already in use.
            string strGroupID = StringUtil.MakeDBPrimaryKey();
            // db
            Database db = DBControl.GetDataBase();
            String strSql = "INSERT INTO PRODUCT_GROUP(PRODUCT_GROUP_ID, GROUP_NAME) values (@PRODUCT_GROUP_ID, @GROUP_NAME)";
            DbCommand cmd = db.GetSqlStringCommand(strSql);
            db.AddInParameter(cmd, "PRODUCT_GROUP_ID", DbType.String, strGroupID);
            db.AddInParameter(cmd, "GROUP_NAME", DbType.String, strGroupName);
            // If the insert fails, the exception propagates before the ID is returned, so a
            // returned ID means the row was written.
            db.ExecuteNonQuery(cmd);

            return strGroupID;
        }

        /// <summary>
        /// 更新商品类别
        /// </summary>
        public static void UpdateProductGroup(string strGroupID, string strNewGroupName)
        {
            // An empty ID or an empty new name makes the call do nothing, so a group name cannot
            // be set to an empty string. An ID that matches no row updates nothing and raises no
            // error.
            if (string.IsNullOrEmpty(strGroupID) || string.IsNullOrEmpty(strNewGroupName))
            {
                return;
            }
            Database db = DBControl.GetDataBase();
            String strSql = "UPDATE PRODUCT_GROUP SET GROUP_NAME = @GROUP_NAME WHERE PRODUCT_GROUP_ID = @PRODUCT_GROUP_ID";
            DbCommand cmd = db.GetSqlStringCommand(strSql);
            db.AddInParameter(cmd, "GROUP_NAME", DbType.String, strNewGroupName);
            db.AddInParameter(cmd, "PRODUCT_GROUP_ID", DbType.String, strGroupID);
            db.ExecuteNonQuery(cmd);
        }

        /// <summary>
        /// 删除商品
        /// </summary>
        public static void DelProduct(string strProductId)
        {
            // An empty ID returns without touching the database. An ID that matches no product
            // deletes nothing and raises no error.
            if (string.IsNullOrEmpty(strProductId))
            {
                return;
            }
            Database db = DBControl.GetDataBase();
            String strSql = "DELETE FROM PRODUCT_INFO WHERE PRODUCT_INFO_ID = @PRODUCT_INFO_ID";
            DbCommand cmd = db.GetSqlStringCommand(strSql);
            db.AddInParameter(cmd, "PRODUCT_INFO_ID", DbType.String, strProductId);
            db.ExecuteNonQuery(cmd);
        }

        /// <summary>
        /// 删除商品类别
        /// </summary>
        public static void DelProductGroup(string strGroupID)
        {
            if (string.IsNullOrEmpty(strGroupID))
            {
                return;
            }
            Database db = DBControl.GetDataBase();
            // The group's products are deleted before the group itself, so no PRODUCT_INFO row is
            // left pointing at a group that no longer exists.
            String strSql = "DELETE FROM PRODUCT_INFO WHERE PRODUCT_GROUP_ID = @PRODUCT_GROUP_ID";
            DbCommand cmd = db.GetSqlStringCommand(strSql);
            db.AddInParameter(cmd, "PRODUCT_GROUP_ID", DbType.String, strGroupID);
            db.ExecuteNonQuery(cmd);

            strSql = "DELETE FROM PRODUCT_GROUP WHERE PRODUCT_GROUP_ID = @PRODUCT_GROUP_ID";
            // A fresh command is built for the second statement, because the previous command
            // already carries a PRODUCT_GROUP_ID parameter and adding it again would duplicate it.
            cmd = db.GetSqlStringCommand(strSql);
            db.AddInParameter(cmd, "PRODUCT_GROUP_ID", DbType.String, strGroupID);
            db.ExecuteNonQuery(cmd);
        }



        /// <summary>
        /// Unlike AddProductGroup, the product ID is supplied by the caller and is not returned.
        /// Prices are parsed with the current culture: with a period as decimal separator, "12.5"
        /// becomes 12.5.
        /// </summary>
        public static void AddProduct(string strProductId, string strProductGroupId, string strProductName, string strOrigiPrice, string strSalePrice, string strDanWei, string strComment)
        {
            Database db = DBControl.GetDataBase();
            String strSql = "INSERT INTO PRODUCT_INFO(PRODUCT_INFO_ID, PRODUCT_GROUP_ID, PRODUCT_NAME, ORIGI_PRICE, SALE_PRICE, DANWEI, COMMENT) "
                             + "VALUES(@PRODUCT_INFO_ID, @PRODUCT_GROUP_ID, @PRODUCT_NAME, @ORIGI_PRICE, @SALE_PRICE, @DANWEI, @COMMENT) ";
            DbCommand cmd = db.GetSqlStringCommand(strSql);
            db.AddInParameter(cmd, "PRODUCT_INFO_ID", DbType.String, strProductId);
            db.AddInParameter(cmd, "PRODUCT_GROUP_ID", DbType.String, strProductGroupId);
            db.AddInParameter(cmd, "PRODUCT_NAME", DbType.String, strProductName);
            // The original price is optional, and an empty string is stored as a database null
            // rather than 0.
            if (String.IsNullOrEmpty(strOrigiPrice))
            {
                db.AddInParameter(cmd, "ORIGI_PRICE", DbType.Double, null);
            }
            else
            {
                db.AddInParameter(cmd, "ORIGI_PRICE", DbType.Double, double.Parse(strOrigiPrice));
            }
            // The sale price is required. An empty or non-numeric string makes double.Parse throw
            // before anything is written.
            db.AddInParameter(cmd, "SALE_PRICE", DbType.Double, double.Parse(strSalePrice));
            // An empty unit or comment is stored as null rather than as an empty string, so reads
            // see DBNull for both "not given" and "".
            if (string.IsNullOrEmpty(strDanWei))
            {
                strDanWei = null;
            }
            db.AddInParameter(cmd, "DANWEI", DbType.String, strDanWei);

            if (string.IsNullOrEmpty(strComment))
            {
                strComment = null;
            }
            db.AddInParameter(cmd, "COMMENT", DbType.String, strComment);

            db.ExecuteNonQuery(cmd);
        }

        /// <summary>
        /// Every column is overwritten, so callers must pass the product's full current values, not
        /// only the changed ones. An empty original price, unit or comment clears that column to
        /// null, and the sale price follows the same parse rules as AddProduct.
        /// </summary>
        public static void UpdateProductInfo(string strProductId, string strProductGroupId, string strProductName, string strOrigiPrice, string strSalePrice, string strDanWei, string strComment)
        {
            Database db = DBControl.GetDataBase();
            string strSql = "UPDATE PRODUCT_INFO SET PRODUCT_GROUP_ID = @PRODUCT_GROUP_ID, " 
                             + "PRODUCT_NAME = @PRODUCT_NAME, ORIGI_PRICE = @ORIGI_PRICE, SALE_PRICE = @SALE_PRICE, DANWEI = @DANWEI, COMMENT = @COMMENT "
                             + " WHERE PRODUCT_INFO_ID = @PRODUCT_INFO_ID";
            DbCommand cmd = db.GetSqlStringCommand(strSql);
            db.AddInParameter(cmd, "PRODUCT_GROUP_ID", DbType.String, strProductGroupId);
            db.AddInParameter(cmd, "PRODUCT_NAME", DbType.String, strProductName);
            if (String.IsNullOrEmpty(strOrigiPrice))
            {
                db.AddInParameter(cmd, "ORIGI_PRICE", DbType.Double, null);
            }
            else
            {
                db.AddInParameter(cmd, "ORIGI_PRICE", DbType.Double, double.Parse(strOrigiPrice));
            }
            db.AddInParameter(cmd, "SALE_PRICE", DbType.Double, double.Parse(strSalePrice));
            if (string.IsNullOrEmpty(strDanWei))
            {
                strDanWei = null;
            }
            db.AddInParameter(cmd, "DANWEI", DbType.String, strDanWei);
            if (string.IsNullOrEmpty(strComment))
            {
                strComment = null;
            }
            db.AddInParameter(cmd, "COMMENT", DbType.String, strComment);
            // An ID that matches no product updates nothing and raises no error.
            db.AddInParameter(cmd, "PRODUCT_INFO_ID", DbType.String, strProductId);
            db.ExecuteNonQuery(cmd);
        }

        /// <summary>
        /// 获得商品信息
        /// </summary>
        /// <param name="strProductNo">商品编号</param>
        /// <returns>商品信息</returns>
        public static DataTable SearchProductInfo(string strProductNo)
        {
            DataSet ds = new DataSet();
            // SQL文
            String strSql = @"SELECT A.PRODUCT_INFO_ID, A.PRODUCT_GROUP_ID, A.PRODUCT_NAME, A.ORIGI_PRICE, A.SALE_PRICE, A.DANWEI, A.COMMENT,  B.GROUP_NAME AS PRODUCT_GROUP_NAME FROM PRODUCT_INFO A, PRODUCT_GROUP B WHERE A.PRODUCT_GROUP_ID = B.PRODUCT_GROUP_ID AND A.PRODUCT_INFO_ID = @PRODUCT_INFO_ID";
            // db
            Database db = DBControl.GetDataBase();
            DbCommand cmd = db.GetSqlStringCommand(strSql);
            // This uses the same join and columns as GetAllProductInfo, filtered to one exact
            // product ID. A product whose group row is missing is not found, and an unmatched ID
            // yields an empty table rather than null.
            db.AddInParameter(cmd, "PRODUCT_INFO_ID", DbType.String, strProductNo);
            ds = db.ExecuteDataSet(cmd);
            if (ds == null || ds.Tables[0] == null)
            {
                return null;
            }
            return ds.Tables[0];
        }

    }

}
