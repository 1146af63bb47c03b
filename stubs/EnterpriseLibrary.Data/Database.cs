// Stand-in for Microsoft.Practices.EnterpriseLibrary.Data, which no package registry here serves.
// It holds only the members BizLib calls, and hands every call to the ADO.NET provider that the
// application's configuration names for its default database, through DbProviderFactories.
using System;
using System.Configuration;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Data.Configuration
{
    /// <summary>
    /// The dataConfiguration section: defaultDatabase names an entry of connectionStrings.
    /// </summary>
    public class DatabaseSettings : ConfigurationSection
    {
        [ConfigurationProperty("defaultDatabase", IsRequired = true)]
        public string DefaultDatabase
        {
            get { return (string)this["defaultDatabase"]; }
        }
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public static class DatabaseFactory
    {
        /// <summary>
        /// The default database of the configuration, on the provider its providerName names.
        /// </summary>
        public static Database CreateDatabase()
        {
            DatabaseSettings objSettings = ConfigurationManager.GetSection("dataConfiguration") as DatabaseSettings;
            if (objSettings == null)
            {
                throw new ConfigurationErrorsException("The configuration has no dataConfiguration section.");
            }
            ConnectionStringSettings objConn = ConfigurationManager.ConnectionStrings[objSettings.DefaultDatabase];
            if (objConn == null)
            {
                throw new ConfigurationErrorsException("No connection string is named " + objSettings.DefaultDatabase + ".");
            }
            return new Database(objConn.ConnectionString, DbProviderFactories.GetFactory(objConn.ProviderName));
        }
    }

    public class Database
    {
        private readonly string m_strConnectionString;
        private readonly DbProviderFactory m_objFactory;

        public Database(string strConnectionString, DbProviderFactory objFactory)
        {
            m_strConnectionString = strConnectionString;
            m_objFactory = objFactory;
        }

        public DbConnection CreateConnection()
        {
            DbConnection conn = m_objFactory.CreateConnection();
            conn.ConnectionString = m_strConnectionString;
            return conn;
        }

        public DbCommand GetSqlStringCommand(string query)
        {
            DbCommand cmd = m_objFactory.CreateCommand();
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = query;
            return cmd;
        }

        public void AddInParameter(DbCommand command, string name, DbType dbType, object value)
        {
            DbParameter param = command.CreateParameter();
            param.ParameterName = name;
            param.DbType = dbType;
            param.Direction = ParameterDirection.Input;
            param.Value = value ?? DBNull.Value;
            command.Parameters.Add(param);
        }

        public DataSet ExecuteDataSet(DbCommand command)
        {
            DbDataAdapter adapter = m_objFactory.CreateDataAdapter();
            adapter.SelectCommand = command;
            DataSet ds = new DataSet();
            Run(command, cmd => adapter.Fill(ds));
            return ds;
        }

        public int ExecuteNonQuery(DbCommand command)
        {
            return Run(command, cmd => cmd.ExecuteNonQuery());
        }

        /// <summary>
        /// Runs on the transaction's own connection, which the caller opened and closes.
        /// </summary>
        public int ExecuteNonQuery(DbCommand command, DbTransaction transaction)
        {
            command.Connection = transaction.Connection;
            command.Transaction = transaction;
            return command.ExecuteNonQuery();
        }

        public object ExecuteScalar(DbCommand command)
        {
            return Run(command, cmd => cmd.ExecuteScalar());
        }

        /// <summary>
        /// The connection stays open until the reader is closed.
        /// </summary>
        public IDataReader ExecuteReader(DbCommand command)
        {
            DbConnection conn = CreateConnection();
            try
            {
                conn.Open();
                command.Connection = conn;
                return command.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                conn.Close();
                throw;
            }
        }

        // Opens a connection of its own for one call and closes it afterwards.
        private T Run<T>(DbCommand command, Func<DbCommand, T> work)
        {
            using (DbConnection conn = CreateConnection())
            {
                conn.Open();
                command.Connection = conn;
                return work(command);
            }
        }
    }
}
