using System;
using System.Data;
using SYVIZA.DB;
using SYVIZA.Permission;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Security.Tests
{
    /// <summary>
    /// The database the tests run on: the connection string comes from SECURITY_CONNECTION, which
    /// ./test.sh sets to the SQL Server stand-in.
    /// </summary>
    public static class Db
    {
        public static readonly string ConnectionString =
            Environment.GetEnvironmentVariable("SECURITY_CONNECTION")
            ?? "Data Source=127.0.0.1,14330;Initial Catalog=Security;User ID=sa;Password=x";

        /// <summary>Points the permission library at the test database and empties the given tables.</summary>
        public static void Reset(params string[] tables)
        {
            Utility.ConnectString = ConnectionString;
            foreach (string table in tables)
                DAC.ExecuteNonQuery(ConnectionString, CommandType.Text, "DELETE FROM " + table);
        }

        /// <summary>
        /// Points the permission library at a pool of two connections and returns a check that
        /// opens both at once: it times out while a call has left one of them open.
        /// </summary>
        public static Action TwoConnectionPool()
        {
            Utility.ConnectString = ConnectionString + ";Max Pool Size=2;Connect Timeout=2";
            return () =>
            {
                using (IDbConnection first = DAC.CreateConnection(Utility.ConnectString))
                using (IDbConnection second = DAC.CreateConnection(Utility.ConnectString))
                {
                    first.Open();
                    second.Open();
                }
            };
        }

        public static object Scalar(string sql)
        {
            return DAC.ExecuteScalar(ConnectionString, CommandType.Text, sql);
        }

        public static int Execute(string sql)
        {
            return DAC.ExecuteNonQuery(ConnectionString, CommandType.Text, sql);
        }
    }
}
