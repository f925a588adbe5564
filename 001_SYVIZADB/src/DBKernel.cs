/*
 * Maps one set of data-access operations onto ADO.NET for SQL Server, Oracle, OLE DB and ODBC. A
 * single abstract ProviderDAC does all the work through a DbProviderFactory and a
 * parameter-deriving delegate. Each nested subclass only supplies its provider's factory instance
 * and DeriveParameters call. Every public overload builds its command with TextCommand or
 * ProcCommand, then runs it through Run, Reader or Fill, so opening and closing connections is
 * decided in those helpers alone. Connection-string overloads delegate to connection overloads,
 * and shorter overloads delegate to longer ones, passing null for the parameters.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.OracleClient;
using System.Data.SqlClient;

namespace SYVIZA.DB
{
    /// <summary>
    /// The providers that DAC loads by name ("SYVIZA.DB.DBKernel+SqlDAC" and the others). They share
    /// one implementation; each names only its own provider's classes.
    /// </summary>
    public class DBKernel
    {
        /// <summary>
        /// The lambda casts to SqlCommand, so every command that ProcCommand builds must come from
        /// a SqlClient connection. This holds for connections made by CreateConnection, but a
        /// caller's connection of another provider fails with InvalidCastException.
        /// </summary>
        public class SqlDAC : ProviderDAC
        {
            public SqlDAC() : base(SqlClientFactory.Instance, cmd => SqlCommandBuilder.DeriveParameters((SqlCommand)cmd)) { }
        }

        /// <summary>
        /// Same shape for System.Data.OracleClient: the derive lambda casts to OracleCommand, so
        /// stored-procedure calls need an OracleClient connection.
        /// </summary>
        public class OracleDAC : ProviderDAC
        {
            public OracleDAC() : base(OracleClientFactory.Instance, cmd => OracleCommandBuilder.DeriveParameters((OracleCommand)cmd)) { }
        }

        /// <summary>
        /// OLE DB version: stored-procedure calls need an OleDb connection for the OleDbCommand
        /// cast.
        /// </summary>
        public class OleDbDAC : ProviderDAC
        {
            public OleDbDAC() : base(OleDbFactory.Instance, cmd => OleDbCommandBuilder.DeriveParameters((OleDbCommand)cmd)) { }
        }

        /// <summary>
        /// ODBC version: stored-procedure calls need an Odbc connection for the OdbcCommand cast.
        /// </summary>
        public class OdbcDAC : ProviderDAC
        {
            public OdbcDAC() : base(OdbcFactory.Instance, cmd => OdbcCommandBuilder.DeriveParameters((OdbcCommand)cmd)) { }
        }

        /// <summary>
        /// Connection-string overloads open and close a connection of their own (a reader closes
        /// it when the reader is closed); connection overloads open a closed connection for the
        /// call and close it again; transaction overloads run on the transaction's connection.
        /// </summary>
        public abstract class ProviderDAC : IDB
        {
            /// <summary>
            /// Creates the connections, parameters, adapters, builders and bare commands, so
            /// everything made here belongs to one provider; commands built on a caller's
            /// connection take that connection's provider instead.
            /// </summary>
            private readonly DbProviderFactory factory;
            /// <summary>
            /// Fills a stored-procedure command's Parameters from the server; only ProcCommand
            /// calls it, and always after the connection has been opened.
            /// </summary>
            private readonly Action<IDbCommand> deriveParameters;

            /// <summary>
            /// Protected, so instances exist only through the four subclasses; neither argument is
            /// checked, and a null one fails only when first used.
            /// </summary>
            protected ProviderDAC(DbProviderFactory factory, Action<IDbCommand> deriveParameters)
            {
                this.factory = factory;
                this.deriveParameters = deriveParameters;
            }

            #region ========命令的构造与执行========
            /// <summary>
            /// Builds, but does not run, a command on Con; Trans is null for a command outside a
            /// transaction. Null entries in CmdParam are skipped, so a partly filled array from
            /// CreateParameterArray can be passed as is, and a null CmdParam adds no parameters.
            /// </summary>
            private IDbCommand TextCommand(IDbConnection Con, IDbTransaction Trans, CommandType CmdType, string CmdText, IDataParameter[] CmdParam)
            {
                IDbCommand cmd = Con.CreateCommand();
                cmd.CommandType = CmdType;
                cmd.CommandText = CmdText;
                cmd.Transaction = Trans;
                if (CmdParam != null)
                    foreach (IDataParameter p in CmdParam)
                        if (p != null) cmd.Parameters.Add(p);
                return cmd;
            }

            /// <summary>
            /// Asks the server for the procedure's parameters and assigns the values to its input
            /// parameters in order. The connection must be open.
            /// </summary>
            private IDbCommand ProcCommand(IDbConnection Con, IDbTransaction Trans, string spName, object[] paramValue)
            {
                // Starts with no parameters, so whatever deriving returns is the whole set; this
                // server round trip is why the connection must already be open.
                IDbCommand cmd = TextCommand(Con, Trans, CommandType.StoredProcedure, spName, null);
                deriveParameters(cmd);
                // i counts values used, not parameters seen, and every direction but ReturnValue,
                // output ones included, takes the next value. Example: derived @RETURN_VALUE, @a,
                // @b with paramValue {5, null}: @RETURN_VALUE is passed over, @a gets 5, @b gets
                // DBNull. With {5} alone, @b keeps whatever deriving left in it; with {5, 6, 7},
                // the 7 is never used.
                int i = 0;
                foreach (IDataParameter p in cmd.Parameters)
                {
                    if (p.Direction == ParameterDirection.ReturnValue) continue;
                    if (paramValue == null || i >= paramValue.Length) break;
                    // A null becomes DBNull.Value because ADO.NET providers treat a parameter
                    // whose Value is null as not supplied, not as SQL NULL.
                    p.Value = paramValue[i++] ?? DBNull.Value;
                }
                return cmd;
            }

            /// <summary>
            /// Opens Con only when it is Closed, and closes it in finally even if work throws. A
            /// connection the caller already opened is left open, so several calls can share it. A
            /// connection in any other state, such as Broken, is neither opened nor closed here.
            /// </summary>
            private T Run<T>(IDbConnection Con, Func<T> work)
            {
                bool opened = Con.State == ConnectionState.Closed;
                if (opened) Con.Open();
                try { return work(); }
                finally { if (opened) Con.Close(); }
            }

            /// <summary>
            /// Makes a fresh connection for one call and disposes it afterwards. work receives it
            /// closed, so the connection overload it calls opens and closes it again; the using
            /// block adds disposal on top.
            /// </summary>
            private T Run<T>(string ConnectionString, Func<IDbConnection, T> work)
            {
                using (IDbConnection con = CreateConnection(ConnectionString))
                {
                    return work(con);
                }
            }

            /// <summary>
            /// Takes a factory rather than a command because the command must be built after the
            /// connection is open: ProcCommand derives its parameters from the server.
            /// </summary>
            private IDataReader Reader(IDbConnection Con, Func<IDbCommand> make)
            {
                // The connection was already open, possibly by a transaction, so the reader leaves
                // it open when closed and the caller keeps ownership.
                if (Con.State != ConnectionState.Closed) return make().ExecuteReader();
                Con.Open();
                // CloseConnection hands the connection this method opened to the reader. If
                // building or executing throws, no reader exists to close it, so the catch closes
                // it before rethrowing.
                try { return make().ExecuteReader(CommandBehavior.CloseConnection); }
                catch { Con.Close(); throw; }
            }

            /// <summary>
            /// The adapter names result sets Table, Table1, Table2 and so on, and the mappings
            /// rename them by position. Example: tableNames {Orders, Lines} maps Table to Orders
            /// and Table1 to Lines, so the first result set fills ds.Tables["Orders"]; with null
            /// the default names stay. Filling a DataSet that already has tables adds to them.
            /// </summary>
            private void Fill(IDbCommand cmd, DataSet ds, string[] tableNames)
            {
                DbDataAdapter adapter = factory.CreateDataAdapter();
                adapter.SelectCommand = (DbCommand)cmd;
                if (tableNames != null)
                    for (int i = 0; i < tableNames.Length; i++)
                        adapter.TableMappings.Add(i == 0 ? "Table" : "Table" + i, tableNames[i]);
                adapter.Fill(ds);
            }

            /// <summary>
            /// Always fills a new DataSet with unmapped table names; the ExecuteDataset overloads
            /// use this form.
            /// </summary>
            private DataSet Fill(IDbCommand cmd)
            {
                DataSet ds = new DataSet();
                Fill(cmd, ds, null);
                return ds;
            }
            #endregion

            #region ========ExecuteScalar========
            /// <summary>
            /// Returns the first column of the first row, as IDbCommand.ExecuteScalar does: null
            /// when there are no rows, DBNull.Value when that cell is NULL.
            /// </summary>
            public object ExecuteScalar(IDbConnection Con, CommandType CmdType, string CmdText, params IDataParameter[] CmdParam)
            {
                return Run(Con, () => TextCommand(Con, null, CmdType, CmdText, CmdParam).ExecuteScalar());
            }

            public object ExecuteScalar(IDbConnection Con, CommandType CmdType, string CmdText)
            {
                // The null literal binds to the params array itself, so CmdParam is a null array
                // rather than one null parameter, and TextCommand adds nothing.
                return ExecuteScalar(Con, CmdType, CmdText, null);
            }

            /// <summary>
            /// The values are positional: ProcCommand assigns them in the order the server reports
            /// the procedure's parameters.
            /// </summary>
            public object ExecuteScalar(IDbConnection Con, string spName, params object[] paramvalue)
            {
                return Run(Con, () => ProcCommand(Con, null, spName, paramvalue).ExecuteScalar());
            }

            public object ExecuteScalar(string ConnectionString, CommandType CmdType, string CmdText, IDataParameter[] CmdParam)
            {
                // Each call creates, uses and disposes its own connection, so two calls never run
                // on the same one.
                return Run(ConnectionString, con => ExecuteScalar(con, CmdType, CmdText, CmdParam));
            }

            public object ExecuteScalar(string ConnectionString, string spName, params object[] paramValue)
            {
                return Run(ConnectionString, con => ExecuteScalar(con, spName, paramValue));
            }

            public object ExecuteScalar(string ConnectionString, CommandType CmdType, string CmdText)
            {
                return ExecuteScalar(ConnectionString, CmdType, CmdText, null);
            }

            /// <summary>
            /// No Run here: the transaction's connection is already open and must stay open until
            /// the transaction ends, so it is neither opened nor closed.
            /// </summary>
            public object ExecuteScalar(IDbTransaction Trans, CommandType CmdType, string CmdText, IDataParameter[] CmdParam)
            {
                return TextCommand(Trans.Connection, Trans, CmdType, CmdText, CmdParam).ExecuteScalar();
            }

            public object ExecuteScalar(IDbTransaction Trans, CommandType CmdType, string CmdText)
            {
                return ExecuteScalar(Trans, CmdType, CmdText, null);
            }

            public object ExecuteScalar(IDbTransaction Trans, string spName, params object[] paramValue)
            {
                return ProcCommand(Trans.Connection, Trans, spName, paramValue).ExecuteScalar();
            }
            #endregion

            #region ========ExecuteNonQuery========
            /// <summary>
            /// Returns whatever the provider's ExecuteNonQuery reports, which is -1 for statements
            /// such as SELECT that change no rows.
            /// </summary>
            public int ExecuteNonQuery(IDbConnection Con, CommandType CmdType, string CmdText, params IDataParameter[] CmdParam)
            {
                return Run(Con, () => TextCommand(Con, null, CmdType, CmdText, CmdParam).ExecuteNonQuery());
            }

            public int ExecuteNonQuery(IDbConnection Con, CommandType CmdType, string CmdText)
            {
                return ExecuteNonQuery(Con, CmdType, CmdText, null);
            }

            public int ExecuteNonQuery(IDbConnection Con, string spName, params object[] paramvalue)
            {
                return Run(Con, () => ProcCommand(Con, null, spName, paramvalue).ExecuteNonQuery());
            }

            public int ExecuteNonQuery(string ConnectionString, CommandType CmdType, string CmdText, IDataParameter[] CmdParam)
            {
                return Run(ConnectionString, con => ExecuteNonQuery(con, CmdType, CmdText, CmdParam));
            }

            public int ExecuteNonQuery(string ConnectionString, string spName, params object[] paramValue)
            {
                return Run(ConnectionString, con => ExecuteNonQuery(con, spName, paramValue));
            }

            public int ExecuteNonQuery(string ConnectionString, CommandType CmdType, string CmdText)
            {
                return ExecuteNonQuery(ConnectionString, CmdType, CmdText, null);
            }

            public int ExecuteNonQuery(IDbTransaction Trans, CommandType CmdType, string CmdText, IDataParameter[] CmdParam)
            {
                return TextCommand(Trans.Connection, Trans, CmdType, CmdText, CmdParam).ExecuteNonQuery();
            }

            public int ExecuteNonQuery(IDbTransaction Trans, CommandType CmdType, string CmdText)
            {
                return ExecuteNonQuery(Trans, CmdType, CmdText, null);
            }

            public int ExecuteNonQuery(IDbTransaction Trans, string spName, params object[] paramValue)
            {
                return ProcCommand(Trans.Connection, Trans, spName, paramValue).ExecuteNonQuery();
            }
            #endregion

            #region ========ExecuteReader========
            /// <summary>
            /// Whether closing the returned reader also closes Con depends on Con's state on entry;
            /// Reader decides it.
            /// </summary>
            public IDataReader ExecuteReader(IDbConnection Con, CommandType CmdType, string CmdText, params IDataParameter[] CmdParam)
            {
                return Reader(Con, () => TextCommand(Con, null, CmdType, CmdText, CmdParam));
            }

            public IDataReader ExecuteReader(IDbConnection Con, CommandType CmdType, string CmdText)
            {
                return ExecuteReader(Con, CmdType, CmdText, null);
            }

            public IDataReader ExecuteReader(string ConnectionString, CommandType CmdType, string CmdText, params IDataParameter[] CmdParam)
            {
                // The new connection is not wrapped in using because it must outlive this method;
                // only closing the returned reader, which got it with CloseConnection, closes it.
                return ExecuteReader(CreateConnection(ConnectionString), CmdType, CmdText, CmdParam);
            }

            public IDataReader ExecuteReader(string ConnectionString, CommandType CmdType, string CmdText)
            {
                return ExecuteReader(ConnectionString, CmdType, CmdText, null);
            }

            public IDataReader ExecuteReader(IDbConnection Con, string spName, params object[] paramValue)
            {
                return Reader(Con, () => ProcCommand(Con, null, spName, paramValue));
            }

            public IDataReader ExecuteReader(IDbTransaction Trans, CommandType CmdType, string CmdText, IDataParameter[] CmdParam)
            {
                // The transaction's connection stays in use until the returned reader is closed;
                // with most providers no other command can run on it meanwhile.
                return TextCommand(Trans.Connection, Trans, CmdType, CmdText, CmdParam).ExecuteReader();
            }

            public IDataReader ExecuteReader(IDbTransaction Trans, CommandType CmdType, string CmdText)
            {
                return ExecuteReader(Trans, CmdType, CmdText, null);
            }

            public IDataReader ExecuteReader(IDbTransaction Trans, string spName, params object[] paramValue)
            {
                return ProcCommand(Trans.Connection, Trans, spName, paramValue).ExecuteReader();
            }
            #endregion

            #region ========ExecuteDataset========
            /// <summary>
            /// Fill reads the whole result into the DataSet before Run closes the connection, so
            /// the returned DataSet needs no connection.
            /// </summary>
            public DataSet ExecuteDataset(IDbConnection Con, CommandType CmdType, string CmdText, params IDataParameter[] CmdParam)
            {
                return Run(Con, () => Fill(TextCommand(Con, null, CmdType, CmdText, CmdParam)));
            }

            public DataSet ExecuteDataset(IDbConnection Con, CommandType CmdType, string CmdText)
            {
                return ExecuteDataset(Con, CmdType, CmdText, null);
            }

            public DataSet ExecuteDataset(IDbConnection Con, string spName, params object[] paramValue)
            {
                return Run(Con, () => Fill(ProcCommand(Con, null, spName, paramValue)));
            }

            public DataSet ExecuteDataset(string ConnectionString, CommandType CmdType, string CmdText, params IDataParameter[] CmdParam)
            {
                return Run(ConnectionString, con => ExecuteDataset(con, CmdType, CmdText, CmdParam));
            }

            public DataSet ExecuteDataset(string ConnectionString, CommandType CmdType, string CmdText)
            {
                return ExecuteDataset(ConnectionString, CmdType, CmdText, null);
            }

            public DataSet ExecuteDataset(string ConnectionString, string spName, params object[] paramValue)
            {
                return Run(ConnectionString, con => ExecuteDataset(con, spName, paramValue));
            }

            public DataSet ExecuteDataset(IDbTransaction Trans, CommandType CmdType, string CmdText, params IDataParameter[] CmdParam)
            {
                return Fill(TextCommand(Trans.Connection, Trans, CmdType, CmdText, CmdParam));
            }

            public DataSet ExecuteDataset(IDbTransaction Trans, CommandType CmdType, string CmdText)
            {
                return ExecuteDataset(Trans, CmdType, CmdText, null);
            }

            public DataSet ExecuteDataset(IDbTransaction Trans, string spName, params object[] paramValue)
            {
                return Fill(ProcCommand(Trans.Connection, Trans, spName, paramValue));
            }
            #endregion

            #region ========FillDataSet========
            /// <summary>
            /// The connection and transaction FillDataSet overloads for command text all end here.
            /// When Trans is set, its connection is already open, so Run neither opens nor closes
            /// it. The lambda returns 0 only because Run needs a result type.
            /// </summary>
            public void FillDataSet(IDbConnection Con, IDbTransaction Trans, CommandType CmdType,
                string CmdText, DataSet ds, string[] tableNames, IDataParameter[] CmdParam)
            {
                Run(Con, () => { Fill(TextCommand(Con, Trans, CmdType, CmdText, CmdParam), ds, tableNames); return 0; });
            }

            public void FillDataSet(IDbConnection Con, CommandType CmdType, string CmdText, DataSet ds,
                string[] tableNames, params IDataParameter[] CmdParam)
            {
                FillDataSet(Con, null, CmdType, CmdText, ds, tableNames, CmdParam);
            }

            public void FillDataSet(IDbConnection Con, CommandType CmdType, string CmdText,
                DataSet ds, string[] tableNames)
            {
                FillDataSet(Con, null, CmdType, CmdText, ds, tableNames, null);
            }

            /// <summary>
            /// The procedure form has no transaction argument; inside a transaction, use the
            /// overload that takes Trans.
            /// </summary>
            public void FillDataSet(IDbConnection Con, string spName, DataSet ds, string[] tableNames, params object[] paramValue)
            {
                Run(Con, () => { Fill(ProcCommand(Con, null, spName, paramValue), ds, tableNames); return 0; });
            }

            public void FillDataSet(string ConnectionString, CommandType CmdType, string CmdText,
                DataSet ds, string[] tableNames, params IDataParameter[] CmdParam)
            {
                Run(ConnectionString, con => { FillDataSet(con, null, CmdType, CmdText, ds, tableNames, CmdParam); return 0; });
            }

            public void FillDataSet(string ConnectionString, CommandType CmdType, string CmdText, DataSet ds, string[] tableNames)
            {
                FillDataSet(ConnectionString, CmdType, CmdText, ds, tableNames, null);
            }

            public void FillDataSet(string ConnectionString, string spName, DataSet ds, string[] tableNames, params object[] paramValue)
            {
                Run(ConnectionString, con => { FillDataSet(con, spName, ds, tableNames, paramValue); return 0; });
            }

            public void FillDataSet(IDbTransaction Trans, CommandType CmdType, string CmdText,
                DataSet ds, string[] tableNames, params IDataParameter[] CmdParam)
            {
                FillDataSet(Trans.Connection, Trans, CmdType, CmdText, ds, tableNames, CmdParam);
            }

            public void FillDataSet(IDbTransaction Trans, CommandType CmdType, string CmdText,
                DataSet ds, string[] tableNames)
            {
                FillDataSet(Trans.Connection, Trans, CmdType, CmdText, ds, tableNames, null);
            }

            public void FillDataSet(IDbTransaction Trans, string spName, DataSet ds, string[] tableNames, params object[] paramValue)
            {
                Fill(ProcCommand(Trans.Connection, Trans, spName, paramValue), ds, tableNames);
            }
            #endregion

            #region ========UpdateDataset========
            /// <summary>
            /// Sends each changed row of the tableName table through the matching command: added
            /// rows through insertCommand, deleted through deleteCommand, modified through
            /// updateCommand. A command may be null if no row needs it; DbDataAdapter throws when a
            /// row does. The adapter opens and closes a closed connection itself, and the
            /// affected-row count it returns is dropped.
            /// </summary>
            public void UpdateDataset(IDbCommand insertCommand, IDbCommand deleteCommand, IDbCommand updateCommand, DataSet dataSet, string tableName)
            {
                DbDataAdapter adapter = factory.CreateDataAdapter();
                adapter.InsertCommand = (DbCommand)insertCommand;
                adapter.DeleteCommand = (DbCommand)deleteCommand;
                adapter.UpdateCommand = (DbCommand)updateCommand;
                adapter.Update(dataSet, tableName);
            }
            #endregion

            #region ========对象的创建========
            public IDataParameter CreateParameter()
            {
                return factory.CreateParameter();
            }

            /// <summary>
            /// The connection comes back closed; the overloads above open it when they run
            /// something on it.
            /// </summary>
            public IDbConnection CreateConnection(string connectionString)
            {
                IDbConnection con = factory.CreateConnection();
                con.ConnectionString = connectionString;
                return con;
            }

            /// <summary>
            /// Returns an array of null slots, not parameters; the caller fills each slot, for
            /// instance with CreateParameter, and TextCommand skips any left null. A negative size
            /// throws OverflowException.
            /// </summary>
            public IDataParameter[] CreateParameterArray(int arrayDimension)
            {
                return new IDataParameter[arrayDimension];
            }

            /// <summary>
            /// There is no connection here to begin a transaction on: callers begin theirs on their
            /// own connection and use this only as a placeholder.
            /// </summary>
            public IDbTransaction CreateTransaction()
            {
                return null;
            }

            /// <summary>
            /// Unlike TextCommand's commands, this one has no connection, text or transaction set;
            /// the caller must set them before running it.
            /// </summary>
            public IDbCommand CreateCommand()
            {
                return factory.CreateCommand();
            }

            /// <summary>
            /// The provider's command builder derives the command from the adapter's select.
            /// </summary>
            public IDbCommand CreateCommand(IDataAdapter dataAdapter, BuilderCommandType bcType)
            {
                // The builder reads the schema of the adapter's select when a command is
                // requested, so that select needs a connection. Update and delete commands also
                // need the select to return a key column.
                DbCommandBuilder builder = factory.CreateCommandBuilder();
                builder.DataAdapter = (DbDataAdapter)dataAdapter;
                switch (bcType)
                {
                    case BuilderCommandType.Add:
                        return builder.GetInsertCommand();
                    case BuilderCommandType.Update:
                        return builder.GetUpdateCommand();
                    // Any value other than Add and Update gives the delete command.
                    default:
                        return builder.GetDeleteCommand();
                }
            }

            /// <summary>
            /// The select command is created by con rather than the factory, so it takes con's
            /// provider and connection; no parameters or transaction are set. The result is a
            /// DbDataAdapter, which CreateCommand(dataAdapter, bcType) needs for its cast.
            /// </summary>
            public IDataAdapter CreateAdapter(string selectCommandText, IDbConnection con)
            {
                DbDataAdapter adapter = factory.CreateDataAdapter();
                adapter.SelectCommand = (DbCommand)con.CreateCommand();
                adapter.SelectCommand.CommandText = selectCommandText;
                return adapter;
            }
            #endregion
        }
    }
}
