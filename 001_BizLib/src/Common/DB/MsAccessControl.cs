/*
 * Wraps one OleDb connection and one reusable text command: callers set CommandText and
 * Parameters, then run Fill, ExecuteReader, ExecuteScalar or ExecuteNonQuery against that same
 * command. Either constructor opens the connection at once, and the constructor that takes a
 * string also stores it for later parameterless constructions. BeginTransaction attaches a
 * transaction to the shared command, so every execution until Commit or Rollback runs inside it.
 * Dispose only closes the connection.
 */
using System;
using System.Data;
using System.Data.OleDb;
namespace BizLib
{
	namespace Common
	{
		namespace DB
		{
			/// <summary>
			/// MsAccessのDB接続クラスです。
			/// </summary>
			public class MsAccessControl : IDisposable
			{
				#region メンバ変数
				private OleDbConnection conn;
				private OleDbCommand cmd;
				private OleDbTransaction trans;
				/// <summary>
				/// True only between BeginTransaction and the following Commit or Rollback, since
				/// both of those set the field back to null.
				/// </summary>
				public bool IsTransaction
				{
					get{
						return ( trans != null );
					}
				}
				/// <summary>
				/// Shared by all instances: the last string given to the constructor that takes one,
				/// and the parameterless constructor connects with it.
				/// </summary>
				private static string strDBConnStr = string.Empty;
				#endregion
				#region 初期化手続き
				public MsAccessControl()
				{
					this.Init();
				}
				public MsAccessControl(string strDBConnStr)
				{
					// The static field is written before Init runs, so later parameterless
					// instances use this string even if opening the connection here throws.
					MsAccessControl.strDBConnStr = strDBConnStr;
					this.Init(strDBConnStr);
				}
				private void Init()
				{
					this.conn = new OleDbConnection( strDBConnStr );
					this.cmd = new OleDbCommand();
					this.cmd.Connection = this.conn;
					this.cmd.CommandType = CommandType.Text;
					this.Open();
				}
				private void Init(string strConnStr)
				{
					this.conn = new OleDbConnection( strConnStr );
					this.cmd = new OleDbCommand();
					this.cmd.Connection = this.conn;
					this.cmd.CommandType = CommandType.Text;
					Open();
				}

				private void Open()
				{
					// DBサーバ接続
					if ( this.conn.State == ConnectionState.Closed )
					{
						// Open runs only from the Closed state, so calling it on an already open
						// connection does nothing.
						this.conn.Open();
					}
				}
				/// <summary>
				/// 接続解除
				/// </summary>
				public void Close()
				{
					this.conn.Close();
				}
				#endregion
				#region トランザクション用メソッド群
				/// <summary>
				/// データベースに対してトランザクションを開始します。
				/// </summary>
				public void BeginTransaction()
				{
					// A second BeginTransaction while one is active is ignored, so a single Commit
					// or Rollback ends all of that work.
					if ( ! IsTransaction )
					{
						this.trans = this.cmd.Connection.BeginTransaction();
						this.cmd.Transaction = this.trans;
					}
				}
				/// <summary>
				/// データベースに対してトランザクションをコミットします。
				/// </summary>
				public void Commit()
				{
					if ( IsTransaction )
					{
						this.trans.Commit();
						// Clearing both the field and the command's reference allows a new
						// BeginTransaction and stops later commands from pointing at the finished
						// transaction.
						this.trans = null;
						this.cmd.Transaction = null;
					}
				}
				/// <summary>
				/// データベースに対してトランザクションをロールバックします。
				/// </summary>
				public void Rollback()
				{
					if ( IsTransaction )
					{
						this.trans.Rollback();
						this.trans = null;
						this.cmd.Transaction = null;
					}
				}

				/// <summary>
				///このSQL文字列にロックを設定します
				///<para>MS Access では未対応</para>
				/// </summary>
				public void SetLock()
				{
					string sql = this.cmd.CommandText;
					// The check ignores case but not leading spaces, so " select" is left
					// unchanged; each call appends the clause again.
					if ( sql!=null && sql.ToUpper().StartsWith("SELECT") )
					{
						this.cmd.CommandText += " FOR UPDATE";
					}
				}
				#endregion
				#region SQL実行メソッド群
				public int Fill(DataSet dataset)
				{
					OleDbDataAdapter da = new OleDbDataAdapter();
					// A new adapter is created on every call, and it runs the shared command, so
					// its current text, parameters and transaction apply.
					da.SelectCommand = this.cmd;
					return da.Fill( dataset ) ;
				}

				public int Fill(DataSet dataset, string srcTable)
				{
					OleDbDataAdapter da = new OleDbDataAdapter();
					da.SelectCommand = this.cmd;
					// srcTable names the DataTable in the DataSet that receives the rows.
					return da.Fill( dataset, srcTable ) ;
				}

				/// <summary>
				/// データベース操作結果を参照するOleDbDataReaderオブジェクトを作成します。
				/// </summary>
				/// <returns>OleDbDataReader</returns>
				public OleDbDataReader ExecuteReader()
				{
					return this.cmd.ExecuteReader();
				}

				/// <summary>
				/// クエリを実行し、結果セットの最初の行の最初の列を返します。
				/// </summary>
				/// <returns></returns>
				public object ExecuteScalar()
				{
					return this.cmd.ExecuteScalar();
				}
				/// <summary>
				/// データベースに対し、SQL文、またはストアドプロシージャを実行します。
				/// </summary>
				/// <returns>挿入、更新、または削除された行数</returns>
				public int ExecuteNonQuery()
				{
					return this.cmd.ExecuteNonQuery();
				}
				#endregion
				#region プロパティ

				public OleDbCommand Command
				{
					// Returns the shared instance, so any change made through it affects every
					// later execution.
					get {return this.cmd;}
				}

				public string CommandText
				{
					get{
						return this.cmd.CommandText;
					}
					set{
						this.cmd.CommandText = value;
					}
				}

				public OleDbParameterCollection Parameters
				{
					get{
						return this.cmd.Parameters;
					}
				}
				#endregion
				#region IDisposable メンバ
				/// <summary>
				/// 接続の解除
				/// </summary>
				public virtual void Dispose()
				{
					// Only closes the connection; an active transaction is neither committed nor
					// cleared here.
					this.Close();
				}
				#endregion
				}
		}
	}
}
