// Stand-in for Microsoft SQL Server, used only for tests and examples on machines without SQL Server.
// It speaks TDS to Mono's SqlClient and translates every statement to PostgreSQL.
// This file: one client connection — login, SQL batches, RPC calls (sp_executesql, stored procedures,
// the parameter lookup of SqlCommandBuilder.DeriveParameters), transactions, and the result tokens.
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Net.Sockets;
using Npgsql;
using Npgsql.Schema;

namespace SqlServerStandIn;

sealed class Session : IDisposable
{
    const byte TokDone = TokenWriter.TokDone, TokDoneProc = TokenWriter.TokDoneProc, TokDoneInProc = TokenWriter.TokDoneInProc;
    static long s_txCounter, s_tableVarCounter;

    readonly NpgsqlConnection _pg;
    readonly string _database;
    NpgsqlTransaction _tx;
    long _txId;
    bool _fmtOnly, _browse, _noCount;

    /// <summary>Messages of the errors sent to the client (used when the schema files are loaded).</summary>
    public readonly List<string> Errors = new();

    public Session(string pgConnectionString, string database)
    {
        _database = database;
        _pg = new NpgsqlConnection(pgConnectionString);
        _pg.Open();
    }

    public void Dispose()
    {
        try { _tx?.Rollback(); } catch (Exception) { }
        _pg.Dispose();
    }

    // ---------------------------------------------------------------- requests

    public void Serve(TcpClient client)
    {
        var io = new TdsConnection(client.GetStream());
        while (true)
        {
            var m = io.ReadMessage();
            if (m == null) return;
            var (type, status, data) = m.Value;
            if ((status & 0x08) != 0) ResetConnection();
            var w = new TokenWriter();
            int newPacketSize = 0;
            byte final = TokDone;
            try
            {
                switch (type)
                {
                    case 0x12: io.WriteMessage(4, PreLoginResponse()); continue;
                    case 0x10: newPacketSize = Login(data, w); break;
                    case 0x01:
                        {
                            var r = new PayloadReader(data);
                            r.SkipAllHeaders();
                            RunBatch(r.Ucs2((data.Length - r.Pos) / 2), new Scope { TranCount = _tx == null ? 0 : 1 }, w, false);
                            break;
                        }
                    case 0x03: Rpc(data, w); final = TokDoneProc; break;
                    case 0x0E: TransactionRequest(data, w); break;
                    case 0x06: w.Done(TokDone, TokenWriter.DoneAttn, 0, 0); break;
                    default: w.Error(50000, $"TDS message type 0x{type:X2} is not supported by this SQL Server stand-in.", 20); break;
                }
            }
            catch (Exception ex) when (ex is not IOException && ex is not SocketException)
            {
                Console.Error.WriteLine("[stand-in] request failed: " + ex.Message);
                w.Error(50000, ex.Message);
                w.Done(final, TokenWriter.DoneError, 0, 0);
            }
            w.Finish(final);
            io.WriteMessage(4, w.ToArray());
            if (newPacketSize > 0) io.PacketSize = newPacketSize;
        }
    }

