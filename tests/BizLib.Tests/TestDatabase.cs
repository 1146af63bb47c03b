using System;
using System.IO;
using BizLib.Common.DB;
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
            File.Delete(Path.Combine(strDir, "BizLibTest.db"));
            DBHelper.ExecuteNonQuery(File.ReadAllText(Path.Combine(strDir, "BizLib.sql")));
        }
    }
}
