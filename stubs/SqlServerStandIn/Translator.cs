// Stand-in for Microsoft SQL Server, used only for tests and examples on machines without SQL Server.
// It speaks TDS to Mono's SqlClient and translates every statement to PostgreSQL.
// This file: the T-SQL tokenizer, the split of a batch into statements, and the rewrite of a
// T-SQL statement into PostgreSQL SQL (names, types, functions, variables inlined as literals).
using System.Collections.Concurrent;
using System.Globalization;
using System.Text;

namespace SqlServerStandIn;

enum TK { Word, QIdent, Str, Num, Bin, Var, Op }

sealed class Tok
{
    public TK K; public string T; public int Pos;
    public string U => T.ToUpperInvariant();
    public bool Is(string s) => (K == TK.Word || K == TK.Op) && string.Equals(T, s, StringComparison.OrdinalIgnoreCase);
    public bool IsIdent => K == TK.Word || K == TK.QIdent;
    public override string ToString() => T;
}

/// <summary>An error reported to the client with a SQL Server error number.</summary>
sealed class TsqlException : Exception
{
    public readonly int Number;
    public TsqlException(int number, string message) : base(message) { Number = number; }
}

/// <summary>Variables and table variables of one batch (or procedure call).</summary>
sealed class Scope
{
    public readonly Dictionary<string, object> Vars = new(StringComparer.OrdinalIgnoreCase);
    public readonly Dictionary<string, string> Tables = new(StringComparer.OrdinalIgnoreCase);
    public long RowCount;
    public int TranCount;
    public bool Returned;
    public int ReturnStatus;
}

static class Lexer
{
    static readonly string[] TwoCharOps = { "<>", "!=", ">=", "<=", "!<", "!>", "+=", "-=", "*=", "/=", "||", "::" };

