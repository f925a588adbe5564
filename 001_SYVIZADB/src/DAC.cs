/*
 * Picks one database backend the first time DAC is used and sends every data-access call to it.
 * The static constructor maps the configured database type string to a class nested inside
 * DBKernel. It loads that class by reflection and keeps one IDB instance in DBAccessParent. Each
 * public static method passes its arguments unchanged to the member of the same name on that
 * instance and returns the result, so DAC holds no query logic and no per-call state. Most
 * operations have overloads for an open IDbConnection, a connection string, or an IDbTransaction,
 * taking either IDataParameter arrays or a stored-procedure name with plain values.
 */
using System;
using System.Data;
using SYVIZA.SystemFramework;

namespace SYVIZA.DB
{
    /// <summary>
    /// All members are static and nothing outside the static constructor assigns DBAccessParent, so
    /// the backend stays fixed for the life of the application domain.
    /// </summary>
    public class DAC
    {
        /// <summary>
        /// Static field initializers run before the static constructor body, so this field already
        /// holds the configured value when the constructor starts. It is public and writable, but
        /// writing it after DAC is initialized changes nothing, because the backend is chosen only
        /// once.
        /// </summary>
        public static string tempDbTypeStr = ApplicationConfiguration.DataBaseType;
        //支持SQLSERVER、ORACLE、OLEDB和ODBC数据库
        private static string _DBType = "";
        /// <summary>
        /// Runs once, before the first access to any static member of DAC. If it throws, the
        /// runtime raises a TypeInitializationException on this use and on every later use of DAC
        /// in the application domain.
        /// </summary>
        static DAC()
        {
            // Reads the configuration a second time in case the field initializer produced null.
            if (tempDbTypeStr == null) tempDbTypeStr = ApplicationConfiguration.DataBaseType;
            // With no configured value at all, SQL Server becomes the backend.
            if (tempDbTypeStr == null) tempDbTypeStr = "Sql Server";
            // The match is exact and case-sensitive, so "sql server" or "SqlServer" hits no case.
            // Any unmatched value falls to default.
            switch (tempDbTypeStr)
            {
                case "Sql Server":
                    // The '+' is the CLR's separator for a nested type. This names class SqlDAC
                    // declared inside DBKernel in the SYVIZA.DB namespace. The name has no
                    // assembly qualifier, so Type.GetType looks only in the calling assembly and
                    // mscorlib.
                    _DBType="SYVIZA.DB.DBKernel+SqlDAC";
                    break;
                case "Oracle":
                    _DBType = "SYVIZA.DB.DBKernel+OracleDAC";
                    break;
                case "OleDb":
                    _DBType = "SYVIZA.DB.DBKernel+OleDbDAC";
                    break;
                case "ODBC":
                    _DBType = "SYVIZA.DB.DBKernel+OdbcDAC";
                    break;
                // No backend name is set here, so _DBType stays empty, Type.GetType below cannot
                // resolve a type, and the constructor throws.
                default:
                    break;
            }
            // throwOnError true makes an unresolved name raise an exception instead of returning
            // null. ignoreCase true matches the type name regardless of letter case.
            objtype = Type.GetType(_DBType, true, true);
            // CreateInstance needs a parameterless constructor on the nested class, and the cast
            // throws if that class does not implement IDB. This one instance serves every call
            // from every thread.
            DBAccessParent = (IDB)Activator.CreateInstance(objtype);
        }

        /// <summary>
        /// The backend instance that every public method forwards to; only the static constructor
        /// assigns it.
        /// </summary>
        private static IDB DBAccessParent;
        /// <summary>
        /// Runtime type resolved from _DBType, from which DBAccessParent is created.
        /// </summary>
        private static Type objtype;

        #region ========方法 ExecuteScalar ========
        /// <summary>
        /// 执行查询并返回第一行第一列的值
        /// </summary>
        /// <param name="Con"></param>
        /// <param name="CmdType"></param>
        /// <param name="CmdText"></param>
        /// <param name="CmdParam"></param>
        /// <returns></returns>
        public static object ExecuteScalar(IDbConnection Con, CommandType CmdType, string CmdText, params IDataParameter[] CmdParam)
        {
            // Returns whatever object the backend reports. The params array lets callers list
            // parameters inline or pass none.
            return DBAccessParent.ExecuteScalar(Con, CmdType, CmdText, CmdParam);
        }

