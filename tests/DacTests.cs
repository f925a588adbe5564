/*
 * Exercises the DAC data-access helpers against a live SQL Server table, DacProbe. DacTable drops
 * and recreates that table once for the class as an xUnit class fixture, and the DacTests
 * constructor empties it before every test, so each test starts with no rows. The tests cover
 * provider choice from the DataBaseType setting and text commands run by connection string, by
 * connection and inside a transaction. They also cover parameter binding, batches with local
 * variables, saving DataSet changes with hand-written and built commands, and stored procedures
 * called with plain values. Db seeds and counts rows outside DAC.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using SYVIZA.DB;
using Xunit;

namespace Security.Tests
{
    /// <summary>Makes the table the DAC tests write to, once per run.</summary>
    public class DacTable
    {
        /// <summary>
        /// xUnit builds this fixture once, before the first test in DacTests. Dropping first gives
        /// every run a fresh schema. The SqlException raised when the table does not exist yet is
        /// swallowed so the CREATE still runs.
        /// </summary>
        public DacTable()
        {
            try { Db.Execute("DROP TABLE DacProbe"); } catch (SqlException) { }
            Db.Execute("CREATE TABLE DacProbe (Id int NOT NULL, Name nvarchar(50) NULL, Made datetime NULL, PRIMARY KEY (Id))");
        }
    }

    public class DacTests : IClassFixture<DacTable>
    {
        private static readonly string Cs = Db.ConnectionString;

        public DacTests()
        {
            // xUnit creates a new DacTests instance for every test, so this runs before each one
            // and inserted Ids never collide with rows left by another test.
            Db.Reset("DacProbe");
        }

        /// <summary>
        /// The parameter is made through DAC so its type matches the provider DAC is set to use.
        /// Under the default setting that is SqlParameter, as the first test checks.
        /// </summary>
        private static IDataParameter Param(string name, object value)
        {
            IDataParameter p = DAC.CreateParameter();
            p.ParameterName = name;
            p.Value = value;
            return p;
        }

        private static int Count()
        {
            return Convert.ToInt32(Db.Scalar("SELECT COUNT(*) FROM DacProbe"));
        }

        [Fact]
        public void ProviderIsSqlServerWhenDataBaseTypeIsUnset()
        {
            // With no DataBaseType key in the test configuration, both factory calls are expected
            // to return SqlClient types.
            Assert.IsType<SqlConnection>(DAC.CreateConnection(Cs));
            Assert.IsType<SqlParameter>(DAC.CreateParameter());
        }

        [Fact]
        public void ProviderFollowsTheDataBaseTypeSetting()
        {
            // The setting is read from the application configuration. A second AppDomain is
            // therefore started with a temporary configuration file that sets DataBaseType to
            // ODBC, and the current domain's configuration is left as it is.
            string config = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllText(config, "<configuration><appSettings><add key=\"DataBaseType\" value=\"ODBC\" /></appSettings></configuration>");
            AppDomainSetup setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config };
            AppDomain domain = AppDomain.CreateDomain("odbc", null, setup);
            try
            {
                // ReportConnectionType runs inside the new domain and leaves the connection's type
                // name there as a string, which GetData can bring back across the domain boundary.
                domain.DoCallBack(ReportConnectionType);
                Assert.Equal(typeof(System.Data.Odbc.OdbcConnection).FullName, domain.GetData("connection"));
            }
            finally
            {
                // Unloading in finally releases the domain even when the assertion fails.
                AppDomain.Unload(domain);
            }
        }

        /// <summary>
        /// This method is static, so the delegate passed to DoCallBack has no instance target to
        /// carry into the other domain.
        /// </summary>
        private static void ReportConnectionType()
        {
            AppDomain.CurrentDomain.SetData("connection", DAC.CreateConnection("").GetType().FullName);
        }

        [Fact]
        public void TextCommandsWriteAndReadRowsByConnectionStringConnectionAndTransaction()
        {
            // The first row goes in through a connection string with named parameters, the second
            // through a connection object with literal values.
            DAC.ExecuteNonQuery(Cs, CommandType.Text, "INSERT INTO DacProbe (Id, Name) VALUES (@Id, @Name)",
                new[] { Param("@Id", 1), Param("@Name", "one") });

            IDbConnection con = DAC.CreateConnection(Cs);
            DAC.ExecuteNonQuery(con, CommandType.Text, "INSERT INTO DacProbe (Id, Name) VALUES (2, 'two')");
            // The connection was passed in closed, and DAC is expected to leave it closed after
            // the command.
            Assert.Equal(ConnectionState.Closed, con.State);
            Assert.Equal("two", DAC.ExecuteScalar(con, CommandType.Text, "SELECT Name FROM DacProbe WHERE Id = 2"));

            using (IDataReader reader = DAC.ExecuteReader(Cs, CommandType.Text, "SELECT Id, Name FROM DacProbe ORDER BY Id"))
            {
                Assert.True(reader.Read());
                Assert.Equal("one", reader["Name"]);
            }

            DataSet ds = new DataSet();
            // The two-statement batch yields two result sets. The names are expected to apply in
            // order, so Ids gets the first set and Names the second, each with the two rows
            // inserted so far.
            DAC.FillDataSet(Cs, CommandType.Text, "SELECT Id FROM DacProbe; SELECT Name FROM DacProbe", ds, new[] { "Ids", "Names" });
            Assert.Equal(2, ds.Tables["Ids"].Rows.Count);
            Assert.Equal(2, ds.Tables["Names"].Rows.Count);

            // Transactions need an open connection, so it is opened here and closed only after
            // both transactions end.
            con.Open();
            IDbTransaction kept = con.BeginTransaction();
            DAC.ExecuteNonQuery(kept, CommandType.Text, "INSERT INTO DacProbe (Id, Name) VALUES (3, 'kept')");
            kept.Commit();
            IDbTransaction dropped = con.BeginTransaction();
            DAC.ExecuteNonQuery(dropped, CommandType.Text, "INSERT INTO DacProbe (Id, Name) VALUES (4, 'dropped')");
            // A read through the same transaction sees its own uncommitted insert: rows 1 to 4
            // give a count of 4. After the rollback only 1, 2 and 3 remain, read back below as
            // one, two and kept.
            Assert.Equal(4, Convert.ToInt32(DAC.ExecuteScalar(dropped, CommandType.Text, "SELECT COUNT(*) FROM DacProbe")));
            dropped.Rollback();
            con.Close();

            DataSet all = DAC.ExecuteDataset(Cs, CommandType.Text, "SELECT Id, Name FROM DacProbe ORDER BY Id");
            Assert.Equal(new object[] { "one", "two", "kept" }, Array.ConvertAll(all.Tables[0].Select(), r => r["Name"]));
        }

        [Fact]
        public void ParameterNamesMatchWhateverTheirCaseAndCarryNullAndDates()
        {
            // The value has whole seconds because the datetime column rounds fractions of a
            // second, and the read-back comparison is exact.
            DateTime made = new DateTime(2024, 2, 29, 13, 45, 10);
            // The placeholder names in the SQL differ from the parameter names only in case, and
            // they are expected to bind anyway.
            DAC.ExecuteNonQuery(Cs, CommandType.Text, "INSERT INTO DacProbe (Id, Name, Made) VALUES (@ID, @name, @MADE)",
                new[] { Param("@id", 7), Param("@Name", DBNull.Value), Param("@Made", made) });

            // The Id is passed as the string "7" against an int column, so the match relies on the
            // server converting it.
            DataSet ds = DAC.ExecuteDataset(Cs, CommandType.Text, "SELECT Name, Made FROM DacProbe WHERE Id = @Id", Param("@Id", "7"));
            Assert.Equal(DBNull.Value, ds.Tables[0].Rows[0]["Name"]);
            Assert.Equal(made, ds.Tables[0].Rows[0]["Made"]);
        }

        [Fact]
        public void NonQueryReportsTheRowsItTouched()
        {
            Db.Execute("INSERT INTO DacProbe (Id, Name) VALUES (1, 'a')");
            Db.Execute("INSERT INTO DacProbe (Id, Name) VALUES (2, 'a')");
            // Two rows have Name = 'a', so 2 is expected. Deleting an Id that was never inserted
            // touches nothing and returns 0.
            Assert.Equal(2, Db.Execute("UPDATE DacProbe SET Name = 'b' WHERE Name = 'a'"));
            Assert.Equal(0, Db.Execute("DELETE FROM DacProbe WHERE Id = 99"));
        }

        [Fact]
        public void VariableAndTableVariableBatchDeletesWhatItSelects()
        {
            for (int i = 1; i <= 4; i++)
                Db.Execute("INSERT INTO DacProbe (Id, Name) VALUES (" + i + ", '" + (i % 2 == 0 ? "even" : "odd") + "')");
            // The batch declares its own variable and table variable, copies the bound @KindValue
            // into @Kind, then collects the matching Ids and deletes them. With rows 1 to 4 and
            // "even", Ids 2 and 4 go, leaving two "odd" rows: MAX(Name) is "odd" and the count is
            // 2.
            string sql = "DECLARE @Kind as varchar(50)" + '\r' +
                         "DECLARE @Doomed TABLE(Id int)" + '\r' +
                         "SET @Kind = @KindValue" + '\r' +
                         "INSERT @Doomed SELECT Id FROM DacProbe WHERE Name=@Kind" + '\r' +
                         "DELETE FROM DacProbe WHERE Id IN (SELECT Id FROM @Doomed)" + '\r';
            DAC.ExecuteNonQuery(Cs, CommandType.Text, sql, new[] { Param("@KindValue", "even") });
            Assert.Equal("odd", DAC.ExecuteScalar(Cs, CommandType.Text, "SELECT MAX(Name) FROM DacProbe"));
            Assert.Equal(2, Count());
        }

        [Fact]
        public void UpdateDatasetSendsEachRowThroughItsCommand()
        {
            Db.Execute("INSERT INTO DacProbe (Id, Name) VALUES (1, 'old')");
            Db.Execute("INSERT INTO DacProbe (Id, Name) VALUES (2, 'gone')");
            DataSet ds = DAC.ExecuteDataset(Cs, CommandType.Text, "SELECT Id, Name FROM DacProbe ORDER BY Id");
            // The table is renamed so that UpdateDataset finds it by the name "DacProbe" passed to
            // it below.
            ds.Tables[0].TableName = "DacProbe";
            ds.Tables[0].Rows[0]["Name"] = "new";
            // This leaves three pending changes: row 1 modified, row 2 deleted and row 3 added.
            // Each is expected to go through the command for its row state.
            ds.Tables[0].Rows[1].Delete();
            ds.Tables[0].Rows.Add(3, "added");

            IDbConnection con = DAC.CreateConnection(Cs);
            con.Open();
            // All three commands share one transaction on this open connection, so their changes
            // reach other readers only at Commit.
            IDbTransaction tran = con.BeginTransaction();
            IDbCommand insert = Command(tran, "INSERT INTO DacProbe (Id, Name) VALUES (@Id, @Name)", "Id", "Name");
            IDbCommand update = Command(tran, "UPDATE DacProbe SET Name = @Name WHERE Id = @Id", "Id", "Name");
            IDbCommand delete = Command(tran, "DELETE FROM DacProbe WHERE Id = @Id", "Id");
            // The arguments run insert, delete, update. Swapping two of them would send rows
            // through the wrong statement.
            DAC.UpdateDataset(insert, delete, update, ds, "DacProbe");
            tran.Commit();
            con.Close();

            DataSet back = DAC.ExecuteDataset(Cs, CommandType.Text, "SELECT Name FROM DacProbe ORDER BY Id");
            Assert.Equal(new object[] { "new", "added" }, Array.ConvertAll(back.Tables[0].Select(), r => r["Name"]));
        }

        /// <summary>
        /// Builds a command bound to the transaction and its connection, with one parameter per
        /// listed column. Each value starts null; SourceColumn names the row column whose value is
        /// copied in when that row is saved.
        /// </summary>
        private static IDbCommand Command(IDbTransaction tran, string sql, params string[] columns)
        {
            IDbCommand cmd = DAC.CreateCommand();
            cmd.Connection = tran.Connection;
            cmd.Transaction = tran;
            cmd.CommandText = sql;
            foreach (string column in columns)
            {
                IDataParameter p = Param("@" + column, null);
                p.SourceColumn = column;
                cmd.Parameters.Add(p);
            }
            return cmd;
        }

        [Fact]
        public void StatementOnMissingTableThrowsSqlException()
        {
            // The provider's exception is expected to reach the caller unwrapped.
            Assert.Throws<SqlException>(() => DAC.ExecuteNonQuery(Cs, CommandType.Text, "DELETE FROM NoSuchTable"));
        }

        [Fact]
        public void BuiltCommandsSaveAddedChangedAndDeletedRows()
        {
            Db.Execute("INSERT INTO DacProbe (Id, Name) VALUES (1, 'old')");
            Db.Execute("INSERT INTO DacProbe (Id, Name) VALUES (2, 'gone')");
            DataSet ds = new DataSet();
            // Made is selected as well, so the dataset has the same three columns the built
            // commands use. That is why the added row supplies three values.
            DAC.FillDataSet(Cs, CommandType.Text, "SELECT Id, Name, Made FROM DacProbe ORDER BY Id", ds, new[] { "DacProbe" });
            ds.Tables[0].Rows[0]["Name"] = "new";
            ds.Tables[0].Rows[1].Delete();
            ds.Tables[0].Rows.Add(3, "added", DBNull.Value);

            Save(ds);

            DataSet back = DAC.ExecuteDataset(Cs, CommandType.Text, "SELECT Name FROM DacProbe ORDER BY Id");
            Assert.Equal(new object[] { "new", "added" }, Array.ConvertAll(back.Tables[0].Select(), r => r["Name"]));
        }

        [Fact]
        public void BuiltUpdateOfARowChangedBehindTheDataSetIsAConcurrencyError()
        {
            Db.Execute("INSERT INTO DacProbe (Id, Name) VALUES (1, 'read')");
            DataSet ds = new DataSet();
            DAC.FillDataSet(Cs, CommandType.Text, "SELECT Id, Name, Made FROM DacProbe", ds, new[] { "DacProbe" });
            // The row is changed in the database after the dataset read it, so the dataset's
            // original Name no longer matches the stored one.
            Db.Execute("UPDATE DacProbe SET Name = 'changed' WHERE Id = 1");
            ds.Tables[0].Rows[0]["Name"] = "mine";

            // The save is expected to fail with DBConcurrencyException, and the value written
            // behind the dataset's back must survive.
            Assert.Throws<DBConcurrencyException>(() => Save(ds));
            Assert.Equal("changed", Db.Scalar("SELECT Name FROM DacProbe WHERE Id = 1"));
        }

        /// <summary>
        /// The adapter's SELECT never returns rows, since 1=2 is false. It only gives
        /// DAC.CreateCommand the table and columns from which to build the delete, update and
        /// insert statements.
        /// </summary>
        private static void Save(DataSet ds)
        {
            IDbConnection con = DAC.CreateConnection(Cs);
            IDataAdapter adapter = DAC.CreateAdapter("SELECT Id, Name, Made FROM DacProbe where 1=2", con);
            IDbCommand delete = DAC.CreateCommand(adapter, BuilderCommandType.Delete);
            IDbCommand update = DAC.CreateCommand(adapter, BuilderCommandType.Update);
            IDbCommand insert = DAC.CreateCommand(adapter, BuilderCommandType.Add);
            DAC.UpdateDataset(insert, delete, update, ds, "DacProbe");
        }

        [Fact]
        public void StoredProcedureRunsWithPlainValues()
        {
            // The plain-value overloads are expected to pass the values to the procedure's
            // parameters in order: 5 to @Id and "five" to @Name.
            Db.Execute("CREATE PROCEDURE DacProbeAdd @Id int, @Name nvarchar(50) AS INSERT INTO DacProbe (Id, Name) VALUES (@Id, @Name)");
            Db.Execute("CREATE PROCEDURE DacProbeName @Id int AS SELECT Name FROM DacProbe WHERE Id = @Id");

            Assert.Equal(1, DAC.ExecuteNonQuery(Cs, "DacProbeAdd", 5, "five"));
            Assert.Equal("five", DAC.ExecuteScalar(Cs, "DacProbeName", 5));
            DataSet ds = new DataSet();
            DAC.FillDataSet(Cs, "DacProbeName", ds, new[] { "Names" }, 5);
            Assert.Equal("five", ds.Tables["Names"].Rows[0]["Name"]);
        }

        [Fact]
        public void MissingStoredProcedureIsRefusedBeforeItRuns()
        {
            // A missing procedure is expected to raise InvalidOperationException. A statement that
            // fails on the server raises SqlException instead, as the missing-table test shows.
            Assert.Throws<InvalidOperationException>(() => DAC.ExecuteScalar(Cs, "NoSuchProcedure", 1));
        }
    }
}