    public static List<Tok> Lex(string s)
    {
        var l = new List<Tok>();
        int i = 0, n = s.Length;
        char At(int k) => k < n ? s[k] : '\0';
        while (i < n)
        {
            char c = s[i];
            if (char.IsWhiteSpace(c)) { i++; continue; }
            if (c == '-' && At(i + 1) == '-') { while (i < n && s[i] != '\n') i++; continue; }
            if (c == '/' && At(i + 1) == '*') { int e = s.IndexOf("*/", i + 2, StringComparison.Ordinal); i = e < 0 ? n : e + 2; continue; }
            int st = i;
            if ((c == 'N' || c == 'n') && At(i + 1) == '\'') { i++; c = '\''; }
            if (c == '\'' || c == '[' || c == '"')
            {
                char close = c == '[' ? ']' : c;
                var sb = new StringBuilder();
                i++;
                while (true)
                {
                    if (i >= n) throw new TsqlException(105, "Unclosed quotation mark after the character string '" + sb + "'.");
                    if (s[i] == close) { if (At(i + 1) == close) { sb.Append(close); i += 2; continue; } i++; break; }
                    sb.Append(s[i++]);
                }
                l.Add(new Tok { K = c == '\'' ? TK.Str : TK.QIdent, T = sb.ToString(), Pos = st });
                continue;
            }
            if (c == '0' && (At(i + 1) == 'x' || At(i + 1) == 'X'))
            {
                i += 2;
                while (i < n && Uri.IsHexDigit(s[i])) i++;
                l.Add(new Tok { K = TK.Bin, T = s.Substring(st + 2, i - st - 2), Pos = st });
                continue;
            }
            if (char.IsDigit(c) || (c == '.' && char.IsDigit(At(i + 1))))
            {
                while (i < n && (char.IsDigit(s[i]) || s[i] == '.')) i++;
                if ((At(i) == 'e' || At(i) == 'E') && (char.IsDigit(At(i + 1)) || ((At(i + 1) == '-' || At(i + 1) == '+') && char.IsDigit(At(i + 2)))))
                {
                    i += 2;
                    while (i < n && char.IsDigit(s[i])) i++;
                }
                l.Add(new Tok { K = TK.Num, T = s.Substring(st, i - st), Pos = st });
                continue;
            }
            if (c == '@' || char.IsLetter(c) || c == '_' || c == '#')
            {
                i++;
                if (c == '@' && At(i) == '@') i++;
                while (i < n && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '$' || s[i] == '#' || s[i] == '@')) i++;
                l.Add(new Tok { K = c == '@' ? TK.Var : TK.Word, T = s.Substring(st, i - st), Pos = st });
                continue;
            }
            string two = i + 1 < n ? s.Substring(i, 2) : "";
            if (Array.IndexOf(TwoCharOps, two) >= 0) { l.Add(new Tok { K = TK.Op, T = two, Pos = st }); i += 2; continue; }
            l.Add(new Tok { K = TK.Op, T = c.ToString(), Pos = st });
            i++;
        }
        return l;
    }

    static readonly HashSet<string> Starters = new(StringComparer.OrdinalIgnoreCase)
    { "SELECT", "INSERT", "UPDATE", "DELETE", "DECLARE", "SET", "CREATE", "DROP", "ALTER", "TRUNCATE", "EXEC", "EXECUTE",
      "PRINT", "USE", "BEGIN", "COMMIT", "ROLLBACK", "RETURN", "GRANT", "IF", "WHILE" };

    /// <summary>Splits a batch into statements: at ';' and where a new statement starts, as SQL Server does.</summary>
    public static List<List<Tok>> Split(List<Tok> t)
    {
        var res = new List<List<Tok>>();
        var cur = new List<Tok>();
        int depth = 0;
        foreach (var k in t)
        {
            if (depth == 0 && k.Is(";")) { if (cur.Count > 0) res.Add(cur); cur = new List<Tok>(); continue; }
            if (depth == 0 && k.K == TK.Word && cur.Count > 0 && StartsStatement(k, cur)) { res.Add(cur); cur = new List<Tok>(); }
            if (k.Is("(")) depth++; else if (k.Is(")")) depth = Math.Max(0, depth - 1);
            cur.Add(k);
        }
        if (cur.Count > 0) res.Add(cur);
        return res;
    }

    public static bool IsProcDefinition(List<Tok> cur) =>
        (cur[0].Is("CREATE") || cur[0].Is("ALTER")) && cur.Take(4).Any(x => x.Is("PROC") || x.Is("PROCEDURE") || x.Is("FUNCTION") || x.Is("TRIGGER") || x.Is("VIEW"));

    static bool StartsStatement(Tok k, List<Tok> cur)
    {
        if (!Starters.Contains(k.T)) return false;
        var first = cur[0]; var prev = cur[^1];
        if (IsProcDefinition(cur) || first.Is("WITH")) return false;
        if (prev.Is("(") || prev.Is("ON") || prev.Is("FOR") || prev.Is("UNION") || prev.Is("ALL") || prev.Is("EXCEPT") || prev.Is("INTERSECT")) return false;
        if (k.Is("SELECT") && first.Is("INSERT") && !HasTopLevel(cur, "SELECT", "VALUES")) return false;
        if (k.Is("SET") && (prev.Is("DELETE") || prev.Is("UPDATE"))) return false;
        if (k.Is("SET") && first.Is("UPDATE") && !HasTopLevel(cur, "SET")) return false;
        if (first.Is("GRANT") && !k.Is("GRANT")) return false;
        return true;
    }

    static bool HasTopLevel(List<Tok> cur, params string[] words)
    {
        int d = 0;
        foreach (var x in cur)
        {
            if (x.Is("(")) d++; else if (x.Is(")")) d--;
            else if (d == 0 && words.Any(x.Is)) return true;
        }
        return false;
    }

    /// <summary>Index of the ')' matching the '(' at i.</summary>
    public static int Match(List<Tok> t, int i)
    {
        int d = 0;
        for (int j = i; j < t.Count; j++)
        {
            if (t[j].Is("(")) d++;
            else if (t[j].Is(")") && --d == 0) return j;
        }
        throw new TsqlException(102, "Incorrect syntax near '('.");
    }

    /// <summary>Positions of the commas at the top level of t[a..b).</summary>
    public static List<int> TopCommas(List<Tok> t, int a, int b)
    {
        var r = new List<int>();
        int d = 0;
        for (int j = a; j < b; j++)
        {
            if (t[j].Is("(")) d++; else if (t[j].Is(")")) d--;
            else if (d == 0 && t[j].Is(",")) r.Add(j);
        }
        return r;
    }
}

/// <summary>SQL literals for values; every value goes to PostgreSQL untyped, as SQL Server converts implicitly.</summary>
static class Literals
{
    public static string Quote(string s) => "'" + s.Replace("'", "''") + "'";