        /// <summary>
        /// An explicit three-argument call binds here rather than to the params overload above,
        /// because C# prefers a normal-form match to an expanded params match.
        /// </summary>
        public static object ExecuteScalar(IDbConnection Con, CommandType CmdType, string CmdText)
        {
            return DBAccessParent.ExecuteScalar(Con, CmdType, CmdText);
        }

        /// <summary>
        /// Stored-procedure form: values are plain objects, not IDataParameter instances, and the
        /// backend decides how they become parameters.
        /// </summary>
        public static object ExecuteScalar(IDbConnection Con, string spName, params object[] paramvalue)
        {
            return DBAccessParent.ExecuteScalar(Con, spName, paramvalue);
        }

        /// <summary>
        /// Unlike the connection overload, CmdParam here is a plain array, not params, so callers
        /// must build the array themselves. A null array is forwarded as is.
        /// </summary>
        public static object ExecuteScalar(string ConnectionString, CommandType CmdType, string CmdText, IDataParameter[] CmdParam)
        {
            return DBAccessParent.ExecuteScalar(ConnectionString, CmdType, CmdText, CmdParam);
        }

        public static object ExecuteScalar(string ConnectionString, string spName, params object[] paramValue)
        {
            return DBAccessParent.ExecuteScalar(ConnectionString, spName, paramValue);
        }

        public static object ExecuteScalar(string ConnectionString, CommandType CmdType, string CmdText)
        {
            return DBAccessParent.ExecuteScalar(ConnectionString, CmdType, CmdText);
        }

        /// <summary>
        /// Transaction overloads take no separate connection argument, so the transaction is the
        /// only handle passed for where the command runs.
        /// </summary>
        public static object ExecuteScalar(IDbTransaction Trans, CommandType CmdType, string CmdText, IDataParameter[] CmdParam)
        {
            return DBAccessParent.ExecuteScalar(Trans, CmdType, CmdText, CmdParam);
        }

        public static object ExecuteScalar(IDbTransaction Trans, CommandType CmdType, string CmdText)
        {
            return DBAccessParent.ExecuteScalar(Trans, CmdType, CmdText);
        }

        public static object ExecuteScalar(IDbTransaction Trans, string spName, params object[] paramValue)
        {
            return DBAccessParent.ExecuteScalar(Trans, spName, paramValue);
        }
        #endregion

        #region ========方法 ExecuteNonQuery ========
        /// <summary>
        /// 执行无返回的Command命令
        /// </summary>
        /// <param name="Con"></param>
        /// <param name="CmdType"></param>
        /// <param name="CmdText"></param>
        /// <param name="CmdParam"></param>
        /// <returns></returns>
        public static int ExecuteNonQuery(IDbConnection Con, CommandType CmdType, string CmdText, params IDataParameter[] CmdParam)
        {
            // The int comes straight from the backend; DAC adds no checking or translation of the
            // count.
            return DBAccessParent.ExecuteNonQuery(Con, CmdType, CmdText, CmdParam);
        }

        public static int ExecuteNonQuery(IDbConnection Con, CommandType CmdType, string CmdText)
        {
            return DBAccessParent.ExecuteNonQuery(Con, CmdType, CmdText);
        }

        /// <summary>
        /// Same stored-procedure shape as the ExecuteScalar overload: a procedure name followed by
        /// plain values.
        /// </summary>
        public static int ExecuteNonQuery(IDbConnection Con, string spName, params object[] paramvalue)
        {
            return DBAccessParent.ExecuteNonQuery(Con, spName, paramvalue);
        }

        public static int ExecuteNonQuery(string ConnectionString, CommandType CmdType, string CmdText, IDataParameter[] CmdParam)
        {
            return DBAccessParent.ExecuteNonQuery(ConnectionString, CmdType, CmdText, CmdParam);
        }
        /// <summary>
        /// Connection-string overloads pass only the string, so DAC never sees or closes the
        /// connection used.
        /// </summary>
        public static int ExecuteNonQuery(string ConnectionString, string spName, params object[] paramValue)
        {
            return DBAccessParent.ExecuteNonQuery(ConnectionString, spName, paramValue);
        }