    static byte[] PreLoginResponse()
    {
        // Options VERSION, ENCRYPTION (2 = not supported), INSTOPT, THREADID, MARS, then their data.
        byte[] opts = { 0, 1, 2, 3, 4 };
        byte[][] vals = { new byte[] { 11, 0, 0x0C, 0x38, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[0], new byte[] { 0 } };
        var w = new TokenWriter();
        int offset = opts.Length * 5 + 1;
        for (int i = 0; i < opts.Length; i++)
        {
            w.U8(opts[i]); w.U8(offset >> 8); w.U8(offset); w.U8(vals[i].Length >> 8); w.U8(vals[i].Length);
            offset += vals[i].Length;
        }
        w.U8(0xFF);
        foreach (var v in vals) w.Raw(v);
        return w.ToArray();
    }

    /// <summary>
    /// Accepts every login without reading the user name or password, which SQL Server would
    /// authenticate; only the packet size and database name are taken from the login data.
    /// </summary>
    int Login(byte[] data, TokenWriter w)
    {
        int packetSize = BitConverter.ToInt32(data, 8);
        int dbOff = BitConverter.ToUInt16(data, 68), dbLen = BitConverter.ToUInt16(data, 70);
        string db = dbLen > 0 ? new PayloadReader(data, dbOff).Ucs2(dbLen) : _database;
        packetSize = packetSize < 512 || packetSize > 32767 ? 4096 : packetSize;
        w.EnvChange(1, db, "master");
        w.EnvChangeBinary(7, Col.Collation, Array.Empty<byte>());
        w.EnvChange(2, "us_english", "");
        var ack = new TokenWriter();
        ack.U8(1); ack.Raw(new byte[] { 0x74, 0, 0, 4 }); ack.BVarChar("Microsoft SQL Server"); ack.Raw(new byte[] { 11, 0, 0x0C, 0x38 });
        w.U8(0xAD); w.U16(ack.Length); w.Raw(ack.ToArray());
        w.EnvChange(4, packetSize.ToString(CultureInfo.InvariantCulture), "4096");
        w.Done(TokDone, 0, 0, 0);
        return packetSize;
    }

    /// <summary>
    /// Only rolls back an open transaction and clears the three SET flags, while SQL Server's
    /// connection reset also restores every other session setting and drops temporary objects.
    /// </summary>
    void ResetConnection()
    {
        if (_tx != null) { try { _tx.Rollback(); } catch (Exception) { } _tx = null; }
        _fmtOnly = _browse = _noCount = false;
    }

    void TransactionRequest(byte[] data, TokenWriter w)
    {
        var r = new PayloadReader(data);
        r.SkipAllHeaders();
        int request = r.U16();
        string name = "";
        try
        {
            switch (request)
            {
                case 5: // begin
                    r.U8();
                    BeginTransaction(w);
                    break;
                case 7: // commit
                    if (_tx == null) throw new TsqlException(3902, "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.");
                    _tx.Commit(); _tx = null;
                    w.EnvChangeBinary(9, Array.Empty<byte>(), BitConverter.GetBytes(_txId));
                    break;
                case 8: // rollback, to a savepoint when named
                    name = r.Ucs2(r.U8() / 2);
                    if (_tx == null) throw new TsqlException(3903, "The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.");
                    if (name.Length > 0) { _tx.Rollback(name); break; }
                    _tx.Rollback(); _tx = null;
                    w.EnvChangeBinary(10, Array.Empty<byte>(), BitConverter.GetBytes(_txId));
                    break;
                case 9: // save
                    name = r.Ucs2(r.U8() / 2);
                    if (_tx == null) throw new TsqlException(628, "Cannot issue SAVE TRANSACTION when there is no active transaction.");
                    _tx.Save(name);
                    break;
                default: throw new TsqlException(50000, $"Transaction manager request {request} is not supported by this SQL Server stand-in.");
            }
            w.Done(TokDone, 0, 0, 0);
        }
        catch (Exception ex) when (ex is TsqlException || ex is PostgresException)
        {
            var (num, msg) = ErrorOf(ex);
            w.Error(num, msg);
            w.Done(TokDone, TokenWriter.DoneError, 0, 0);
        }
    }

    void BeginTransaction(TokenWriter w)
    {
        if (_tx != null) return;
        _tx = _pg.BeginTransaction(IsolationLevel.ReadCommitted);
        _txId = Interlocked.Increment(ref s_txCounter);
        w.EnvChangeBinary(8, BitConverter.GetBytes(_txId), Array.Empty<byte>());
    }

    // ---------------------------------------------------------------- RPC

    void Rpc(byte[] data, TokenWriter w)
    {
        var r = new PayloadReader(data);
        r.SkipAllHeaders();
        while (r.More)
        {
            string name;
            int nameLen = r.U16();
            if (nameLen == 0xFFFF) { int id = r.U16(); name = id == 10 ? "sp_executesql" : "#" + id; }
            else name = r.Ucs2(nameLen);
            r.U16(); // option flags
            var ps = new List<(string Name, byte Status, object Value)>();
            try
            {
                while (r.More && r.Peek() != 0xFF && r.Peek() != 0x80)
                {
                    string pn = r.Ucs2(r.U8());
                    byte st = r.U8();
                    ps.Add((pn, st, ParamReader.Read(r)));
                }
            }
            catch (TsqlException ex)
            {
                w.Error(ex.Number, ex.Message);
                w.Done(TokDoneProc, TokenWriter.DoneError, 0, 0);
                return;
            }
            CallProcedure(name, ps, w);
            if (r.More) r.U8(); // batch separator
        }
    }

    void CallProcedure(string rpcName, List<(string Name, byte Status, object Value)> ps, TokenWriter w)
    {
        string proc = LastNamePart(rpcName);
        var sc = new Scope { TranCount = _tx == null ? 0 : 1 };
        var outputs = new List<(int Ordinal, string Name, Col Type)>();
        switch (proc.ToLowerInvariant())
        {
            case "sp_executesql":
                {
                    if (ps.Count == 0 || ps[0].Value is not string sql) { ProcError(w, 8144, "Procedure or function sp_executesql has too many arguments specified."); return; }
                    var declared = ps.Count > 1 ? DeclaredParameters(ps[1].Value as string ?? "") : new();
                    for (int i = 2; i < ps.Count; i++)
                    {
                        sc.Vars[ps[i].Name] = ps[i].Value;
                        if ((ps[i].Status & 1) != 0 && declared.TryGetValue(ps[i].Name, out var type)) outputs.Add((i, ps[i].Name, type));
                    }
                    bool fmt = _fmtOnly, browse = _browse, noCount = _noCount;
                    RunBatch(sql, sc, w, true);
                    _fmtOnly = fmt; _browse = browse; _noCount = noCount;
                    break;
                }
            case "sp_procedure_params_100_managed":
            case "sp_procedure_params_managed":
                {
                    var pname = ps.FirstOrDefault(p => string.Equals(p.Name, "@procedure_name", StringComparison.OrdinalIgnoreCase)).Value as string ?? "";
                    string sql = "SELECT parameter_name AS \"PARAMETER_NAME\", parameter_type AS \"PARAMETER_TYPE\", managed_data_type AS \"MANAGED_DATA_TYPE\", " +
                        "character_maximum_length AS \"CHARACTER_MAXIMUM_LENGTH\", numeric_precision AS \"NUMERIC_PRECISION\", numeric_scale AS \"NUMERIC_SCALE\", " +
                        "NULL::text AS \"TYPE_CATALOG_NAME\", NULL::text AS \"TYPE_SCHEMA_NAME\", type_name AS \"TYPE_NAME\", NULL::text AS \"XML_CATALOGNAME\", " +
                        "NULL::text AS \"XML_SCHEMANAME\", NULL::text AS \"XML_SCHEMACOLLECTIONNAME\", NULL::integer AS \"SS_DATETIME_PRECISION\" " +
                        "FROM standin_procedure_params WHERE procname = " + Literals.Quote(LastNamePart(pname).ToLowerInvariant()) + " ORDER BY ordinal";
                    Guarded(w, TokDoneInProc, sql, () => Query(sql, null, sc, w, TokDoneInProc));
                    break;
                }
            default:
                {
                    var def = LoadProcedure(proc);
                    if (def == null) { ProcError(w, 2812, $"Could not find stored procedure '{rpcName}'."); return; }
                    for (int i = 0; i < def.Value.Params.Count; i++)
                    {
                        var p = def.Value.Params[i];
                        int given = ps.FindIndex(x => string.Equals(x.Name, p.Name, StringComparison.OrdinalIgnoreCase));
                        if (given < 0 && i < ps.Count && string.IsNullOrEmpty(ps[i].Name)) given = i;
                        if (given >= 0 && (ps[given].Status & 2) == 0) sc.Vars[p.Name] = ps[given].Value;
                        else if (p.Default != null) sc.Vars[p.Name] = p.Default == "NULL" ? null : p.Default;
                        else if (p.Output && given >= 0) sc.Vars[p.Name] = null;
                        else { ProcError(w, 201, $"Procedure or function '{proc}' expects parameter '{p.Name}', which was not supplied."); return; }
                        if (given >= 0 && (ps[given].Status & 1) != 0) outputs.Add((given, ps[given].Name, p.Type));
                    }
                    RunBatch(def.Value.Body, sc, w, true);
                    break;
                }
        }
        w.U8(0x79); w.I32(sc.ReturnStatus);
        foreach (var o in outputs)
        {
            sc.Vars.TryGetValue(o.Name, out var v);
            w.U8(0xAC); w.U16(o.Ordinal); w.BVarChar(o.Name); w.U8(1); w.I32(0); w.U16(1);
            o.Type.WriteTypeInfo(w);
            try { o.Type.WriteValue(w, v); } catch (Exception) { o.Type.WriteValue(w, null); }
        }
        w.Done(TokDoneProc, 0, 0, 0);
    }

    static void ProcError(TokenWriter w, int number, string message)
    {
        w.Error(number, message);
        w.Done(TokDoneProc, TokenWriter.DoneError, 0, 0);
    }

    static string LastNamePart(string name)
    {
        var parts = Lexer.Lex(name).Where(t => t.IsIdent).ToList();
        return parts.Count > 0 ? parts[^1].T : name;
    }

    /// <summary>Output types of the parameters declared in sp_executesql's parameter list.</summary>
    static Dictionary<string, Col> DeclaredParameters(string decl)
    {
        var r = new Dictionary<string, Col>(StringComparer.OrdinalIgnoreCase);
        var t = Lexer.Lex(decl);
        for (int i = 0; i + 1 < t.Count; i++)
        {
            if (t[i].K != TK.Var) continue;
            var (col, _) = TypeAt(t, i + 1);
            r[t[i].T] = col;
        }
        return r;
    }

    /// <summary>The column type of the T-SQL type written at t[i] (and its length arguments).</summary>
    static (Col Col, int Next) TypeAt(List<Tok> t, int i)
    {
        if (i < t.Count && t[i].Is("AS")) i++;
        if (i >= t.Count) return (new Col(), i);
        string type = t[i].T;
        var args = new List<string>();
        int next = i + 1;
        if (next < t.Count && t[next].Is("("))
        {
            int j = Lexer.Match(t, next);
            for (int x = next + 1; x < j; x++) if (!t[x].Is(",")) args.Add(t[x].T);
            next = j + 1;
        }
        int.TryParse(args.ElementAtOrDefault(0), out int a0);
        int.TryParse(args.ElementAtOrDefault(1), out int a1);
        bool max = string.Equals(args.ElementAtOrDefault(0), "max", StringComparison.OrdinalIgnoreCase);
        return (Col.ForTsqlType(type, max ? -1 : a0 > 0 ? a0 : 4000, a0, a1), next);
    }

    // ---------------------------------------------------------------- stored procedures (kept in PostgreSQL tables)

    public const string HelperSql = @"
CREATE FUNCTION getdate() RETURNS timestamp(3) LANGUAGE sql VOLATILE AS
$$ SELECT (date_trunc('second', t) + round((extract(microseconds FROM t)::numeric % 1000000) * 0.0003) * (interval '1 second' / 300))::timestamp(3)
   FROM (SELECT clock_timestamp()::timestamp AS t) s $$;
CREATE FUNCTION len(text) RETURNS integer LANGUAGE sql IMMUTABLE AS $$ SELECT length(rtrim($1)) $$;
CREATE FUNCTION charindex(text, text) RETURNS integer LANGUAGE sql IMMUTABLE AS $$ SELECT strpos($2, $1) $$;
CREATE FUNCTION newid() RETURNS uuid LANGUAGE sql VOLATILE AS $$ SELECT gen_random_uuid() $$;
CREATE OPERATOR + (LEFTARG = text, RIGHTARG = text, FUNCTION = textcat);
CREATE DOMAIN standin_bit AS smallint;
CREATE COLLATION standin_ci (provider = icu, locale = 'und-u-ks-level2', deterministic = false);
CREATE FUNCTION standin_sum2(integer, smallint) RETURNS integer LANGUAGE sql IMMUTABLE AS
$$ SELECT CASE WHEN $2 IS NULL THEN $1 ELSE coalesce($1, 0) + $2 END $$;
CREATE AGGREGATE standin_sum(smallint) (SFUNC = standin_sum2, STYPE = integer);
CREATE AGGREGATE standin_sum(integer) (SFUNC = int4pl, STYPE = integer);
CREATE AGGREGATE standin_sum(bigint) (SFUNC = int8pl, STYPE = bigint);
CREATE AGGREGATE standin_sum(numeric) (SFUNC = numeric_add, STYPE = numeric);
CREATE AGGREGATE standin_sum(double precision) (SFUNC = float8pl, STYPE = double precision);
CREATE TABLE standin_procedures (name text PRIMARY KEY, body text NOT NULL);
CREATE TABLE standin_procedure_params (procname text, ordinal integer, parameter_name text, parameter_type smallint,
  managed_data_type smallint, character_maximum_length integer, numeric_precision smallint, numeric_scale smallint,
  type_name text, default_value text, PRIMARY KEY (procname, ordinal));";

    // SqlDbType numbers, as sp_procedure_params_100_managed reports them in MANAGED_DATA_TYPE.
    static readonly Dictionary<string, short> ManagedTypes = new(StringComparer.OrdinalIgnoreCase)
    {
        ["bigint"] = 0, ["binary"] = 1, ["bit"] = 2, ["char"] = 3, ["datetime"] = 4, ["decimal"] = 5, ["numeric"] = 5, ["float"] = 6,
        ["image"] = 7, ["int"] = 8, ["integer"] = 8, ["money"] = 9, ["nchar"] = 10, ["ntext"] = 11, ["nvarchar"] = 12, ["real"] = 13,
        ["uniqueidentifier"] = 14, ["smalldatetime"] = 15, ["smallint"] = 16, ["smallmoney"] = 17, ["text"] = 18, ["timestamp"] = 19,
        ["tinyint"] = 20, ["varbinary"] = 21, ["varchar"] = 22, ["sql_variant"] = 23, ["xml"] = 25, ["date"] = 31, ["time"] = 32,
        ["datetime2"] = 33, ["datetimeoffset"] = 34, ["sysname"] = 12,
    };

    void CreateProcedure(List<Tok> st, string src)
    {
        int i = 1;
        bool replace = st[0].Is("ALTER");
        if (st[i].Is("OR")) { replace = true; i += 2; }
        i++; // PROC / PROCEDURE
        int nameAt = i;
        while (i + 1 < st.Count && st[i + 1].Is(".")) { i += 2; nameAt = i; }
        string name = st[nameAt].T;
        i = nameAt + 1;
        bool paren = i < st.Count && st[i].Is("(");
        if (paren) i++;
        var rows = new List<object[]> { new object[] { "@RETURN_VALUE", (short)4, (short)8, null, (short)10, (short)0, "int", null } };
        while (i < st.Count && st[i].K == TK.Var)
        {
            string pn = st[i++].T;
            if (st[i].Is("AS")) i++;
            string type = st[i].T;
            var args = new List<string>();
            if (i + 1 < st.Count && st[i + 1].Is("("))
            {
                int j = Lexer.Match(st, i + 1);
                for (int x = i + 2; x < j; x++) if (!st[x].Is(",")) args.Add(st[x].T);
                i = j;
            }
            i++;
            string def = null;
            if (i < st.Count && st[i].Is("="))
            {
                i++;
                bool neg = st[i].Is("-");
                if (neg) i++;
                def = st[i].K == TK.Word && st[i].Is("NULL") ? "NULL" : (neg ? "-" : "") + st[i].T;
                i++;
            }
            bool output = false;
            while (i < st.Count && (st[i].Is("OUT") || st[i].Is("OUTPUT") || st[i].Is("READONLY"))) { output |= !st[i].Is("READONLY"); i++; }
            if (i < st.Count && st[i].Is(",")) i++;
            string a0 = args.ElementAtOrDefault(0);
            bool isChar = type.ToLowerInvariant() is "char" or "varchar" or "nchar" or "nvarchar" or "binary" or "varbinary";
            int? maxLen = isChar ? (string.Equals(a0, "max", StringComparison.OrdinalIgnoreCase) ? 0 : a0 != null ? int.Parse(a0, CultureInfo.InvariantCulture) : 1)
                : type.ToLowerInvariant() switch { "text" or "image" => int.MaxValue, "ntext" => 1073741823, _ => null };
            bool isDec = type.ToLowerInvariant() is "decimal" or "numeric";
            rows.Add(new object[] { pn, (short)(output ? 2 : 1), ManagedTypes.TryGetValue(type, out var mt) ? mt : (short)23, maxLen,
                isDec ? (short)(a0 != null ? int.Parse(a0, CultureInfo.InvariantCulture) : 18) : null,
                isDec ? (short)(args.Count > 1 ? int.Parse(args[1], CultureInfo.InvariantCulture) : 0) : null,
                type.ToLowerInvariant() + (args.Count > 0 ? "(" + string.Join(",", args) + ")" : ""), def });
        }
        if (paren && i < st.Count && st[i].Is(")")) i++;
        while (i < st.Count && !st[i].Is("AS")) i++;
        string body = i + 1 < st.Count ? src.Substring(st[i + 1].Pos).Trim() : "";
        var bt = st.Skip(i + 1).ToList();
        if (bt.Count >= 2 && bt[0].Is("BEGIN") && !bt[1].Is("TRAN") && !bt[1].Is("TRANSACTION") && bt[^1].Is("END"))
            body = src.Substring(bt[1].Pos, bt[^1].Pos - bt[1].Pos);

        string key = name.ToLowerInvariant();
        if (!replace && Convert.ToInt64(Scalar("SELECT count(*) FROM standin_procedures WHERE name = " + Literals.Quote(key))) > 0)
            throw new TsqlException(2714, $"There is already an object named '{name}' in the database.");
        Exec("DELETE FROM standin_procedures WHERE name = " + Literals.Quote(key) + "; DELETE FROM standin_procedure_params WHERE procname = " + Literals.Quote(key));
        Exec("INSERT INTO standin_procedures (name, body) VALUES (" + Literals.Quote(key) + ", " + Literals.Quote(body) + ")");
        for (int o = 0; o < rows.Count; o++)
            Exec("INSERT INTO standin_procedure_params VALUES (" + Literals.Quote(key) + ", " + o + ", " + string.Join(", ", rows[o].Select(Literals.Sql)) + ")");
    }

    (string Body, List<(string Name, Col Type, string Default, bool Output)> Params)? LoadProcedure(string name)
    {
        string key = Literals.Quote(name.ToLowerInvariant());
        var body = Scalar("SELECT body FROM standin_procedures WHERE name = " + key) as string;
        if (body == null) return null;
        var ps = new List<(string, Col, string, bool)>();
        using var cmd = new NpgsqlCommand("SELECT parameter_name, type_name, default_value, parameter_type FROM standin_procedure_params WHERE procname = " + key + " AND ordinal > 0 ORDER BY ordinal", _pg);
        using var rd = cmd.ExecuteReader();
        while (rd.Read())
        {
            var (col, _) = TypeAt(Lexer.Lex(rd.GetString(1)), 0);
            ps.Add((rd.GetString(0), col, rd.IsDBNull(2) ? null : rd.GetString(2), rd.GetInt16(3) == 2));
        }
        return (body, ps);
    }

    // ---------------------------------------------------------------- batches and statements

    public void RunBatch(string sql, Scope sc, TokenWriter w, bool inProc)
    {
        byte done = inProc ? TokDoneInProc : TokDone;
        List<List<Tok>> statements;
        try { statements = Lexer.Split(Lexer.Lex(sql)); }
        catch (TsqlException ex) { Fail(w, done, ex, sql); return; }
        try
        {
            foreach (var st in statements)
            {
                if (sc.Returned) break;
                Guarded(w, done, sql, () => Statement(st, sql, sc, w, done));
            }
        }
        finally
        {
            foreach (var table in sc.Tables.Values)
                try { Exec("DROP TABLE IF EXISTS " + table); } catch (Exception) { }
        }
    }

    /// <summary>Runs one statement; on failure sends an ERROR token and undoes only that statement.</summary>
    void Guarded(TokenWriter w, byte done, string text, Action run)
    {
        bool savepoint = _tx != null;
        try
        {
            if (savepoint) Exec("SAVEPOINT standin_statement");
            run();
            if (savepoint && _tx != null) Exec("RELEASE SAVEPOINT standin_statement");
        }
        catch (Exception ex) when (ex is not IOException && ex is not SocketException)
        {
            if (savepoint && _tx != null)
                try { Exec("ROLLBACK TO SAVEPOINT standin_statement"); Exec("RELEASE SAVEPOINT standin_statement"); } catch (Exception) { }
            Fail(w, done, ex, text);
        }
    }

    void Fail(TokenWriter w, byte done, Exception ex, string text)
    {
        var (num, msg) = ErrorOf(ex);
        Errors.Add(msg);
        Console.Error.WriteLine($"[stand-in] error {num}: {msg}\n    in: {text.Trim()}");
        w.Error(num, msg);
        w.Done(done, TokenWriter.DoneError, 0, 0);
    }

    static (int, string) ErrorOf(Exception ex)
    {
        if (ex is TsqlException t) return (t.Number, t.Message);
        if (ex is PostgresException p)
        {
            // PostgreSQL errors outside this table are reported as number 50000 with PostgreSQL's
            // own message text, not with the number and wording SQL Server would use.
            int num = p.SqlState switch
            {
                "42P01" => 208, "42703" => 207, "23505" => 2627, "23502" => 515, "23503" => 547, "22P02" => 245,
                "42601" => 102, "22001" => 8152, "42883" => 402, "42702" => 209, "22012" => 8134, "42P07" => 2714, _ => 50000,
            };
            return (num, p.MessageText + (p.Detail != null ? " (" + p.Detail + ")" : ""));
        }
        return (50000, ex.Message);
    }

    void Statement(List<Tok> st, string src, Scope sc, TokenWriter w, byte done)
    {
        var f = st[0];
        string next = st.Count > 1 ? st[1].U : "";
        if (Lexer.IsProcDefinition(st))
        {
            if (!st.Take(4).Any(x => x.Is("PROC") || x.Is("PROCEDURE"))) throw new TsqlException(50000, "Only CREATE PROCEDURE is supported by this SQL Server stand-in.");
            CreateProcedure(st, src);
            w.Done(done, 0, 0, 0);
            return;
        }
        switch (f.U)
        {
            case "DECLARE": Declare(st, sc); return;
            case "SET": Set(st, sc); return;
            // USE and PRINT are dropped: the database is not switched and no message reaches the
            // client, whereas SQL Server switches the database and sends PRINT text as an
            // informational message.
            case "USE": case "PRINT": return;
            case "RETURN":
                sc.Returned = true;
                if (st.Count > 1) sc.ReturnStatus = Convert.ToInt32(Evaluate(st, 1, st.Count, sc), CultureInfo.InvariantCulture);
                return;
            case "BEGIN" when next is "TRAN" or "TRANSACTION": BeginTransaction(w); w.Done(done, 0, 0, 0); return;
            // A COMMIT or ROLLBACK statement with no open transaction is accepted silently here.
            // SQL Server raises errors 3902 and 3903, as TransactionRequest does. ROLLBACK also
            // ignores a savepoint name and always ends the whole transaction.
            case "COMMIT":
                if (_tx != null) { _tx.Commit(); _tx = null; w.EnvChangeBinary(9, Array.Empty<byte>(), BitConverter.GetBytes(_txId)); }
                w.Done(done, 0, 0, 0);
                return;
            case "ROLLBACK":
                if (_tx != null) { _tx.Rollback(); _tx = null; w.EnvChangeBinary(10, Array.Empty<byte>(), BitConverter.GetBytes(_txId)); }
                w.Done(done, 0, 0, 0);
                return;
            // Takes the name from the last token and raises no error when no such procedure
            // exists, where SQL Server reports error 3701.
            case "DROP" when next is "PROC" or "PROCEDURE":
                {
                    string key = Literals.Quote(st[^1].T.ToLowerInvariant());
                    Exec("DELETE FROM standin_procedures WHERE name = " + key + "; DELETE FROM standin_procedure_params WHERE procname = " + key);
                    w.Done(done, 0, 0, 0);
                    return;
                }
            case "SELECT" when st.Count > 2 && st[1].K == TK.Var && !st[1].T.StartsWith("@@") && st[2].Is("="):
                SelectAssign(st, sc, w, done);
                return;
            case "CREATE" when next == "TABLE":
                {
                    int open = st.FindIndex(x => x.Is("("));
                    var names = st.Skip(2).Take(open - 2).Where(x => x.IsIdent).ToList();
                    var name = names[^1].T;
                    Translator.Spelling[name.ToLowerInvariant()] = name;
                    Exec(Translator.TableDefinition(st, open, Translator.Ident(name), false, sc));
                    w.Done(done, 0, 0, 0);
                    return;
                }
        }
        string sql = Translator.ToPg(st, 0, st.Count, sc);
        if (_fmtOnly && !(f.Is("SELECT") || f.Is("(") || f.Is("WITH"))) return; // FMTONLY: only result shapes
        Query(sql, st, sc, w, done);
    }

    void Declare(List<Tok> st, Scope sc)
    {
        int i = 1;
        while (i < st.Count && st[i].K == TK.Var)
        {
            string name = st[i++].T;
            if (i < st.Count && st[i].Is("AS")) i++;
            if (i < st.Count && st[i].Is("TABLE"))
            {
                string table = "standin_tv" + Interlocked.Increment(ref s_tableVarCounter);
                Exec(Translator.TableDefinition(st, i + 1, table, true, sc));
                sc.Tables[name] = table;
                i = Lexer.Match(st, i + 1) + 1;
            }
            else
            {
                // The declared type is skipped but not applied: the variable keeps the type its
                // value evaluated to, and SET does the same. SQL Server converts every assignment
                // to the declared type.
                var (_, next) = TypeAt(st, i);
                i = next;
                object value = null;
                if (i < st.Count && st[i].Is("="))
                {
                    var commas = Lexer.TopCommas(st, i + 1, st.Count);
                    int end = commas.Count > 0 ? commas[0] : st.Count;
                    value = Evaluate(st, i + 1, end, sc);
                    i = end;
                }
                sc.Vars[name] = value;
            }
            if (i < st.Count && st[i].Is(",")) i++;
        }
    }

    void Set(List<Tok> st, Scope sc)
    {
        if (st.Count > 2 && st[1].K == TK.Var)
        {
            string name = st[1].T;
            if (!sc.Vars.ContainsKey(name)) throw new TsqlException(137, $"Must declare the scalar variable \"{name}\".");
            string op = st[2].T;
            object v = Evaluate(st, 3, st.Count, sc);
            // += always concatenates as text, even for numeric variables, which SQL Server would
            // add; any other compound operator, such as -=, simply stores the right-hand value.
            if (op == "+=") v = Literals.ToText(sc.Vars[name]) + Literals.ToText(v);
            sc.Vars[name] = v;
            return;
        }
        // SET options other than these three are accepted and have no effect here.
        bool on = st[^1].Is("ON");
        switch (st.Count > 1 ? st[1].U : "")
        {
            case "FMTONLY": _fmtOnly = on; break;
            case "NO_BROWSETABLE": _browse = on; break;
            case "NOCOUNT": _noCount = on; break;
        }
    }

    object Evaluate(List<Tok> st, int a, int b, Scope sc) => Scalar("SELECT " + Translator.ToPg(st, a, b, sc));

    void SelectAssign(List<Tok> st, Scope sc, TokenWriter w, byte done)
    {
        int from = st.Count, d = 0;
        for (int i = 1; i < st.Count; i++)
        {
            if (st[i].Is("(")) d++; else if (st[i].Is(")")) d--;
            else if (d == 0 && st[i].Is("FROM")) { from = i; break; }
        }
        var targets = new List<string>();
        var exprs = new List<string>();
        int s = 1;
        foreach (int e in Lexer.TopCommas(st, 1, from).Append(from))
        {
            if (st[s].K != TK.Var || !st[s + 1].Is("=")) throw new TsqlException(141, "A SELECT statement that assigns a value to a variable must not be combined with data-retrieval operations.");
            targets.Add(st[s].T);
            exprs.Add(Translator.ToPg(st, s + 2, e, sc));
            s = e + 1;
        }
        string sql = "SELECT " + string.Join(", ", exprs) + " " + Translator.ToPg(st, from, st.Count, sc);
        using var cmd = new NpgsqlCommand(sql, _pg) { CommandTimeout = 0 };
        using var rd = cmd.ExecuteReader();
        long n = 0;
        while (rd.Read())
        {
            n++;
            for (int i = 0; i < targets.Count; i++) sc.Vars[targets[i]] = rd.IsDBNull(i) ? null : rd.GetValue(i);
        }
        sc.RowCount = n;
        w.Done(done, _noCount ? 0 : TokenWriter.DoneCount, 0xC1, n);
    }

    // ---------------------------------------------------------------- PostgreSQL execution and result tokens

    void Exec(string sql)
    {
        using var cmd = new NpgsqlCommand(sql, _pg) { CommandTimeout = 0 };
        cmd.ExecuteNonQuery();
    }

    object Scalar(string sql)
    {
        using var cmd = new NpgsqlCommand(sql, _pg) { CommandTimeout = 0 };
        var v = cmd.ExecuteScalar();
        return v is DBNull ? null : v;
    }

    /// <summary>Runs a PostgreSQL statement and writes its result set or row count.</summary>
    void Query(string sql, List<Tok> stmt, Scope sc, TokenWriter w, byte done)
    {
        using var cmd = new NpgsqlCommand(sql, _pg) { CommandTimeout = 0 };
        ReadOnlyCollection<NpgsqlDbColumn> schema = null;
        var rows = new List<object[]>();
        long affected;
        using (var rd = cmd.ExecuteReader(_fmtOnly ? CommandBehavior.SchemaOnly : CommandBehavior.Default))
        {
            if (rd.FieldCount > 0)
            {
                schema = rd.GetColumnSchema();
                while (rd.Read())
                {
                    var v = new object[rd.FieldCount];
                    for (int i = 0; i < v.Length; i++) v[i] = rd.IsDBNull(i) ? null : rd.GetValue(i);
                    rows.Add(v);
                }
            }
            rd.Close();
            affected = rd.RecordsAffected;
        }
        string first = stmt == null ? "SELECT" : stmt[0].U;
        if (schema == null)
        {
            int cur = first switch { "INSERT" => 0xC3, "DELETE" => 0xC4, "UPDATE" => 0xC5, _ => 0 };
            sc.RowCount = Math.Max(0, affected);
            w.Done(done, cur != 0 && affected >= 0 && !_noCount ? TokenWriter.DoneCount : 0, cur, Math.Max(0, affected));
            return;
        }
        sc.RowCount = rows.Count;
        var selectNames = stmt == null ? null : Translator.SelectListNames(stmt);
        var cols = new List<Col>();
        for (int i = 0; i < schema.Count; i++) cols.Add(ColumnOf(schema[i], i, rows, Translator.ResultName(schema[i].ColumnName, selectNames, stmt)));
        MarkBitColumns(schema, cols);
        var tables = _browse ? BrowseInfo(schema, cols) : null;

        w.U8(0x81); w.U16(cols.Count);
        for (int i = 0; i < cols.Count; i++)
        {
            var c = cols[i];
            w.I32(0);
            w.U8((c.Nullable ? 1 : 0) | (c.Expression ? 0 : 0x08) | (c.Identity ? 0x10 : 0)); w.U8(0);
            c.WriteTypeInfo(w);
            w.BVarChar(c.Name);
        }
        if (tables != null)
        {
            if (tables.Count > 0)
            {
                var tw = new TokenWriter();
                foreach (var t in tables) { tw.U8(1); tw.UsVarChar(t); }
                w.U8(0xA4); w.U16(tw.Length); w.Raw(tw.ToArray());
            }
            var ci = new TokenWriter();
            for (int i = 0; i < cols.Count; i++)
            {
                var c = cols[i];
                ci.U8(i + 1); ci.U8(c.TableNum);
                ci.U8((c.Expression ? 0x04 : 0) | (c.Key ? 0x08 : 0) | (c.BaseName != null ? 0x20 : 0));
                if (c.BaseName != null) ci.BVarChar(c.BaseName);
            }
            w.U8(0xA5); w.U16(ci.Length); w.Raw(ci.ToArray());
        }
        foreach (var row in rows)
        {
            w.U8(0xD1);
            for (int i = 0; i < cols.Count; i++) cols[i].WriteValue(w, row[i]);
        }
        w.Done(done, _noCount ? 0 : TokenWriter.DoneCount, 0xC1, rows.Count);
    }

    static Col ColumnOf(NpgsqlDbColumn c, int ordinal, List<object[]> rows, string name)
    {
        var col = new Col { Name = name, Expression = c.TableOID == 0 };
        bool anyLonger(int chars) => rows.Any(r => r[ordinal] != null && Literals.ToText(r[ordinal]).Length > chars);
        switch (c.TypeOID)
        {
            case 21: col.Type = Col.IntN; col.Len = 2; break;
            case 23: col.Type = Col.IntN; col.Len = 4; break;
            case 20: col.Type = Col.IntN; col.Len = 8; break;
            case 16: col.Type = Col.BitN; col.Len = 1; break;
            case 700: col.Type = Col.FltN; col.Len = 4; break;
            case 701: col.Type = Col.FltN; col.Len = 8; break;
            case 1114: case 1184: case 1082: col.Type = Col.DateTimeN; col.Len = 8; break;
            case 2950: col.Type = Col.Guid; col.Len = 16; break;
            case 1700:
                col.Type = Col.DecN;
                if (c.NumericPrecision is int p && p > 0 && p <= 38) { col.Prec = (byte)p; col.Scale = (byte)(c.NumericScale ?? 0); }
                else
                {
                    col.Prec = 38;
                    col.Scale = (byte)Math.Min(18, rows.Select(r => r[ordinal] is decimal d ? (decimal.GetBits(d)[3] >> 16) & 0xFF : 0).DefaultIfEmpty(0).Max());
                }
                break;
            case 17:
                col.Type = Col.VarBinary;
                col.Len = rows.Any(r => r[ordinal] is byte[] b && b.Length > 8000) ? -1 : 8000;
                break;
            default:
                col.Type = Col.NVarChar;
                int size = c.ColumnSize is int s && s > 0 && (c.TypeOID == 1043 || c.TypeOID == 1042) ? s : 4000;
                col.Len = size > 4000 || anyLonger(size) ? -1 : size * 2;
                break;
        }
        return col;
    }

    /// <summary>Table columns declared bit (kept as the smallint domain standin_bit) go out as bit, as SQL Server sends them.</summary>
    void MarkBitColumns(ReadOnlyCollection<NpgsqlDbColumn> schema, List<Col> cols)
    {
        var oids = schema.Where(c => c.TypeOID == 21 && c.TableOID != 0).Select(c => c.TableOID).Distinct().ToList();
        if (oids.Count == 0) return;
        var bits = new HashSet<(uint, int)>();
        using (var cmd = new NpgsqlCommand("SELECT attrelid::bigint, attnum::int FROM pg_attribute WHERE atttypid = 'standin_bit'::regtype AND attrelid IN (" + string.Join(",", oids) + ")", _pg))
        using (var rd = cmd.ExecuteReader())
            while (rd.Read()) bits.Add(((uint)rd.GetInt64(0), rd.GetInt32(1)));
        for (int i = 0; i < cols.Count; i++)
            if (bits.Contains((schema[i].TableOID, schema[i].ColumnAttributeNumber ?? 0))) { cols[i].Type = Col.BitN; cols[i].Len = 1; }
    }

    /// <summary>Browse mode: base tables, key columns, nullability and identity from PostgreSQL's catalog.</summary>
    List<string> BrowseInfo(ReadOnlyCollection<NpgsqlDbColumn> schema, List<Col> cols)
    {
        var oids = schema.Select(c => c.TableOID).Where(o => o != 0).Distinct().ToList();
        var tables = new List<string>();
        if (oids.Count == 0) return tables;
        var info = new Dictionary<(uint, int), (string Table, string Column, bool NotNull, bool Identity, bool Key)>();
        string sql = "SELECT a.attrelid::bigint, a.attnum::int, c.relname::text, a.attname::text, a.attnotnull, " +
            "(a.attidentity <> '' OR coalesce(pg_get_expr(d.adbin, d.adrelid), '') LIKE 'nextval(%'), " +
            "EXISTS (SELECT 1 FROM pg_index i WHERE i.indrelid = a.attrelid AND i.indisprimary AND a.attnum = ANY (i.indkey::int2[])) " +
            "FROM pg_attribute a JOIN pg_class c ON c.oid = a.attrelid LEFT JOIN pg_attrdef d ON d.adrelid = a.attrelid AND d.adnum = a.attnum " +
            "WHERE a.attnum > 0 AND a.attrelid IN (" + string.Join(",", oids) + ")";
        using (var cmd = new NpgsqlCommand(sql, _pg))
        using (var rd = cmd.ExecuteReader())
            while (rd.Read())
                info[((uint)rd.GetInt64(0), rd.GetInt32(1))] = (rd.GetString(2), rd.GetString(3), rd.GetBoolean(4), rd.GetBoolean(5), rd.GetBoolean(6));
        for (int i = 0; i < cols.Count; i++)
        {
            var c = schema[i];
            if (c.TableOID == 0 || !info.TryGetValue((c.TableOID, c.ColumnAttributeNumber ?? 0), out var a)) { cols[i].Expression = true; continue; }
            string table = Translator.Spelling.TryGetValue(a.Table, out var ts) ? ts : a.Table;
            int n = tables.IndexOf(table);
            if (n < 0) { tables.Add(table); n = tables.Count - 1; }
            var col = cols[i];
            col.TableNum = n + 1; col.Expression = false; col.Key = a.Key; col.Nullable = !a.NotNull; col.Identity = a.Identity;
            string baseName = Translator.Spelling.TryGetValue(a.Column, out var cs) ? cs : a.Column;
            if (!string.Equals(baseName, col.Name, StringComparison.OrdinalIgnoreCase)) col.BaseName = baseName;
        }
        return tables;
    }
}