    public static string Sql(object v) => v switch
    {
        null or DBNull => "NULL",
        byte[] b => "'\\x" + Convert.ToHexString(b) + "'",
        _ => Quote(ToText(v)),
    };

    public static string ToText(object v) => v switch
    {
        string s => s,
        bool b => b ? "1" : "0",
        DateTime d => d.ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture).TrimEnd('.'),
        DateTimeOffset o => o.ToString("yyyy-MM-dd HH:mm:ss.FFFFFFFzzz", CultureInfo.InvariantCulture),
        double x => x.ToString("R", CultureInfo.InvariantCulture),
        float x => x.ToString("R", CultureInfo.InvariantCulture),
        byte[] b => "0x" + Convert.ToHexString(b),
        IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
        _ => v.ToString(),
    };
}

/// <summary>Rewrites T-SQL tokens into PostgreSQL text.</summary>
sealed class Translator
{
    /// <summary>Spelling of table and column names as the CREATE TABLE statements wrote them, by lower-case name.</summary>
    public static readonly ConcurrentDictionary<string, string> Spelling = new();

    // Words PostgreSQL reserves that T-SQL does not: always column or table names in T-SQL text.
    static readonly HashSet<string> AlwaysQuote = new(StringComparer.OrdinalIgnoreCase)
    { "LIMIT", "ANALYSE", "ANALYZE", "ARRAY", "ASYMMETRIC", "BOTH", "CONCURRENTLY", "DEFERRABLE", "DO", "FREEZE", "ILIKE",
      "INITIALLY", "LATERAL", "LEADING", "LOCALTIME", "LOCALTIMESTAMP", "NOTNULL", "PLACING", "RETURNING", "SIMILAR",
      "SYMMETRIC", "TRAILING", "VARIADIC", "VERBOSE", "WINDOW", "ONLY", "OFFSET" };
    static readonly HashSet<string> TableHints = new(StringComparer.OrdinalIgnoreCase)
    { "NOLOCK", "ROWLOCK", "UPDLOCK", "HOLDLOCK", "READUNCOMMITTED", "READCOMMITTED", "TABLOCK", "PAD_INDEX", "STATISTICS_NORECOMPUTE",
      "IGNORE_DUP_KEY", "ALLOW_ROW_LOCKS", "ALLOW_PAGE_LOCKS", "FILLFACTOR", "DATA_COMPRESSION", "OPTIMIZE_FOR_SEQUENTIAL_KEY" };

    readonly List<Tok> _t;
    readonly Scope _sc;
    readonly StringBuilder _sb = new();

    Translator(List<Tok> t, Scope sc) { _t = t; _sc = sc; }

    public static string ToPg(List<Tok> t, int a, int b, Scope sc)
    {
        var tr = new Translator(t, sc);
        tr.Emit(a, b);
        return tr._sb.ToString();
    }

    public static string Ident(string name)
    {
        var l = name.ToLowerInvariant();
        return "\"" + l.Replace("\"", "\"\"") + "\"";
    }

    void Out(string s)
    {
        if (_sb.Length > 0 && _sb[^1] != '.' && _sb[^1] != '(' && s != "." && s != ")" && s != ",") _sb.Append(' ');
        _sb.Append(s);
    }