        public static int ExecuteNonQuery(string ConnectionString, CommandType CmdType, string CmdText)
        {
            return DBAccessParent.ExecuteNonQuery(ConnectionString, CmdType, CmdText);
        }

        /// <summary>
        /// CmdParam is a plain array here too, so pass an empty array or null when there are no
        /// parameters, or use the three-argument overload below.
        /// </summary>
        public static int ExecuteNonQuery(IDbTransaction Trans, CommandType CmdType, string CmdText, IDataParameter[] CmdParam)
        {
            return DBAccessParent.ExecuteNonQuery(Trans, CmdType, CmdText, CmdParam);
        }

        public static int ExecuteNonQuery(IDbTransaction Trans, CommandType CmdType, string CmdText)
        {
            return DBAccessParent.ExecuteNonQuery(Trans, CmdType, CmdText);
        }

        public static int ExecuteNonQuery(IDbTransaction Trans, string spName, params object[] paramValue)
        {
            return DBAccessParent.ExecuteNonQuery(Trans, spName, paramValue);
        }
        #endregion

        #region ========方法 ExecuteReader ========
        /// <summary>
        /// 返回 SqlDataReader或者OracleDataReader或者OleDbDataReader或者OdbcDataReader
        /// </summary>
        /// <param name="Con"></param>
        /// <param name="CmdType"></param>
        /// <param name="CmdText"></param>
        /// <param name="CmdParam"></param>
        /// <returns></returns>
        public static IDataReader ExecuteReader(IDbConnection Con, CommandType CmdType, string CmdText, params IDataParameter[] CmdParam)
        {
            // The reader goes back to the caller, who must dispose it; DAC keeps no reference to
            // it.
            return DBAccessParent.ExecuteReader(Con, CmdType, CmdText, CmdParam);
        }

        public static IDataReader ExecuteReader(IDbConnection Con, CommandType CmdType, string CmdText)
        {
            return DBAccessParent.ExecuteReader(Con, CmdType, CmdText);
        }

        /// <summary>
        /// DAC returns no connection object here, so the reader is the only object the caller gets
        /// back from this call.
        /// </summary>
        public static IDataReader ExecuteReader(string ConnectionString, CommandType CmdType, string CmdText, params IDataParameter[] CmdParam)
        {
            return DBAccessParent.ExecuteReader(ConnectionString, CmdType, CmdText, CmdParam);
        }

        public static IDataReader ExecuteReader(string ConnectionString, CommandType CmdType, string CmdText)
        {
            return DBAccessParent.ExecuteReader(ConnectionString, CmdType, CmdText);
        }

        /// <summary>
        /// Stored-procedure reader over an open connection, with plain values as in the other
        /// spName overloads.
        /// </summary>
        public static IDataReader ExecuteReader(IDbConnection Con, string spName, params object[] paramValue)
        {
            return DBAccessParent.ExecuteReader(Con, spName, paramValue);
        }

        /// <summary>
        /// As with the other transaction overloads, CmdParam is a plain array rather than params.
        /// </summary>
        public static IDataReader ExecuteReader(IDbTransaction Trans, CommandType CmdType, string CmdText, IDataParameter[] CmdParam)
        {
            return DBAccessParent.ExecuteReader(Trans, CmdType, CmdText, CmdParam);
        }

        public static IDataReader ExecuteReader(IDbTransaction Trans, CommandType CmdType, string CmdText)
        {
            return DBAccessParent.ExecuteReader(Trans, CmdType, CmdText);
        }

        public static IDataReader ExecuteReader(IDbTransaction Trans, string spName, params object[] paramValue)
        {
            return DBAccessParent.ExecuteReader(Trans, spName, paramValue);
        }
        #endregion

        #region ========方法 ExecuteDataset========
        /// <summary>
        /// Returns a DataSet from the backend, whereas FillDataSet loads into a DataSet the caller
        /// supplies and returns nothing.
        /// </summary>
        public static DataSet ExecuteDataset(IDbConnection Con, CommandType CmdType, string CmdText, params IDataParameter[] CmdParam)
        {
            return DBAccessParent.ExecuteDataset(Con, CmdType, CmdText, CmdParam);
        }

