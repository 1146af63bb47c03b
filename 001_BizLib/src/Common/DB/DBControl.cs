/*
 * Gives every data-access call a Database built from the application's default configured
 * connection.
 */
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace BizLib.Common.DB
{
    public static class DBControl
    {
        public static Database GetDataBase()
        {
            return DatabaseFactory.CreateDatabase();
        }
    }
}