    void Emit(int a, int b)
    {
        int depth = 0, keyDepth = -1;
        bool keyPending = false;
        var tops = new List<(int Depth, string N)>();
        void FlushTop(int d)
        {
            for (int x = tops.Count - 1; x >= 0; x--)
                if (tops[x].Depth == d) { Out("LIMIT " + tops[x].N); tops.RemoveAt(x); }
        }
        for (int i = a; i < b; i++)
        {
            var k = _t[i];
            var nx = i + 1 < b ? _t[i + 1] : null;
            switch (k.K)
            {
                case TK.Str: Out(Literals.Quote(k.T)); continue;
                case TK.Num: Out(k.T); continue;
                case TK.Bin: Out("'\\x" + k.T + "'::bytea"); continue;
                case TK.Var: Out(VarSql(k.T)); continue;
                case TK.QIdent:
                    if (k.U == "DBO" && nx != null && nx.Is(".")) { i++; continue; }
                    Out(Ident(k.T));
                    continue;
                case TK.Op:
                    if (k.T == "(") { depth++; if (keyPending) { keyDepth = depth; keyPending = false; } Out("("); }
                    else if (k.T == ")") { FlushTop(depth); if (keyDepth == depth) keyDepth = -1; depth--; Out(")"); }
                    else Out(k.T == "!<" ? ">=" : k.T == "!>" ? "<=" : k.T);
                    continue;
            }
            bool call = nx != null && nx.Is("(");
            switch (k.U)
            {
                case "ISNULL" when call: Out("COALESCE"); continue;
                case "SCOPE_IDENTITY" when call: Out("lastval"); continue;
                case "SUM" when call: Out("standin_sum"); continue; // int for int and smallint, as SQL Server sums
                case "CONVERT" when call:
                    {
                        int j = Lexer.Match(_t, i + 1);
                        var commas = Lexer.TopCommas(_t, i + 2, j);
                        if (commas.Count == 0) throw new TsqlException(102, "Incorrect syntax near 'CONVERT'.");
                        // Only the type and the expression are translated; a third CONVERT
                        // argument, the style that SQL Server uses to format dates and numbers, is
                        // dropped.
                        int eEnd = commas.Count > 1 ? commas[1] : j;
                        Out("CAST("); Emit(commas[0] + 1, eEnd); Out("AS"); Out(MapType(i + 2, commas[0])); Out(")");
                        i = j;
                        continue;
                    }
                case "CAST" when call:
                    {
                        int j = Lexer.Match(_t, i + 1), asAt = -1, d = 0;
                        for (int x = i + 2; x < j; x++)
                        {
                            if (_t[x].Is("(")) d++; else if (_t[x].Is(")")) d--;
                            else if (d == 0 && _t[x].Is("AS")) asAt = x;
                        }
                        if (asAt < 0) throw new TsqlException(102, "Incorrect syntax near 'CAST'.");
                        Out("CAST("); Emit(i + 2, asAt); Out("AS"); Out(MapType(asAt + 1, j)); Out(")");
                        i = j;
                        continue;
                    }
                case "COUNT" when call:
                case "COUNT_BIG" when call:
                    {
                        int j = Lexer.Match(_t, i + 1);
                        Out("CAST(COUNT("); Emit(i + 2, j); Out(k.U == "COUNT" ? ") AS integer)" : ") AS bigint)");
                        i = j;
                        continue;
                    }
                case "TOP" when nx != null:
                    {
                        string n;
                        if (call) { int j = Lexer.Match(_t, i + 1); n = ToPg(_t, i + 2, j, _sc); i = j; }
                        else { n = nx.K == TK.Var ? VarSql(nx.T) : nx.T; i++; }
                        // PERCENT is skipped, so TOP n PERCENT returns n rows here, where SQL
                        // Server returns n percent of the rows.
                        if (i + 1 < b && _t[i + 1].Is("PERCENT")) i++;
                        tops.Add((depth, n));
                        continue;
                    }
                case "DBO" when nx != null && nx.Is("."): i++; continue;
                case "INSERT" when nx != null && !nx.Is("INTO"): Out("INSERT INTO"); continue;
                case "DELETE" when nx != null && !nx.Is("FROM") && !(i > a && _t[i - 1].Is("ON")): Out("DELETE FROM"); continue;
                case "CLUSTERED": case "NONCLUSTERED": case "ROWGUIDCOL": continue;
                // The word after COLLATE is dropped, so no collation named in the statement
                // applies, unlike SQL Server.
                case "COLLATE": case "TEXTIMAGE_ON": i++; continue;
                case "ON" when nx != null && nx.IsIdent && nx.U == "PRIMARY" && !(i + 2 < b && _t[i + 2].Is("KEY")): i++; continue;
                case "WITH" when call && i + 2 < b && TableHints.Contains(_t[i + 2].T): i = Lexer.Match(_t, i + 1); continue;
                case "IDENTITY":
                    if (call) i = Lexer.Match(_t, i + 1);
                    Out("GENERATED BY DEFAULT AS IDENTITY");
                    continue;
                case "PRIMARY": case "UNIQUE": keyPending = true; Out(k.T); continue;
                case "ASC": case "DESC": if (keyDepth == depth && depth > 0) continue; Out(k.T); continue;
                case "GETDATE" when call: Out("getdate"); continue;
                // LIKE is refused on the case-insensitive collation: ILIKE on the default one instead.
                case "LIKE": Out("COLLATE \"default\" ILIKE"); continue;
                // ILIKE is case-insensitive under any collation and takes [ and ] literally, while
                // T-SQL LIKE reads [a-z] and [^a] as character sets.
                case "NOT" when nx != null && nx.Is("LIKE"): Out("COLLATE \"default\" NOT ILIKE"); i++; continue;
            }
            Out(AlwaysQuote.Contains(k.T) ? Ident(k.T) : k.T);
        }
        FlushTop(depth);
    }