        public static DataSet ExecuteDataset(IDbConnection Con, CommandType CmdType, string CmdText)
        {
            return DBAccessParent.ExecuteDataset(Con, CmdType, CmdText);
        }
        /// <summary>
        /// The procedure values come last because a params array must be the final parameter.
        /// </summary>
        public static DataSet ExecuteDataset(IDbConnection Con, string spName, params object[] paramValue)
        {
            return DBAccessParent.ExecuteDataset(Con, spName, paramValue);
        }

        public static DataSet ExecuteDataset(string ConnectionString, CommandType CmdType, string CmdText, params IDataParameter[] CmdParam)
        {
            return DBAccessParent.ExecuteDataset(ConnectionString, CmdType, CmdText, CmdParam);
        }

        public static DataSet ExecuteDataset(string ConnectionString, CommandType CmdType, string CmdText)
        {
            return DBAccessParent.ExecuteDataset(ConnectionString, CmdType, CmdText);
        }

        public static DataSet ExecuteDataset(string ConnectionString, string spName, params object[] paramValue)
        {
            return DBAccessParent.ExecuteDataset(ConnectionString, spName, paramValue);
        }

        /// <summary>
        /// Here CmdParam is params even in the transaction form, unlike the transaction overloads
        /// of ExecuteScalar, ExecuteNonQuery and ExecuteReader.
        /// </summary>
        public static DataSet ExecuteDataset(IDbTransaction Trans, CommandType CmdType, string CmdText, params IDataParameter[] CmdParam)
        {
            return DBAccessParent.ExecuteDataset(Trans, CmdType, CmdText, CmdParam);
        }

        public static DataSet ExecuteDataset(IDbTransaction Trans, CommandType CmdType, string CmdText)
        {
            return DBAccessParent.ExecuteDataset(Trans, CmdType, CmdText);
        }

        public static DataSet ExecuteDataset(IDbTransaction Trans, string spName, params object[] paramValue)
        {
            return DBAccessParent.ExecuteDataset(Trans, spName, paramValue);
        }
        #endregion

        #region ========方法 FillDataSet========
        /// <summary>
        /// The only overload that takes both a connection and a transaction; every other
        /// FillDataSet overload takes one of them or a connection string.
        /// </summary>
        public static void FillDataSet(IDbConnection Con, IDbTransaction Trans, CommandType CmdType,
            string CmdText, DataSet ds, string[] tableNames, IDataParameter[] CmdParam)
        {
            DBAccessParent.FillDataSet(Con, Trans, CmdType, CmdText, ds, tableNames, CmdParam);
        }

        /// <summary>
        /// tableNames is passed through unchanged; how its entries are matched to result tables is
        /// up to the backend.
        /// </summary>
        public static void FillDataSet(IDbConnection Con, CommandType CmdType, string CmdText, DataSet ds,
            string[] tableNames, params IDataParameter[] CmdParam)
        {
            DBAccessParent.FillDataSet(Con, CmdType, CmdText, ds, tableNames, CmdParam);
        }

        public static void FillDataSet(IDbConnection Con, CommandType CmdType, string CmdText,
            DataSet ds, string[] tableNames)
        {
            DBAccessParent.FillDataSet(Con, CmdType, CmdText, ds, tableNames);
        }

        /// <summary>
        /// ds and tableNames come before the procedure values so that the params array can stay
        /// last.
        /// </summary>
        public static void FillDataSet(IDbConnection Con, string spName, DataSet ds, string[] tableNames, params object[] paramValue)
        {
            DBAccessParent.FillDataSet(Con, spName, ds, tableNames, paramValue);
        }

        public static void FillDataSet(string ConnectionString, CommandType CmdType, string CmdText,
            DataSet ds, string[] tableNames, params IDataParameter[] CmdParam)
        {
            DBAccessParent.FillDataSet(ConnectionString, CmdType, CmdText, ds, tableNames, CmdParam);
        }

        public static void FillDataSet(string ConnectionString, CommandType CmdType, string CmdText, DataSet ds, string[] tableNames)
        {
            DBAccessParent.FillDataSet(ConnectionString, CmdType, CmdText, ds, tableNames);
        }

