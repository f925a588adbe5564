/*
 * Declares what a data provider must offer. There are five ways to run a command: scalar,
 * non-query, reader, a new DataSet, or filling a given DataSet. Each is overloaded on whether the
 * caller passes an IDbConnection, a connection string or an IDbTransaction. Each also runs either
 * command text with IDataParameter objects or a stored procedure with plain positional values.
 * Factory methods for connections, parameters, commands and adapters complete the set, and
 * ProviderDAC in DBKernel implements all of it.
 */
using System;
using System.Data;

namespace SYVIZA.DB
{
    /// <summary>
    /// The operations of one data provider. DAC forwards each of its static methods to the member
    /// of the same shape on the provider chosen by ApplicationConfiguration.DataBaseType.
    /// </summary>
    public interface IDB
    {
        /// <summary>
        /// The connection forms take CmdParam as params. The transaction forms of ExecuteScalar,
        /// ExecuteNonQuery and ExecuteReader, and the connection-string forms of ExecuteScalar and
        /// ExecuteNonQuery, take a plain array, so their parameters must be passed inside one.
        /// </summary>
        object ExecuteScalar(IDbConnection Con, CommandType CmdType, string CmdText, params IDataParameter[] CmdParam);
        object ExecuteScalar(IDbConnection Con, CommandType CmdType, string CmdText);
        /// <summary>
        /// Procedure forms take values, not parameters: the implementation derives the parameters
        /// from the server and assigns the values in order, so they must follow the procedure's
        /// parameter order.
        /// </summary>
        object ExecuteScalar(IDbConnection Con, string spName, params object[] paramvalue);
        object ExecuteScalar(string ConnectionString, CommandType CmdType, string CmdText, IDataParameter[] CmdParam);
        object ExecuteScalar(string ConnectionString, string spName, params object[] paramValue);
        object ExecuteScalar(string ConnectionString, CommandType CmdType, string CmdText);
        object ExecuteScalar(IDbTransaction Trans, CommandType CmdType, string CmdText, IDataParameter[] CmdParam);
        object ExecuteScalar(IDbTransaction Trans, CommandType CmdType, string CmdText);
        object ExecuteScalar(IDbTransaction Trans, string spName, params object[] paramValue);
        int ExecuteNonQuery(IDbConnection Con, CommandType CmdType, string CmdText, params IDataParameter[] CmdParam);
        int ExecuteNonQuery(IDbConnection Con, CommandType CmdType, string CmdText);
        int ExecuteNonQuery(IDbConnection Con, string spName, params object[] paramvalue);
        int ExecuteNonQuery(string ConnectionString, CommandType CmdType, string CmdText, IDataParameter[] CmdParam);
        int ExecuteNonQuery(string ConnectionString, string spName, params object[] paramValue);
        int ExecuteNonQuery(string ConnectionString, CommandType CmdType, string CmdText);
        int ExecuteNonQuery(IDbTransaction Trans, CommandType CmdType, string CmdText, IDataParameter[] CmdParam);
        int ExecuteNonQuery(IDbTransaction Trans, CommandType CmdType, string CmdText);
        int ExecuteNonQuery(IDbTransaction Trans, string spName, params object[] paramValue);
        /// <summary>
        /// The caller owns the returned reader and must close it; in ProviderDAC that is also what
        /// closes a connection the call opened itself.
        /// </summary>
        IDataReader ExecuteReader(IDbConnection Con, CommandType CmdType, string CmdText, params IDataParameter[] CmdParam);
        IDataReader ExecuteReader(IDbConnection Con, CommandType CmdType, string CmdText);
        IDataReader ExecuteReader(string ConnectionString, CommandType CmdType, string CmdText, params IDataParameter[] CmdParam);
        IDataReader ExecuteReader(string ConnectionString, CommandType CmdType, string CmdText);
        IDataReader ExecuteReader(IDbConnection Con, string spName, params object[] paramValue);
        IDataReader ExecuteReader(IDbTransaction Trans, CommandType CmdType, string CmdText, IDataParameter[] CmdParam);
        IDataReader ExecuteReader(IDbTransaction Trans, CommandType CmdType, string CmdText);
        IDataReader ExecuteReader(IDbTransaction Trans, string spName, params object[] paramValue);
        DataSet ExecuteDataset(IDbConnection Con, CommandType CmdType, string CmdText, params IDataParameter[] CmdParam);
        DataSet ExecuteDataset(IDbConnection Con, CommandType CmdType, string CmdText);
        DataSet ExecuteDataset(IDbConnection Con, string spName, params object[] paramValue);
        DataSet ExecuteDataset(string ConnectionString, CommandType CmdType, string CmdText, params IDataParameter[] CmdParam);
        DataSet ExecuteDataset(string ConnectionString, CommandType CmdType, string CmdText);
        DataSet ExecuteDataset(string ConnectionString, string spName, params object[] paramValue);
        DataSet ExecuteDataset(IDbTransaction Trans, CommandType CmdType, string CmdText, params IDataParameter[] CmdParam);
        DataSet ExecuteDataset(IDbTransaction Trans, CommandType CmdType, string CmdText);
        DataSet ExecuteDataset(IDbTransaction Trans, string spName, params object[] paramValue);
        /// <summary>
        /// The only overload taking both a connection and a transaction; Trans may be null, and
        /// ProviderDAC builds the command on Con, not on Trans.Connection.
        /// </summary>
        void FillDataSet(IDbConnection Con, IDbTransaction Trans, CommandType CmdType, string CmdText, DataSet ds, string[] tableNames, IDataParameter[] CmdParam);
        /// <summary>
        /// Fills the caller's DataSet in place rather than returning a new one; tableNames renames
        /// the result sets in order.
        /// </summary>
        void FillDataSet(IDbConnection Con, CommandType CmdType, string CmdText, DataSet ds, string[] tableNames, params IDataParameter[] CmdParam);
        void FillDataSet(IDbConnection Con, CommandType CmdType, string CmdText, DataSet ds, string[] tableNames);
        void FillDataSet(IDbConnection Con, string spName, DataSet ds, string[] tableNames, params object[] paramValue);
        void FillDataSet(string ConnectionString, CommandType CmdType, string CmdText, DataSet ds, string[] tableNames, params IDataParameter[] CmdParam);
        void FillDataSet(string ConnectionString, CommandType CmdType, string CmdText, DataSet ds, string[] tableNames);
        void FillDataSet(string ConnectionString, string spName, DataSet ds, string[] tableNames, params object[] paramValue);
        void FillDataSet(IDbTransaction Trans, CommandType CmdType, string CmdText, DataSet ds, string[] tableNames, params IDataParameter[] CmdParam);
        void FillDataSet(IDbTransaction Trans, CommandType CmdType, string CmdText, DataSet ds, string[] tableNames);
        void FillDataSet(IDbTransaction Trans, string spName, DataSet ds, string[] tableNames, params object[] paramValue);
        /// <summary>
        /// Unlike the other operations, this one takes prepared commands instead of command text,
        /// one for each kind of row change.
        /// </summary>
        void UpdateDataset(IDbCommand insertCommand, IDbCommand deleteCommand, IDbCommand updateCommand, DataSet dataSet, string tableName);
        IDataParameter CreateParameter();
        IDbConnection CreateConnection(string connectionString);
        IDataParameter[] CreateParameterArray(int arrayDimension);
        /// <summary>
        /// ProviderDAC returns null here, so callers begin transactions on their own connection.
        /// </summary>
        IDbTransaction CreateTransaction();
        IDbCommand CreateCommand();
        /// <summary>
        /// Builds an insert, update or delete command for an adapter such as one made by
        /// CreateAdapter.
        /// </summary>
        IDbCommand CreateCommand(IDataAdapter dataAdapter, BuilderCommandType bcType);
        IDataAdapter CreateAdapter(string selectCommandText, IDbConnection con);
    }
}