    string VarSql(string name)
    {
        // @@ERROR is always 0 here, where SQL Server gives the error number of the previous
        // statement.
        if (name.StartsWith("@@"))
            return name.ToUpperInvariant() switch
            {
                "@@IDENTITY" => "lastval()",
                "@@ROWCOUNT" => _sc.RowCount.ToString(CultureInfo.InvariantCulture),
                "@@ERROR" => "0",
                "@@TRANCOUNT" => _sc.TranCount.ToString(CultureInfo.InvariantCulture),
                "@@SPID" => "pg_backend_pid()",
                "@@VERSION" => "version()",
                _ => throw new TsqlException(195, $"'{name}' is not a recognized built-in function name."),
            };
        if (_sc.Tables.TryGetValue(name, out var table)) return table;
        if (_sc.Vars.TryGetValue(name, out var v)) return Literals.Sql(v);
        throw new TsqlException(137, $"Must declare the scalar variable \"{name}\".");
    }

    /// <summary>The PostgreSQL type for the T-SQL type written in t[a..b).</summary>
    string MapType(int a, int b)
    {
        if (a >= b) throw new TsqlException(102, "Incorrect syntax: type expected.");
        var args = new List<string>();
        if (a + 1 < b && _t[a + 1].Is("("))
            for (int j = a + 2; j < b && !_t[j].Is(")"); j++)
                if (!_t[j].Is(",")) args.Add(_t[j].T);
        return MapTypeName(_t[a].T, args);
    }

    public static string MapTypeName(string name, List<string> args)
    {
        string a0 = args.Count > 0 ? args[0] : null;
        bool max = string.Equals(a0, "max", StringComparison.OrdinalIgnoreCase);
        switch (name.ToLowerInvariant())
        {
            case "int": case "integer": return "integer";
            case "bigint": return "bigint";
            // tinyint becomes smallint, so values below 0 or above 255 are stored here, where SQL
            // Server rejects them.
            case "smallint": case "tinyint": return "smallint";
            case "bit": return "standin_bit";
            case "decimal": case "numeric": case "dec": return args.Count > 0 ? $"numeric({string.Join(",", args)})" : "numeric(18,0)";
            case "money": return "numeric(19,4)";
            case "smallmoney": return "numeric(10,4)";
            case "float": return a0 != null && int.TryParse(a0, out var fp) && fp <= 24 ? "real" : "double precision";
            case "double": return "double precision";
            case "real": return "real";
            case "char": case "nchar": case "character": return max ? "text" : $"char({a0 ?? "1"})";
            // A varchar or nvarchar with no length is unbounded here, while SQL Server takes it as
            // length 1 in a declaration and 30 in CAST or CONVERT.
            case "varchar": case "nvarchar": return max || a0 == null ? "varchar" : $"varchar({a0})";
            case "text": case "ntext": case "xml": case "sql_variant": return "text";
            case "sysname": return "varchar(128)";
            // timestamp(3) keeps whole milliseconds, while SQL Server rounds datetime to steps of
            // .000, .003 and .007 seconds.
            case "datetime": return "timestamp(3)";
            case "smalldatetime": return "timestamp(0)";
            // The precision is capped at 6, so datetime2(7) keeps microseconds here instead of the
            // 100-nanosecond units SQL Server keeps.
            case "datetime2": return a0 != null && int.TryParse(a0, out var dp) ? $"timestamp({Math.Min(6, dp)})" : "timestamp";
            case "date": return "date";
            case "time": return "time";
            case "datetimeoffset": return "timestamptz";
            case "binary": case "varbinary": case "image": case "timestamp": case "rowversion": return "bytea";
            case "uniqueidentifier": return "uuid";
            default: return args.Count > 0 ? $"{name}({string.Join(",", args)})" : name;
        }
    }