        public static void FillDataSet(string ConnectionString, string spName, DataSet ds, string[] tableNames, params object[] paramValue)
        {
            DBAccessParent.FillDataSet(ConnectionString, spName, ds, tableNames, paramValue);
        }

        /// <summary>
        /// Fills the caller's DataSet within the given transaction; nothing is returned, so results
        /// are read from ds afterwards.
        /// </summary>
        public static void FillDataSet(IDbTransaction Trans, CommandType CmdType, string CmdText,
            DataSet ds, string[] tableNames, params IDataParameter[] CmdParam)
        {
            DBAccessParent.FillDataSet(Trans, CmdType, CmdText, ds, tableNames, CmdParam);
        }

        public static void FillDataSet(IDbTransaction Trans, CommandType CmdType, string CmdText,
            DataSet ds, string[] tableNames)
        {
            DBAccessParent.FillDataSet(Trans, CmdType, CmdText, ds, tableNames);
        }

        public static void FillDataSet(IDbTransaction Trans, string spName, DataSet ds, string[] tableNames, params object[] paramValue)
        {
            DBAccessParent.FillDataSet(Trans, spName, ds, tableNames, paramValue);
        }
        #endregion

        #region ========方法 UpdateDataset========
        /// <summary>
        /// Argument order is insert, delete, update. Swapping deleteCommand and updateCommand at a
        /// call site still compiles, because all three are IDbCommand.
        /// </summary>
        public static void UpdateDataset(IDbCommand insertCommand, IDbCommand deleteCommand, IDbCommand updateCommand, DataSet dataSet, string tableName)
        {
            DBAccessParent.UpdateDataset(insertCommand, deleteCommand, updateCommand, dataSet, tableName);
        }
        #endregion

        #region ========方法 CreateParameter========
        /// <summary>
        /// Callers receive only the IDataParameter interface; the concrete type is whatever the
        /// configured backend creates.
        /// </summary>
        public static IDataParameter CreateParameter()
        {
            return DBAccessParent.CreateParameter();
        }

        #endregion

        #region ========方法 CreateConnection ========
        /// <summary>
        /// Returns the connection as IDbConnection, the type the connection-based overloads above
        /// accept.
        /// </summary>
        public static IDbConnection CreateConnection(string connectionString)
        {
            return DBAccessParent.CreateConnection(connectionString);
        }
        #endregion

        /// <summary>
        /// arrayDimension is forwarded unchanged; what it means, and what happens on zero or
        /// negative values, is decided by the backend.
        /// </summary>
        public static IDataParameter[] CreateParameterArray(int arrayDimension)
        {
            return DBAccessParent.CreateParameterArray(arrayDimension);
        }

        #region ========方法 CreateTransaction========
        /// <summary>
        /// No connection argument is passed, so the backend alone decides what the returned
        /// transaction is bound to.
        /// </summary>
        public static IDbTransaction CreateTransaction()
        {
            return DBAccessParent.CreateTransaction();
        }

        #endregion

        #region ========方法 CreateCommand========
        /// <summary>
        /// Returns a command as the IDbCommand interface, suitable for the command arguments of
        /// UpdateDataset.
        /// </summary>
        public static IDbCommand CreateCommand()
        {
            return DBAccessParent.CreateCommand();
        }

        /// <summary>
        /// bcType is forwarded together with the adapter; which command each BuilderCommandType
        /// value yields is decided by the backend.
        /// </summary>
        public static IDbCommand CreateCommand(IDataAdapter dataAdapter, BuilderCommandType bcType)
        {
            return DBAccessParent.CreateCommand(dataAdapter, bcType);
        }
        #endregion

        #region ========方法 CreateAdapter========
        /// <summary>
        /// 返回 SqlDataAdapter或者OracleDataAdapter或者OleDbDataAdapter或者OdbcDataAdapter
        /// </summary>
        /// <param name="selectCommandText"></param>
        /// <param name="con"></param>
        /// <returns></returns>
        public static IDataAdapter CreateAdapter(string selectCommandText, IDbConnection con)
        {
            // Returns the adapter as IDataAdapter, the type the adapter overload of CreateCommand
            // accepts.
            return DBAccessParent.CreateAdapter(selectCommandText, con);
        }
        #endregion
    }
}
