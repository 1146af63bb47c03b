/*
 * Static data-access helpers for a membership and point-of-sale database. They cover members and
 * their grades, stored-value top-ups, deal history, operators, shopping guides and operator login.
 * Every method gets a Database from DBControl, builds a parameterized SQL text command, and then
 * either returns the first table of ExecuteDataSet or runs ExecuteNonQuery; the class holds no
 * fields, so no state carries between calls. Methods that touch several tables run their
 * statements one after another as separate commands, and the order matters where a later statement
 * finds rows through a table an earlier one would empty. The delete and card-state methods return
 * without a query when the id is null or empty.
 */
using System;
using System.Data;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using BizLib.Common.DB;
using BizLib.Common.Business;

namespace BizLib.Common.Utils
{
	public class UserUtil : UtilBase
	{
		//======================================
		//==			会员相关方法		  	==
		//======================================
		public static DataTable GetUserGradeBaseInfo()
		{
			//会员等级基本数据
			DataSet ds = new DataSet();
			// Returns every grade with its id, name and discount, sorted by id. The query's own
			// table is returned even when it has no rows, so it keeps its columns, unlike the list
			// methods further down that fall back to a new, column-less DataTable.
			DataTable dt = new DataTable();

			Database db = DBControl.GetDataBase();
			string sqlCommand = "SELECT MEMBER_GRADE_ID, GRADE_NAME, DISCOUNT_PERCENT FROM MEMBER_GRADE ORDER BY MEMBER_GRADE_ID";
			System.Data.Common.DbCommand dbCommand = db.GetSqlStringCommand(sqlCommand);
			ds = db.ExecuteDataSet(dbCommand);
			if(ds.Tables[0] != null)
			{
				dt = ds.Tables[0];
			}

			return dt;
		}


		/// <summary>
		/// Matches one search text against both member number and member name as a substring. The
		/// text is wrapped in % on each side, so "12" becomes "%12%" and matches number "A1203" or
		/// any name containing "12". Each match is joined to its grade row, so a member whose grade
		/// id has no MEMBER_GRADE row is not returned. A % or _ typed by the user keeps its LIKE
		/// wildcard meaning.
		/// </summary>
		public static DataTable SearchMember(string strMemberNoOrName)
		{
			//根据姓名或者编号取得会员信息

			//SQL
			StringBuilder sbSQL = new StringBuilder();
			sbSQL.Append("SELECT * FROM MEMBER, MEMBER_GRADE WHERE (MEMBER.MEMBER_NO LIKE @MEMBER_NO OR MEMBER.MEMBER_NAME LIKE @MEMBER_NAME) AND MEMBER.MEMBER_GRADE_ID = MEMBER_GRADE.MEMBER_GRADE_ID");
			string strSQL = sbSQL.ToString();

			//取得会员详细信息
			Database db = DBControl.GetDataBase();
			System.Data.Common.DbCommand dbCommand = db.GetSqlStringCommand(strSQL);
			// The same wrapped value is bound twice, once for each of the two named parameters in
			// the WHERE clause.
			db.AddInParameter(dbCommand, "MEMBER_NO", System.Data.DbType.String, "%" + strMemberNoOrName + "%");
			db.AddInParameter(dbCommand, "MEMBER_NAME", System.Data.DbType.String, "%" + strMemberNoOrName + "%");
			DataSet ds = new DataSet();
			DataTable dt = new DataTable();
			ds = db.ExecuteDataSet(dbCommand);
			if(ds.Tables[0] != null)
			{
				dt = ds.Tables[0];
			}

			return dt;
		}