    /// <summary>CREATE TABLE (or a table variable): column types translated, character columns given the case-insensitive
    /// collation standin_ci, names remembered with their spelling.</summary>
    public static string TableDefinition(List<Tok> t, int open, string pgName, bool temp, Scope sc)
    {
        int close = Lexer.Match(t, open);
        var parts = new List<string>();
        int s = open + 1;
        foreach (int e in Lexer.TopCommas(t, open + 1, close).Append(close))
        {
            if (s >= e) { s = e + 1; continue; }
            var f = t[s];
            if (f.K == TK.Word && (f.Is("CONSTRAINT") || f.Is("PRIMARY") || f.Is("UNIQUE") || f.Is("FOREIGN") || f.Is("CHECK") || f.Is("INDEX")))
                parts.Add(ToPg(t, s, e, sc));
            else
            {
                Spelling[f.T.ToLowerInvariant()] = f.T;
                int typeEnd = s + 2;
                if (typeEnd < e && t[typeEnd].Is("(")) typeEnd = Lexer.Match(t, typeEnd) + 1;
                var tr = new Translator(t, sc);
                string type = tr.MapType(s + 1, Math.Min(typeEnd, e));
                if (type.StartsWith("varchar") || type.StartsWith("char(") || type == "text") type += " COLLATE standin_ci";
                parts.Add(Ident(f.T) + " " + type + " " + ToPg(t, Math.Min(typeEnd, e), e, sc));
            }
            s = e + 1;
        }
        return (temp ? "CREATE TEMP TABLE " : "CREATE TABLE ") + pgName + " (" + string.Join(", ", parts) + ")";
    }

    /// <summary>Select-list names, in the spelling the statement uses (later ones win).</summary>
    public static Dictionary<string, string> SelectListNames(List<Tok> t)
    {
        var r = new Dictionary<string, string>();
        bool inList = false;
        int depth = 0;
        var stack = new Stack<(int Depth, bool InList)>();
        for (int i = 0; i < t.Count; i++)
        {
            var k = t[i];
            if (k.Is("(")) { stack.Push((depth, inList)); depth++; inList = false; continue; }
            if (k.Is(")")) { depth--; if (stack.Count > 0) inList = stack.Pop().InList; continue; }
            if (k.Is("SELECT")) { inList = true; continue; }
            if (k.Is("FROM") || k.Is("INTO") || k.Is("WHERE") || k.Is("UNION") || k.Is("ORDER") || k.Is("GROUP")) { inList = false; continue; }
            if (inList && k.IsIdent && !(i + 1 < t.Count && t[i + 1].Is("(")) && !(k.K == TK.Word && NonNames.Contains(k.T)))
                r[k.T.ToLowerInvariant()] = k.T;
        }
        return r;
    }

    static readonly HashSet<string> NonNames = new(StringComparer.OrdinalIgnoreCase)
    { "AS", "DISTINCT", "CASE", "WHEN", "THEN", "ELSE", "END", "NULL", "AND", "OR", "NOT", "IS", "IN", "LIKE", "TOP", "ALL", "EXISTS", "BETWEEN", "PERCENT" };

    static readonly HashSet<string> Unnamed = new() { "standin_sum", "int2", "int4", "int8", "numeric", "float4", "float8", "varchar", "bpchar", "text", "bool", "timestamp", "timestamptz", "date", "time", "bytea", "uuid" };

    /// <summary>The name SQL Server would give a result column that PostgreSQL named pgName.</summary>
    public static string ResultName(string pgName, Dictionary<string, string> selectNames, List<Tok> stmt)
    {
        if (pgName == "?column?") return "";
        if (pgName.Any(char.IsUpper)) return pgName;
        if (selectNames != null && selectNames.TryGetValue(pgName, out var s)) return s;
        if (Spelling.TryGetValue(pgName, out s)) return s;
        if (Unnamed.Contains(pgName)) return "";
        if (stmt != null)
            for (int i = 0; i < stmt.Count; i++)
                if (stmt[i].IsIdent && string.Equals(stmt[i].T, pgName, StringComparison.OrdinalIgnoreCase))
                    return i + 1 < stmt.Count && stmt[i + 1].Is("(") ? "" : stmt[i].T;
        return pgName;
    }
}