		/// <summary>
		/// Lists all members joined with their grade, in descending MEMBER_NO order. If no rows
		/// come back, a new DataTable with no columns is returned instead of the empty result, so
		/// callers that bind by column name should check Rows.Count first.
		/// </summary>
		public static DataTable GetAllMember()
		{
			//取得所有会员信息

			//SQL
			Database db = DBControl.GetDataBase();
			string sqlCommand;
			sqlCommand = "SELECT * FROM MEMBER A, MEMBER_GRADE B WHERE A.MEMBER_GRADE_ID = B.MEMBER_GRADE_ID ORDER BY A.MEMBER_NO DESC";
			System.Data.Common.DbCommand dbCommand = db.GetSqlStringCommand(sqlCommand);
			DataSet ds = new DataSet();
			ds = db.ExecuteDataSet(dbCommand);
			DataTable dt = new DataTable();
			if(ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
			{
				dt = ds.Tables[0];
			}

			return dt;
		}


		/// <summary>
		/// Loads one member by exact number and maps the joined MEMBER and MEMBER_GRADE row into a
		/// Member. It returns null for a null or empty number. It also returns null when the lookup
		/// finds zero rows or more than one, so callers can't tell "not found" from "duplicate".
		/// </summary>
		public static Member GetMember(string strMemberNo)
		{
			//取得会员详细信息
			if(strMemberNo == null || strMemberNo == "")
			{
				return null;
			}

			string strSQL = "SELECT * FROM MEMBER, MEMBER_GRADE WHERE MEMBER.MEMBER_NO = @MEMBER_NO AND MEMBER.MEMBER_GRADE_ID = MEMBER_GRADE.MEMBER_GRADE_ID";
			Database db = DBControl.GetDataBase();
			System.Data.Common.DbCommand dbCommand = db.GetSqlStringCommand(strSQL);
			db.AddInParameter(dbCommand, "MEMBER_NO", System.Data.DbType.String, strMemberNo);
			DataSet ds = new DataSet();
			ds = db.ExecuteDataSet(dbCommand);

			if(ds.Tables[0] == null || ds.Tables[0].Rows.Count != 1)
			{
				//根据card查询会员信息失败
				return null;
			}

			DataRow dr = ds.Tables[0].Rows[0];

			//会员信息
			Member objMember = new Member();
			objMember.MeberId = dr["MEMBER_NO"].ToString();
			// The grade id is read by position, not by name. Index 1 is the second column of
			// SELECT *, and MEMBER's columns come first because MEMBER is listed first, so
			// reordering MEMBER's columns changes what is parsed here.
			objMember.UserGrade = int.Parse(dr[1].ToString());
			objMember.UserGradeName = dr["GRADE_NAME"].ToString();
			// DBNull.ToString gives an empty string, and int.Parse or float.Parse throw on it.
			// BONUS, BALANCE and LEAVING_DEAL_TIMES therefore need a value in every member row.
			objMember.Bonus = int.Parse(dr["BONUS"].ToString());
			objMember.Balance = float.Parse(dr["BALANCE"].ToString());
			objMember.LeaveDealTimes = int.Parse(dr["LEAVING_DEAL_TIMES"].ToString());
			objMember.MemberName = dr["MEMBER_NAME"].ToString();
			objMember.Sex = dr["SEX"].ToString();
			objMember.IdCardType = dr["IDENTITY_TYPE"].ToString();
			objMember.IDCardNo = dr["IDENTITY_NO"].ToString();
			objMember.MemberTel = dr["TEL"].ToString();
			objMember.Mobile = dr["MOBILE_NO"].ToString();
			objMember.Mail = dr["EMAIL"].ToString();
			objMember.QQ = dr["QQ"].ToString();

			// DateTime.MinValue stands for "no birthday". AddMember and UpdateMemberInfo write it
			// back as a null BIRTHDAY, so an empty date round-trips through Member.
			objMember.Birthday = DateTime.MinValue;
			if( dr["BIRTHDAY"].ToString() != "")
				objMember.Birthday = StringUtil.StringToDatetime_YYYYMMDD(dr["BIRTHDAY"].ToString());

			objMember.Company = dr["COMPANY"].ToString();
			objMember.Address = dr["ADDRESS"].ToString();

			objMember.CustomC1 = dr["CUSTOM_C1"].ToString();
			objMember.CustomC2 = dr["CUSTOM_C2"].ToString();
			objMember.CustomC3 = dr["CUSTOM_C3"].ToString();
			objMember.CustomC4 = dr["CUSTOM_C4"].ToString();
			objMember.Comment = dr["COMMENT"].ToString();
			objMember.MemberState = dr["MEMBER_STATE"].ToString();
			// DiscountPercent is copied as the database text, not parsed to a number.
			objMember.DiscountPercent = dr["DISCOUNT_PERCENT"].ToString();
			objMember.Password = dr["MEMBER_PASSWORD"].ToString();

			return objMember;
		}

		/// <summary>
		/// Inserts a new member row from the Member fields. The registration time is taken from the
		/// clock at insert. The state is set from the normal-status constant, whatever
		/// objMember.MemberState holds.
		/// </summary>
		public static void AddMember(Member objMember)
		{
			//会员登记

			//SQL
			Database db = DBControl.GetDataBase();
			string strSQL = "INSERT INTO MEMBER(MEMBER_NO, MEMBER_GRADE_ID, MEMBER_NAME, MEMBER_PASSWORD, BALANCE, LEAVING_DEAL_TIMES, BONUS, SEX, TEL, MOBILE_NO, EMAIL, IDENTITY_TYPE, IDENTITY_NO, QQ, BIRTHDAY, ADDRESS, COMPANY, REG_DATE, COMMENT, CUSTOM_C1, CUSTOM_C2, CUSTOM_C3 , CUSTOM_C4, MEMBER_STATE) VALUES(@MEMBER_NO, @MEMBER_GRADE_ID, @MEMBER_NAME, @MEMBER_PASSWORD, @BALANCE, @LEAVING_DEAL_TIMES, @BONUS, @SEX, @TEL, @MOBILE_NO, @EMAIL, @IDENTITY_TYPE, @IDENTITY_NO, @QQ, @BIRTHDAY, @ADDRESS, @COMPANY, @REG_DATE, @COMMENT, @CUSTOM_C1, @CUSTOM_C2, @CUSTOM_C3 , @CUSTOM_C4, @MEMBER_STATE) ";

			//SQL命令
			System.Data.Common.DbCommand dbCommand = db.GetSqlStringCommand(strSQL);
			db.AddInParameter(dbCommand, "MEMBER_NO", System.Data.DbType.String, objMember.MeberId);
			db.AddInParameter(dbCommand, "MEMBER_GRADE_ID", System.Data.DbType.Int32, objMember.UserGrade);
			db.AddInParameter(dbCommand, "MEMBER_NAME", System.Data.DbType.String, objMember.MemberName);
			db.AddInParameter(dbCommand, "MEMBER_PASSWORD", System.Data.DbType.String, objMember.Password);
			// Balance comes from Member as a float but is bound as Double.
			db.AddInParameter(dbCommand, "BALANCE", System.Data.DbType.Double, objMember.Balance);
			db.AddInParameter(dbCommand, "LEAVING_DEAL_TIMES", System.Data.DbType.Int32, objMember.LeaveDealTimes);
			db.AddInParameter(dbCommand, "BONUS", System.Data.DbType.Int32, objMember.Bonus);
			db.AddInParameter(dbCommand, "SEX", System.Data.DbType.String, objMember.Sex);
			db.AddInParameter(dbCommand, "TEL", System.Data.DbType.String, objMember.MemberTel);
			db.AddInParameter(dbCommand, "MOBILE_NO", System.Data.DbType.String, objMember.Mobile);
			db.AddInParameter(dbCommand, "EMAIL", System.Data.DbType.String, objMember.Mail);
			db.AddInParameter(dbCommand, "IDENTITY_TYPE", System.Data.DbType.String, objMember.IdCardType);
			db.AddInParameter(dbCommand, "IDENTITY_NO", System.Data.DbType.String, objMember.IDCardNo);
			db.AddInParameter(dbCommand, "QQ", System.Data.DbType.String, objMember.QQ);

			// A Birthday equal to DateTime.MinValue is written as a null date; any other value is
			// stored as given.
			if(objMember.Birthday == DateTime.MinValue)
			{
				db.AddInParameter(dbCommand, "BIRTHDAY", System.Data.DbType.Date, null);
			}
			else
			{
				db.AddInParameter(dbCommand, "BIRTHDAY", System.Data.DbType.Date, objMember.Birthday);
			}

			db.AddInParameter(dbCommand, "ADDRESS", System.Data.DbType.String, objMember.Address);
			db.AddInParameter(dbCommand, "COMPANY", System.Data.DbType.String, objMember.Company);
			// The current time is passed as the string StringUtil builds, while the parameter type
			// says DateTime, so the database has to accept that text form.
			db.AddInParameter(dbCommand, "REG_DATE", System.Data.DbType.DateTime, StringUtil.GetDateTimeStr_YYYYMMDDHHMMSS(DateTime.Now));
			db.AddInParameter(dbCommand, "COMMENT", System.Data.DbType.String, objMember.Comment);
			db.AddInParameter(dbCommand, "CUSTOM_C1", System.Data.DbType.String, objMember.CustomC1);
			db.AddInParameter(dbCommand, "CUSTOM_C2", System.Data.DbType.String, objMember.CustomC2);
			db.AddInParameter(dbCommand, "CUSTOM_C3", System.Data.DbType.String, objMember.CustomC3);
			db.AddInParameter(dbCommand, "CUSTOM_C4", System.Data.DbType.String, objMember.CustomC4);
			// New members start in the state named by ConstValues.MEMBER_STATUS_NORMAL;
			// MemberReportLoss and MemberUnReportLoss later set it to 'L' or 'Y'.
			db.AddInParameter(dbCommand, "MEMBER_STATE", System.Data.DbType.String, ConstValues.MEMBER_STATUS_NORMAL);

			db.ExecuteNonQuery(dbCommand);

		}
	
		/// <summary>
		/// Rewrites a member's editable profile, keyed by MeberId. Balance, bonus, remaining deal
		/// times, state and registration date are not in the SET list, so they change only through
		/// MemberCharge and the loss methods. A number that matches no row updates nothing and
		/// raises no error.
		/// </summary>
		public static void UpdateMemberInfo(Member objMember)
		{
			//会员修改

			//SQL
			Database db = DBControl.GetDataBase();
			string strSQL = "UPDATE MEMBER SET MEMBER_GRADE_ID = @MEMBER_GRADE_ID, MEMBER_NAME = @MEMBER_NAME,MEMBER_PASSWORD = @MEMBER_PASSWORD, SEX = @SEX, TEL = @TEL, MOBILE_NO = @MOBILE_NO, EMAIL = @EMAIL, IDENTITY_TYPE = @IDENTITY_TYPE, IDENTITY_NO = @IDENTITY_NO, QQ = @QQ, BIRTHDAY = @BIRTHDAY, ADDRESS = @ADDRESS, COMPANY = @COMPANY, COMMENT = @COMMENT, CUSTOM_C1 = @CUSTOM_C1, CUSTOM_C2 = @CUSTOM_C2, CUSTOM_C3 = @CUSTOM_C3 , CUSTOM_C4 = @CUSTOM_C4 WHERE  MEMBER_NO = @MEMBER_NO";

			//SQL命令
			System.Data.Common.DbCommand dbCommand = db.GetSqlStringCommand(strSQL);
			db.AddInParameter(dbCommand, "MEMBER_GRADE_ID", System.Data.DbType.Int32, objMember.UserGrade);
			db.AddInParameter(dbCommand, "MEMBER_NAME", System.Data.DbType.String, objMember.MemberName);
			db.AddInParameter(dbCommand, "MEMBER_PASSWORD", System.Data.DbType.String, objMember.Password);
			db.AddInParameter(dbCommand, "SEX", System.Data.DbType.String, objMember.Sex);
			db.AddInParameter(dbCommand, "TEL", System.Data.DbType.String, objMember.MemberTel);
			db.AddInParameter(dbCommand, "MOBILE_NO", System.Data.DbType.String, objMember.Mobile);
			db.AddInParameter(dbCommand, "EMAIL", System.Data.DbType.String, objMember.Mail);
			db.AddInParameter(dbCommand, "IDENTITY_TYPE", System.Data.DbType.String, objMember.IdCardType);
			db.AddInParameter(dbCommand, "IDENTITY_NO", System.Data.DbType.String, objMember.IDCardNo);
			db.AddInParameter(dbCommand, "QQ", System.Data.DbType.String, objMember.QQ);


			if(objMember.Birthday == DateTime.MinValue)
			{
				db.AddInParameter(dbCommand, "BIRTHDAY", System.Data.DbType.Date, null);
			}
			else
			{
				db.AddInParameter(dbCommand, "BIRTHDAY", System.Data.DbType.Date, objMember.Birthday);
			}

			db.AddInParameter(dbCommand, "ADDRESS", System.Data.DbType.String, objMember.Address);
			db.AddInParameter(dbCommand, "COMPANY", System.Data.DbType.String, objMember.Company);
			db.AddInParameter(dbCommand, "COMMENT", System.Data.DbType.String, objMember.Comment);
			db.AddInParameter(dbCommand, "CUSTOM_C1", System.Data.DbType.String, objMember.CustomC1);
			db.AddInParameter(dbCommand, "CUSTOM_C2", System.Data.DbType.String, objMember.CustomC2);
			db.AddInParameter(dbCommand, "CUSTOM_C3", System.Data.DbType.String, objMember.CustomC3);
			db.AddInParameter(dbCommand, "CUSTOM_C4", System.Data.DbType.String, objMember.CustomC4);
			// MEMBER_NO appears only in the WHERE clause, so the number itself can't be changed
			// here; ChangeMemberCardNo does that.
			db.AddInParameter(dbCommand, "MEMBER_NO", System.Data.DbType.String, objMember.MeberId);



			db.ExecuteNonQuery(dbCommand);
		}

		/// <summary>
		/// Moves a member to a new card number by rewriting MEMBER_NO in MEMBER, then
		/// CHARGE_HISTORY, then DEAL_HISTORY, so charge and deal records follow the member. Each
		/// update is its own command, so if a later one throws, the earlier ones have already taken
		/// effect.
		/// </summary>
		public static void ChangeMemberCardNo(string strOldCardNo,string strNewCardNo)
		{
			//更换会员卡

			//SQL
			Database db = DBControl.GetDataBase();
			string strSQL = "UPDATE MEMBER SET MEMBER_NO = @NEW_MEMBER_NO WHERE  MEMBER_NO = @OLD_MEMBER_NO";

			//SQL命令
			System.Data.Common.DbCommand dbCommand = db.GetSqlStringCommand(strSQL);
			db.AddInParameter(dbCommand, "NEW_MEMBER_NO", System.Data.DbType.String, strNewCardNo);
			db.AddInParameter(dbCommand, "OLD_MEMBER_NO", System.Data.DbType.String, strOldCardNo);

			db.ExecuteNonQuery(dbCommand);


			//修改会员卡记录
			strSQL = "UPDATE CHARGE_HISTORY SET MEMBER_NO = @NEW_MEMBER_NO WHERE  MEMBER_NO = @OLD_MEMBER_NO";

			//SQL命令
			dbCommand = db.GetSqlStringCommand(strSQL);
			dbCommand.Parameters.Clear();
			db.AddInParameter(dbCommand, "NEW_MEMBER_NO", System.Data.DbType.String, strNewCardNo);
			db.AddInParameter(dbCommand, "OLD_MEMBER_NO", System.Data.DbType.String, strOldCardNo);

			db.ExecuteNonQuery(dbCommand);


			//修改交易记录
			strSQL = "UPDATE DEAL_HISTORY SET MEMBER_NO = @NEW_MEMBER_NO WHERE  MEMBER_NO = @OLD_MEMBER_NO";

			//SQL命令
			dbCommand = db.GetSqlStringCommand(strSQL);
			dbCommand.Parameters.Clear();
			db.AddInParameter(dbCommand, "NEW_MEMBER_NO", System.Data.DbType.String, strNewCardNo);
			db.AddInParameter(dbCommand, "OLD_MEMBER_NO", System.Data.DbType.String, strOldCardNo);

			db.ExecuteNonQuery(dbCommand);
		}

		/// <summary>
		/// Adds a top-up to a member and then logs it. The amounts arrive as strings bound with
		/// Double and Int32 types, so they must be numeric text. They are added to the current
		/// totals: BALANCE 50 with strCharge "100" becomes 150, and a negative value lowers the
		/// total.
		/// </summary>
		public static void MemberCharge(string strMemberNo, string strCharge, string strBonus, string strLeavingDealTimes, string strExecutor)
		{
			//会员卡储值

			//SQL
			Database db = DBControl.GetDataBase();
			string strSQL = "UPDATE MEMBER SET BALANCE = BALANCE + @BALANCE, LEAVING_DEAL_TIMES = LEAVING_DEAL_TIMES +@LEAVING_DEAL_TIMES, BONUS = BONUS + @BONUS WHERE  MEMBER_NO = @MEMBER_NO";

			//SQL命令
			System.Data.Common.DbCommand dbCommand = db.GetSqlStringCommand(strSQL);
			db.AddInParameter(dbCommand, "BALANCE", System.Data.DbType.Double, strCharge);
			db.AddInParameter(dbCommand, "LEAVING_DEAL_TIMES", System.Data.DbType.Int32, strLeavingDealTimes);
			db.AddInParameter(dbCommand, "BONUS", System.Data.DbType.Int32, strBonus);
			db.AddInParameter(dbCommand, "MEMBER_NO", System.Data.DbType.String, strMemberNo);

			// The history row is inserted after the balance update returns. If the number matches
			// no member, the update changes nothing, but the history row is still written.
			db.ExecuteNonQuery(dbCommand);


			//会员卡储值记录
			//SQL
			strSQL = "INSERT INTO CHARGE_HISTORY(MEMBER_NO, OPERATOR_ID, CHARGE_DATETIME, CHARGE_NUM, BONUS, LEAVING_DEAL_TIMES) VALUES(@MEMBER_NO, @OPERATOR_ID, @CHARGE_DATETIME, @CHARGE_NUM, @BONUS, @LEAVING_DEAL_TIMES)";

			//SQL命令
			dbCommand = db.GetSqlStringCommand(strSQL);
			dbCommand.Parameters.Clear();

			db.AddInParameter(dbCommand, "MEMBER_NO", System.Data.DbType.String, strMemberNo);
			db.AddInParameter(dbCommand, "OPERATOR_ID", System.Data.DbType.String, strExecutor);
			// The charge time is the current clock formatted by StringUtil, as REG_DATE is in
			// AddMember.
			db.AddInParameter(dbCommand, "CHARGE_DATETIME", System.Data.DbType.DateTime, StringUtil.GetDateTimeStr_YYYYMMDDHHMMSS(DateTime.Now));
			db.AddInParameter(dbCommand, "CHARGE_NUM", System.Data.DbType.Double, strCharge);
			db.AddInParameter(dbCommand, "BONUS", System.Data.DbType.Int32, strBonus);
			db.AddInParameter(dbCommand, "LEAVING_DEAL_TIMES", System.Data.DbType.Int32, strLeavingDealTimes);
			db.ExecuteNonQuery(dbCommand);
		}

		/// <summary>
		/// Removes a member and everything recorded under the number. It deletes charge history,
		/// then deal details, then deal history, then the member row, each as its own command.
		/// </summary>
		public static void DelMember(string strMemberNo)
		{
			//卡ID没有输入
			if(strMemberNo == null || strMemberNo == "")
			{
				return;
			}

			//删除充值记录
			string strSQL1 = "DELETE FROM CHARGE_HISTORY WHERE MEMBER_NO = @MEMBER_NO ";
			//删除消费记录
			string strSQL2 = "DELETE FROM DEAL_HISTORY WHERE MEMBER_NO = @MEMBER_NO ";
			//删除会员号为登记号的消费记录详细
			string strSQL3 = "DELETE FROM DEAL_DETAIL WHERE DEAL_HISTORY_ID IN (SELECT DEAL_HISTORY_ID FROM DEAL_HISTORY WHERE MEMBER_NO = @MEMBER_NO) ";
			//删除会员
			string strSQL4 = "DELETE FROM MEMBER WHERE MEMBER_NO = @MEMBER_NO ";


			//SQL命令
			Database db = DBControl.GetDataBase();
			System.Data.Common.DbCommand dbCommand = db.GetSqlStringCommand(strSQL1);
			dbCommand.Parameters.Clear();
			db.AddInParameter(dbCommand, "MEMBER_NO", System.Data.DbType.String, strMemberNo);
			db.ExecuteNonQuery(dbCommand);


			// Deal details go before deal history because this statement finds them through a
			// subquery on DEAL_HISTORY. Running strSQL2 first would leave these detail rows
			// unmatched and never deleted.
			dbCommand = db.GetSqlStringCommand(strSQL3);
			dbCommand.Parameters.Clear();
			db.AddInParameter(dbCommand, "MEMBER_NO", System.Data.DbType.String, strMemberNo);
			db.ExecuteNonQuery(dbCommand);


			dbCommand = db.GetSqlStringCommand(strSQL2);
			dbCommand.Parameters.Clear();
			db.AddInParameter(dbCommand, "MEMBER_NO", System.Data.DbType.String, strMemberNo);
			db.ExecuteNonQuery(dbCommand);


			// The member row is deleted last, after every history row carrying its number is gone.
			dbCommand = db.GetSqlStringCommand(strSQL4);
			dbCommand.Parameters.Clear();
			db.AddInParameter(dbCommand, "MEMBER_NO", System.Data.DbType.String, strMemberNo);
			db.ExecuteNonQuery(dbCommand);
		}

		/// <summary>
		/// Marks a card as reported lost by setting MEMBER_STATE to 'L'. The value is written
		/// inline in the SQL, not taken from ConstValues.
		/// </summary>
		public static void MemberReportLoss(string strMemberNo)
		{
			//挂失会员卡

			//会员卡ID没有输入
			if(strMemberNo == null || strMemberNo == "")
			{
				return;
			}

			//SQL
			Database db = DBControl.GetDataBase();
			string strSQL = "UPDATE MEMBER SET MEMBER_STATE = 'L' WHERE  MEMBER_NO = @MEMBER_NO";

			//SQL命令
			System.Data.Common.DbCommand dbCommand = db.GetSqlStringCommand(strSQL);
			db.AddInParameter(dbCommand, "MEMBER_NO", System.Data.DbType.String, strMemberNo);

			db.ExecuteNonQuery(dbCommand);

		}

		/// <summary>
		/// Sets MEMBER_STATE to 'Y' for the given number without checking the current state, so it
		/// applies to any member, lost or not.
		/// </summary>
		public static void MemberUnReportLoss(string strMemberNo)
		{
			//解除挂失会员卡

			//会员卡ID没有输入
			if(strMemberNo == null || strMemberNo == "")
			{
				return;
			}

			//SQL
			Database db = DBControl.GetDataBase();
			string strSQL = "UPDATE MEMBER SET MEMBER_STATE = 'Y' WHERE  MEMBER_NO = @MEMBER_NO";

			//SQL命令
			System.Data.Common.DbCommand dbCommand = db.GetSqlStringCommand(strSQL);
			db.AddInParameter(dbCommand, "MEMBER_NO", System.Data.DbType.String, strMemberNo);

			db.ExecuteNonQuery(dbCommand);

		}

		/// <summary>
		/// Returns the member's charge records, latest first. An empty result becomes a new
		/// column-less DataTable.
		/// </summary>
		public static DataTable SearchChargeHistory(string strMemberNo)
		{
			//查询会员卡充值记录

			//SQL
			Database db = DBControl.GetDataBase();
			string strSQL = "SELECT * FROM CHARGE_HISTORY WHERE MEMBER_NO = @MEMBER_NO ORDER BY CHARGE_DATETIME DESC";

			//SQL命令
			System.Data.Common.DbCommand dbCommand = db.GetSqlStringCommand(strSQL);
			db.AddInParameter(dbCommand, "MEMBER_NO", System.Data.DbType.String, strMemberNo);


			DataSet ds = new DataSet();
			ds = db.ExecuteDataSet(dbCommand);
			DataTable dt = new DataTable();
			if(ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
			{
				dt = ds.Tables[0];
			}

			return dt;	
		}

		/// <summary>
		/// Returns the member's deals, latest first, as a fixed column list plus MEMBER_NAME from
		/// MEMBER. Because of the join, deals whose number has no member row are left out. An empty
		/// result becomes a column-less table, as in SearchChargeHistory.
		/// </summary>
		public static DataTable SearchDealHistory(string strMemberNo)
		{
			//查询会员卡消费记录

			//SQL
			Database db = DBControl.GetDataBase();
			string strSQL = "SELECT A.DEAL_HISTORY_ID,A.MEMBER_NO,A.OPERATOR_ID,A.DEAL_DATETIME,A.DEAL_MONEY_CASH,A.DEAL_MONEY_BALANCE,A.DEAL_BONUS,A.DEAL_TIME,A.GET_BONUS,A.PAY_TYPE,B.MEMBER_NAME FROM DEAL_HISTORY A, MEMBER B WHERE A.MEMBER_NO = @MEMBER_NO AND A.MEMBER_NO = B.MEMBER_NO ORDER BY A.DEAL_DATETIME DESC";

			//SQL命令
			System.Data.Common.DbCommand dbCommand = db.GetSqlStringCommand(strSQL);
			db.AddInParameter(dbCommand, "MEMBER_NO", System.Data.DbType.String, strMemberNo);


			DataSet ds = new DataSet();
			ds = db.ExecuteDataSet(dbCommand);
			DataTable dt = new DataTable();
			if(ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
			{
				dt = ds.Tables[0];
			}

			return dt;	
		}
	
		/// <summary>
		/// Returns the line items of one deal, ordered by DEAL_DETAIL_ID. The id is bound as a
		/// string.
		/// </summary>
		public static DataTable SearchDealDetail(string strDealHistoryId)
		{
			//查询消费记录详细

			//SQL
			Database db = DBControl.GetDataBase();
			string strSQL = "SELECT * FROM DEAL_DETAIL WHERE DEAL_HISTORY_ID = @DEAL_HISTORY_ID ORDER BY DEAL_DETAIL_ID";

			//SQL命令
			System.Data.Common.DbCommand dbCommand = db.GetSqlStringCommand(strSQL);
			db.AddInParameter(dbCommand, "DEAL_HISTORY_ID", System.Data.DbType.String, strDealHistoryId);


			DataSet ds = new DataSet();
			ds = db.ExecuteDataSet(dbCommand);
			DataTable dt = new DataTable();
			if(ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
			{
				dt = ds.Tables[0];
			}

			return dt;	
		}

		/// <summary>
		/// Deletes one deal: its DEAL_DETAIL rows first, then the DEAL_HISTORY row, so no details
		/// are left pointing at a removed history id. The member's balance and bonus are not
		/// touched.
		/// </summary>
		public static void DelDealHistory(string strHistoryId)
		{
			//删除交易记录

			if(strHistoryId == null || strHistoryId == "")
			{
				return;
			}

			//删除交易记录详细
			string strSQLDetail = "DELETE FROM DEAL_DETAIL WHERE DEAL_HISTORY_ID = @DEAL_HISTORY_ID ";
			//删除消费记录
			string strSQL = "DELETE FROM DEAL_HISTORY WHERE DEAL_HISTORY_ID = @DEAL_HISTORY_ID ";

			//SQL命令
			Database db = DBControl.GetDataBase();
			System.Data.Common.DbCommand dbCommand = db.GetSqlStringCommand(strSQLDetail);
			db.AddInParameter(dbCommand, "DEAL_HISTORY_ID", System.Data.DbType.String, strHistoryId);
			db.ExecuteNonQuery(dbCommand);

			dbCommand = db.GetSqlStringCommand(strSQL);
			dbCommand.Parameters.Clear();
			db.AddInParameter(dbCommand, "DEAL_HISTORY_ID", System.Data.DbType.String, strHistoryId);
			db.ExecuteNonQuery(dbCommand);
		}

		//======================================
		//==	POS操作员相关方法		  	==
		//======================================
		public static void AddOperator(string strOperatorId, string strPassword, string strOperatorType)
		{
			//登记操作员

			//SQL
			Database db = DBControl.GetDataBase();
			// Registers an operator with id, password text, type and the current time as
			// registration time. The type string later decides admin rights in LoginSystem.
			string strSQL = "INSERT INTO SYS_ADMIN(ADMIN_ID,ADMIN_PASSWORD,ADMIN_TYPE,REG_DATETIME)  VALUES(@ADMIN_ID,@ADMIN_PASSWORD,@ADMIN_TYPE,@REG_DATETIME) ";

			//SQL命令
			System.Data.Common.DbCommand dbCommand = db.GetSqlStringCommand(strSQL);
			db.AddInParameter(dbCommand, "ADMIN_ID", System.Data.DbType.String, strOperatorId);
			db.AddInParameter(dbCommand, "ADMIN_PASSWORD", System.Data.DbType.String, strPassword);
			db.AddInParameter(dbCommand, "ADMIN_TYPE", System.Data.DbType.String, strOperatorType);
			db.AddInParameter(dbCommand, "REG_DATETIME", System.Data.DbType.DateTime, StringUtil.GetDateTimeStr_YYYYMMDDHHMMSS(DateTime.Now));

			db.ExecuteNonQuery(dbCommand);
		}

		/// <summary>
		/// Lists all operators in registration order, returning the query's own table even when it
		/// has no rows.
		/// </summary>
		public static DataTable GetOperatorList()
		{
			//取得所有操作员信息

			DataSet ds = new DataSet();
			DataTable dt = new DataTable();

			Database db = DBControl.GetDataBase();
			string sqlCommand = "SELECT * FROM SYS_ADMIN ORDER BY REG_DATETIME";
			System.Data.Common.DbCommand dbCommand = db.GetSqlStringCommand(sqlCommand);
			ds = db.ExecuteDataSet(dbCommand);
			if(ds.Tables[0] != null)
			{
				dt = ds.Tables[0];
			}

			return dt;

		}

		public static void DelOperator(string strOperatorId)
		{
			//删除操作员

			//ID没有输入
			if(strOperatorId == null || strOperatorId == "")
			{
				return;
			}

			//删除操作员
			string strSQL = "DELETE FROM SYS_ADMIN WHERE ADMIN_ID = @ADMIN_ID ";

			//SQL命令
			Database db = DBControl.GetDataBase();
			System.Data.Common.DbCommand dbCommand = db.GetSqlStringCommand(strSQL);
			db.AddInParameter(dbCommand, "ADMIN_ID", System.Data.DbType.String, strOperatorId);

			db.ExecuteNonQuery(dbCommand);
		}

		/// <summary>
		/// Replaces both the password and the type of an operator. The id is only the key, so it
		/// can't be renamed here, and an unknown id updates nothing.
		/// </summary>
		public static void UpdateOperatorInfo(string strOperatorId, string strPassword, string strOperatorType)
		{
			//修改操作员信息

			//SQL
			Database db = DBControl.GetDataBase();
			string strSQL = "UPDATE SYS_ADMIN SET ADMIN_PASSWORD = @ADMIN_PASSWORD, ADMIN_TYPE = @ADMIN_TYPE WHERE  ADMIN_ID = @ADMIN_ID";

			//SQL命令
			System.Data.Common.DbCommand dbCommand = db.GetSqlStringCommand(strSQL);
			db.AddInParameter(dbCommand, "ADMIN_PASSWORD", System.Data.DbType.String, strPassword);
			db.AddInParameter(dbCommand, "ADMIN_TYPE", System.Data.DbType.String, strOperatorType);
			db.AddInParameter(dbCommand, "ADMIN_ID", System.Data.DbType.String, strOperatorId);

			db.ExecuteNonQuery(dbCommand);
		}	

		/// <summary>
		/// Inserts a grade with a name and a discount. MEMBER_GRADE_ID is not in the insert list,
		/// so the new id comes from the database.
		/// </summary>
		public static void AddMemberGrade(string strMemberGradeName, double dPercent)
		{
			//登记会员等级

			//SQL
			Database db = DBControl.GetDataBase();
			string strSQL = "INSERT INTO MEMBER_GRADE(GRADE_NAME,DISCOUNT_PERCENT)  VALUES(@GRADE_NAME,@DISCOUNT_PERCENT) ";

			//SQL命令
			System.Data.Common.DbCommand dbCommand = db.GetSqlStringCommand(strSQL);
			db.AddInParameter(dbCommand, "GRADE_NAME", System.Data.DbType.String, strMemberGradeName);
			db.AddInParameter(dbCommand, "DISCOUNT_PERCENT", System.Data.DbType.Double, dPercent);

			db.ExecuteNonQuery(dbCommand);
		}

		/// <summary>
		/// Deletes a grade, then moves every member still on that grade to grade 1. The id is bound
		/// as Int16, so it must be numeric text within Int16 range.
		/// </summary>
		public static void DelMemberGrade(string strMemberGradeID)
		{
			//删除会员等级

			//ID没有输入
			if(strMemberGradeID == null || strMemberGradeID == "")
			{
				return;
			}

			//删除会员等级
			string strSQL = "DELETE FROM MEMBER_GRADE WHERE MEMBER_GRADE_ID = @MEMBER_GRADE_ID ";

			//SQL命令
			Database db = DBControl.GetDataBase();
			System.Data.Common.DbCommand dbCommand = db.GetSqlStringCommand(strSQL);
			db.AddInParameter(dbCommand, "MEMBER_GRADE_ID", System.Data.DbType.Int16, strMemberGradeID);

			// The reassignment still finds its members after the grade row is gone, because it
			// matches on the old id stored in MEMBER rows.
			db.ExecuteNonQuery(dbCommand);


			//修改会员此等级会员等级为普通会员
			strSQL = "UPDATE MEMBER SET MEMBER_GRADE_ID = 1 WHERE MEMBER_GRADE_ID = @MEMBER_GRADE_ID";

			//SQL命令
			dbCommand = db.GetSqlStringCommand(strSQL);
			dbCommand.Parameters.Clear();
			db.AddInParameter(dbCommand, "MEMBER_GRADE_ID", System.Data.DbType.Int16, strMemberGradeID);

			db.ExecuteNonQuery(dbCommand);
		}

		/// <summary>
		/// Renames a grade and sets its discount by id. Members keep their grade id, so the member
		/// queries pick up the new discount through their join.
		/// </summary>
		public static void UpdateMemberGradeInfo(string strGradeId, string strGradeName, double dPercent)
		{
			//修改会员等级信息

			//SQL
			Database db = DBControl.GetDataBase();
			string strSQL = "UPDATE MEMBER_GRADE SET GRADE_NAME = @GRADE_NAME, DISCOUNT_PERCENT = @DISCOUNT_PERCENT WHERE  MEMBER_GRADE_ID = @MEMBER_GRADE_ID";

			//SQL命令
			System.Data.Common.DbCommand dbCommand = db.GetSqlStringCommand(strSQL);
			db.AddInParameter(dbCommand, "GRADE_NAME", System.Data.DbType.String, strGradeName);
			db.AddInParameter(dbCommand, "DISCOUNT_PERCENT", System.Data.DbType.Double, dPercent);
			db.AddInParameter(dbCommand, "MEMBER_GRADE_ID", System.Data.DbType.String, strGradeId);

			db.ExecuteNonQuery(dbCommand);
		}

		/// <summary>
		/// This two-string overload of AddMemberGrade inserts a shopping guide with id and name,
		/// not a grade. Overload resolution picks it over the (string, double) version by argument
		/// types.
		/// </summary>
		public static void AddMemberGrade(string strGuideId, string strGuideName)
		{
			//登记导购员

			//SQL
			Database db = DBControl.GetDataBase();
			string strSQL = "INSERT INTO SHOPPING_GUIDE(GUIDE_ID,GUIDE_NAME)  VALUES(@GUIDE_ID,@GUIDE_NAME) ";

			//SQL命令
			System.Data.Common.DbCommand dbCommand = db.GetSqlStringCommand(strSQL);
			db.AddInParameter(dbCommand, "GUIDE_ID", System.Data.DbType.String, strGuideId);
			db.AddInParameter(dbCommand, "GUIDE_NAME", System.Data.DbType.String, strGuideName);

			db.ExecuteNonQuery(dbCommand);
		}


		/// <summary>
		/// Lists all shopping guides by GUIDE_ID, returning the query's table as is.
		/// </summary>
		public static DataTable GetShoppingGudieList()
		{
			//取得所有导购员信息

			DataSet ds = new DataSet();
			DataTable dt = new DataTable();

			Database db = DBControl.GetDataBase();
			string sqlCommand = "SELECT * FROM SHOPPING_GUIDE ORDER BY GUIDE_ID";
			System.Data.Common.DbCommand dbCommand = db.GetSqlStringCommand(sqlCommand);
			ds = db.ExecuteDataSet(dbCommand);
			if(ds.Tables[0] != null)
			{
				dt = ds.Tables[0];
			}

			return dt;

		}

		/// <summary>
		/// Deletes one guide by id. DEAL_DETAIL rows that name this guide are left as they are.
		/// </summary>
		public static void DelShoppingGudie(string strGuideId)
		{
			//删除导购员

			//ID没有输入
			if(strGuideId == null || strGuideId == "")
			{
				return;
			}

			//删除导购员
			string strSQL = "DELETE FROM SHOPPING_GUIDE WHERE GUIDE_ID = @GUIDE_ID ";

			//SQL命令
			Database db = DBControl.GetDataBase();
			System.Data.Common.DbCommand dbCommand = db.GetSqlStringCommand(strSQL);
			db.AddInParameter(dbCommand, "GUIDE_ID", System.Data.DbType.String, strGuideId);

			db.ExecuteNonQuery(dbCommand);
		}
		/// <summary>
		/// Takes the name first, then the id. It renames a guide and then copies the new name into
		/// every DEAL_DETAIL row with that guide id, since detail rows keep their own
		/// SHOPPING_GUIDE_NAME.
		/// </summary>
		public static void UpdateShoppingGuideName(string strGuideName, string strGuideId)
		{
			//修改导购员姓名

			//SQL
			Database db = DBControl.GetDataBase();
			string strSQL = "UPDATE SHOPPING_GUIDE SET GUIDE_NAME = @GUIDE_NAME WHERE  GUIDE_ID = @GUIDE_ID";

			//SQL命令
			System.Data.Common.DbCommand dbCommand = db.GetSqlStringCommand(strSQL);
			db.AddInParameter(dbCommand, "GUIDE_NAME", System.Data.DbType.String, strGuideName);
			db.AddInParameter(dbCommand, "GUIDE_ID", System.Data.DbType.String, strGuideId);

			db.ExecuteNonQuery(dbCommand);

			//修改交易记录详细
			strSQL = "UPDATE DEAL_DETAIL SET SHOPPING_GUIDE_NAME = @SHOPPING_GUIDE_NAME WHERE  SHOPPING_GUIDE_ID = @SHOPPING_GUIDE_ID";

			//SQL命令
			dbCommand = db.GetSqlStringCommand(strSQL);
			dbCommand.Parameters.Clear();
			db.AddInParameter(dbCommand, "SHOPPING_GUIDE_NAME", System.Data.DbType.String, strGuideName);
			db.AddInParameter(dbCommand, "SHOPPING_GUIDE_ID", System.Data.DbType.String, strGuideId);

			db.ExecuteNonQuery(dbCommand);
		}
		//======================================
		//==			登录相关方法		  	==
		//======================================
		public static Operator LoginSystem(string strOperatorId, string strPassword ,ref string strResult)
		{
			//取得操作员信息
			Database db = DBControl.GetDataBase();
			// The operator is looked up by id only; the password is compared afterwards in code.
			string strSQL = "SELECT * FROM SYS_ADMIN WHERE ADMIN_ID = @ADMIN_ID";
			System.Data.Common.DbCommand dbCommand = db.GetSqlStringCommand(strSQL);
			db.AddInParameter(dbCommand, "ADMIN_ID", System.Data.DbType.String, strOperatorId);
			DataSet ds = new DataSet();
			ds = db.ExecuteDataSet(dbCommand);

			// Zero rows and more than one row both set the unknown-user message in strResult and
			// return null.
			if(ds == null || ds.Tables.Count <1 || ds.Tables[0].Rows.Count != 1 )
			{
				strResult = "用户名不存在！";
				return null;
			}

			string DBPwd = ds.Tables[0].Rows[0]["ADMIN_PASSWORD"].ToString();
			// Exact string equality: case and trailing spaces must match the stored text.
			if(strPassword != DBPwd)
			{
				strResult = "密码错误！";
				return null;
			}

			//登录成功，创建操作员对象
			strResult = "OK";

			// On success strResult holds "OK", and the Operator takes its id from the stored row.
			Operator objOperator = new Operator();
			objOperator.OperatorID = ds.Tables[0].Rows[0]["ADMIN_ID"].ToString();
			// Admin rights depend only on ADMIN_TYPE equalling this one fixed string. Any other
			// type, including an empty one, yields a non-admin operator.
			if(ds.Tables[0].Rows[0]["ADMIN_TYPE"].ToString() == "系统管理员")
			{
				objOperator.IsAdmin = true;
			}
			else
			{
				objOperator.IsAdmin = false;
			}

			return objOperator;

		}

		/// <summary>
		/// Counts members with COUNT(MEMBER_NO), which skips rows whose number is null. The single
		/// value from ExecuteScalar is converted to int.
		/// </summary>
		public static int GetMemberNum()
		{
			//取得已登记会员数量

			Database db = DBControl.GetDataBase();
			string strSQL = "SELECT COUNT(MEMBER_NO) AS MEMBER_NUM FROM MEMBER";
			System.Data.Common.DbCommand dbCommand = db.GetSqlStringCommand(strSQL);
			int iResult = Convert.ToInt32(db.ExecuteScalar(dbCommand));

			return iResult;
		}
	}
}
