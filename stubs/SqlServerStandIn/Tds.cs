// Stand-in for Microsoft SQL Server, used only for tests and examples on machines without SQL Server.
// It speaks TDS to Mono's SqlClient and translates every statement to PostgreSQL.
// This file: TDS packets, token writing, and the byte formats of column types and parameter values.
using System.Globalization;
using System.Net.Sockets;
using System.Numerics;
using System.Text;

namespace SqlServerStandIn;

/// <summary>Reads and writes TDS packets; messages are joined and split at the packet size.</summary>
sealed class TdsConnection
{
    readonly NetworkStream _s;
    public int PacketSize = 4096;
    byte _packetId;

    public TdsConnection(NetworkStream s) { _s = s; }

    /// <summary>Reads one whole message (packets up to the EOM bit). Null at end of stream.</summary>
    public (byte Type, byte Status, byte[] Data)? ReadMessage()
    {
        var data = new MemoryStream();
        byte type = 0, status = 0;
        bool first = true;
        while (true)
        {
            var hdr = ReadExact(8);
            if (hdr == null) return null;
            if (first) { type = hdr[0]; status = hdr[1]; first = false; }
            int len = (hdr[2] << 8) | hdr[3];
            var body = ReadExact(len - 8);
            if (body == null) return null;
            data.Write(body);
            if ((hdr[1] & 1) != 0) return (type, status, data.ToArray());
        }
    }

    byte[] ReadExact(int n)
    {
        var b = new byte[n];
        int got = 0;
        while (got < n)
        {
            int r = _s.Read(b, got, n - got);
            if (r <= 0) return null;
            got += r;
        }
        return b;
    }

    public void WriteMessage(byte type, byte[] payload)
    {
        int chunk = PacketSize - 8, pos = 0;
        do
        {
            int n = Math.Min(chunk, payload.Length - pos);
            bool last = pos + n >= payload.Length;
            var p = new byte[n + 8];
            p[0] = type; p[1] = (byte)(last ? 1 : 0);
            p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8);
            p[6] = ++_packetId;
            Buffer.BlockCopy(payload, pos, p, 8, n);
            _s.Write(p, 0, p.Length);
            pos += n;
        } while (pos < payload.Length);
        _s.Flush();
    }
}

/// <summary>Little-endian reader over a request payload.</summary>
sealed class PayloadReader
{
    readonly byte[] _b;
    public int Pos;
    public PayloadReader(byte[] b, int pos = 0) { _b = b; Pos = pos; }
    public bool More => Pos < _b.Length;
    public byte Peek() => _b[Pos];
    public byte U8() => _b[Pos++];
    public ushort U16() { var v = BitConverter.ToUInt16(_b, Pos); Pos += 2; return v; }
    public int I32() { var v = BitConverter.ToInt32(_b, Pos); Pos += 4; return v; }
    public uint U32() { var v = BitConverter.ToUInt32(_b, Pos); Pos += 4; return v; }
    public ulong U64() { var v = BitConverter.ToUInt64(_b, Pos); Pos += 8; return v; }
    public byte[] Bytes(int n) { var v = new byte[n]; Buffer.BlockCopy(_b, Pos, v, 0, n); Pos += n; return v; }
    public string Ucs2(int chars) { var s = Encoding.Unicode.GetString(_b, Pos, chars * 2); Pos += chars * 2; return s; }
    public void SkipAllHeaders() { if (_b.Length - Pos >= 4) { int total = BitConverter.ToInt32(_b, Pos); if (total >= 4 && total <= _b.Length - Pos) Pos += total; } }
}

/// <summary>Builds a response: a stream of tokens, little-endian.</summary>
sealed class TokenWriter
{
    readonly MemoryStream _m = new();
    int _lastDone = -1;
    public byte[] ToArray() => _m.ToArray();
    public int Length => (int)_m.Length;
    public void U8(int v) => _m.WriteByte((byte)v);
    public void U16(int v) { U8(v); U8(v >> 8); }
    public void I32(int v) => _m.Write(BitConverter.GetBytes(v));
    public void I64(long v) => _m.Write(BitConverter.GetBytes(v));
    public void Raw(byte[] b) => _m.Write(b);
    public void Ucs2(string s) => _m.Write(Encoding.Unicode.GetBytes(s));
    public void BVarChar(string s) { s ??= ""; U8(s.Length); Ucs2(s); }
    public void UsVarChar(string s) { s ??= ""; U16(s.Length); Ucs2(s); }

    public const int DoneMore = 0x1, DoneError = 0x2, DoneInXact = 0x4, DoneCount = 0x10, DoneAttn = 0x20;
    public const byte TokDone = 0xFD, TokDoneProc = 0xFE, TokDoneInProc = 0xFF;

    /// <summary>A DONE-family token; DONE_MORE is set now and cleared on the last one by Finish.</summary>
    public void Done(byte token, int status, int curCmd, long count)
    {
        U8(token);
        _lastDone = Length;
        U16(status | DoneMore); U16(curCmd); I64(count);
    }

    /// <summary>Makes the response end with a final DONE (or DONEPROC) token.</summary>
    public void Finish(byte token = TokDone)
    {
        if (_lastDone < 0 || _lastDone + 12 != Length) Done(token, 0, 0, 0);
        var buf = _m.GetBuffer();
        buf[_lastDone] &= unchecked((byte)~DoneMore);
    }

    public void Error(int number, string message, int cls = 16, string proc = "")
    {
        var w = new TokenWriter();
        // Every error token names the server StandIn and gives line number 1, where SQL Server
        // sends its own server name and the line of the batch that failed.
        w.I32(number); w.U8(1); w.U8(cls); w.UsVarChar(message); w.BVarChar("StandIn"); w.BVarChar(proc); w.I32(1);
        U8(0xAA); U16(w.Length); Raw(w.ToArray());
    }

    public void EnvChange(int type, string newValue, string oldValue)
    {
        var w = new TokenWriter();
        w.U8(type); w.BVarChar(newValue); w.BVarChar(oldValue);
        U8(0xE3); U16(w.Length); Raw(w.ToArray());
    }

    public void EnvChangeBinary(int type, byte[] newValue, byte[] oldValue)
    {
        U8(0xE3); U16(3 + newValue.Length + oldValue.Length);
        U8(type); U8(newValue.Length); Raw(newValue); U8(oldValue.Length); Raw(oldValue);
    }
}

/// <summary>One result column (or output parameter) as sent to the client.</summary>
sealed class Col
{
    public const byte IntN = 0x26, BitN = 0x68, FltN = 0x6D, DecN = 0x6A, DateTimeN = 0x6F, Guid = 0x24, NVarChar = 0xE7, VarBinary = 0xA5;
    public string Name = "";
    public byte Type = NVarChar;
    public int Len = 8000;               // bytes; -1 = (max), sent as PLP
    public byte Prec, Scale;
    public bool Nullable = true, Identity, Key, Expression = true;
    public int TableNum;
    public string BaseName;

    // Chinese_PRC_CI_AS (LCID 0x0804, code page 936): the collation given to the client.
    public static readonly byte[] Collation = { 0x04, 0x08, 0xD0, 0x00, 0x00 };

    public void WriteTypeInfo(TokenWriter w)
    {
        w.U8(Type);
        switch (Type)
        {
            case DecN: w.U8(17); w.U8(Prec); w.U8(Scale); break;
            // Every NVARCHAR column is described with the one fixed collation below, where SQL
            // Server sends the collation of that column.
            case NVarChar: w.U16(Len < 0 ? 0xFFFF : Len); w.Raw(Collation); break;
            case VarBinary: w.U16(Len < 0 ? 0xFFFF : Len); break;
            default: w.U8(Len); break;
        }
    }

    public void WriteValue(TokenWriter w, object v)
    {
        bool isNull = v == null || v is DBNull;
        switch (Type)
        {
            case IntN:
                if (isNull) { w.U8(0); break; }
                long x = Convert.ToInt64(v, CultureInfo.InvariantCulture);
                w.U8(Len);
                if (Len == 1) w.U8((byte)x); else if (Len == 2) w.U16((int)x); else if (Len == 4) w.I32((int)x); else w.I64(x);
                break;
            case BitN:
                if (isNull) { w.U8(0); break; }
                w.U8(1); w.U8(Convert.ToBoolean(v, CultureInfo.InvariantCulture) ? 1 : 0);
                break;
            case FltN:
                if (isNull) { w.U8(0); break; }
                w.U8(Len);
                if (Len == 4) w.Raw(BitConverter.GetBytes(Convert.ToSingle(v, CultureInfo.InvariantCulture)));
                else w.Raw(BitConverter.GetBytes(Convert.ToDouble(v, CultureInfo.InvariantCulture)));
                break;
            case DecN:
                if (isNull) { w.U8(0); break; }
                WriteDecimal(w, Convert.ToDecimal(v, CultureInfo.InvariantCulture), Scale);
                break;
            case DateTimeN:
                if (isNull) { w.U8(0); break; }
                var dt = v is DateTimeOffset o ? o.LocalDateTime : v is DateOnly d ? d.ToDateTime(TimeOnly.MinValue) : Convert.ToDateTime(v, CultureInfo.InvariantCulture);
                int days = (dt.Date - new DateTime(1900, 1, 1)).Days;
                long t = (dt.TimeOfDay.Ticks * 3 + 50000) / 100000;
                if (t >= 300L * 86400) { days++; t = 0; }
                w.U8(8); w.I32(days); w.I32((int)t);
                break;
            case Guid:
                if (isNull) { w.U8(0); break; }
                w.U8(16); w.Raw((v is System.Guid g ? g : System.Guid.Parse(v.ToString())).ToByteArray());
                break;
            default:
                byte[] b = isNull ? null : Type == VarBinary ? (v as byte[] ?? Encoding.UTF8.GetBytes(Literals.ToText(v))) : Encoding.Unicode.GetBytes(Literals.ToText(v));
                if (Len < 0)
                {
                    if (b == null) { w.I64(-1); break; }
                    w.I64(b.Length);
                    if (b.Length > 0) { w.I32(b.Length); w.Raw(b); }
                    w.I32(0);
                }
                else if (b == null) w.U16(0xFFFF);
                else { w.U16(b.Length); w.Raw(b); }
                break;
        }
    }

    static void WriteDecimal(TokenWriter w, decimal d, int scale)
    {
        if (scale <= 28) d = Math.Round(d, scale, MidpointRounding.AwayFromZero);
        int[] bits = decimal.GetBits(d);
        int sc = (bits[3] >> 16) & 0xFF;
        var m = ((BigInteger)(uint)bits[2] << 64) | ((BigInteger)(uint)bits[1] << 32) | (uint)bits[0];
        if (sc < scale) m *= BigInteger.Pow(10, scale - sc); else if (sc > scale) m /= BigInteger.Pow(10, sc - scale);
        var mb = m.ToByteArray();
        var buf = new byte[16];
        Buffer.BlockCopy(mb, 0, buf, 0, Math.Min(16, mb.Length));
        w.U8(17); w.U8(bits[3] < 0 ? 0 : 1); w.Raw(buf);
    }

    /// <summary>Column type for a T-SQL type name, used for output parameters.</summary>
    public static Col ForTsqlType(string type, int len, int prec, int scale)
    {
        switch (type.ToLowerInvariant())
        {
            case "tinyint": return new Col { Type = IntN, Len = 1 };
            case "smallint": return new Col { Type = IntN, Len = 2 };
            case "int": case "integer": return new Col { Type = IntN, Len = 4 };
            case "bigint": return new Col { Type = IntN, Len = 8 };
            case "bit": return new Col { Type = BitN, Len = 1 };
            case "real": return new Col { Type = FltN, Len = 4 };
            case "float": return new Col { Type = FltN, Len = 8 };
            case "decimal": case "numeric": return new Col { Type = DecN, Prec = (byte)(prec > 0 ? prec : 18), Scale = (byte)scale };
            case "money": case "smallmoney": return new Col { Type = DecN, Prec = 19, Scale = 4 };
            case "datetime": case "smalldatetime": case "datetime2": case "date": return new Col { Type = DateTimeN, Len = 8 };
            case "uniqueidentifier": return new Col { Type = Guid, Len = 16 };
            case "binary": case "varbinary": case "image": return new Col { Type = VarBinary, Len = len > 0 && len <= 8000 ? len : -1 };
            default: return new Col { Type = NVarChar, Len = len > 0 && len <= 4000 ? len * 2 : -1 };
        }
    }
}

/// <summary>RPC parameter values as the client sends them (TYPE_INFO then value).</summary>
static class ParamReader
{
    public static object Read(PayloadReader r)
    {
        byte type = r.U8();
        switch (type)
        {
            case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24: // INTN BITN FLTN MONEYN DATETIMN GUID
            case 0x30: case 0x34: case 0x38: case 0x7F: case 0x32: case 0x3E: case 0x3B: case 0x3D: case 0x3A: case 0x3C: case 0x7A:
                {
                    int fixedLen = type switch { 0x30 => 1, 0x32 => 1, 0x34 => 2, 0x38 => 4, 0x3B => 4, 0x3A => 4, 0x7A => 4, 0x7F => 8, 0x3E => 8, 0x3D => 8, 0x3C => 8, _ => -1 };
                    int n = fixedLen;
                    if (fixedLen < 0) { r.U8(); n = r.U8(); }
                    if (n == 0) return null;
                    var b = r.Bytes(n);
                    byte kind = type switch { 0x30 or 0x34 or 0x38 or 0x7F => 0x26, 0x32 => 0x68, 0x3B or 0x3E => 0x6D, 0x3A or 0x3D => 0x6F, 0x7A or 0x3C => 0x6E, _ => type };
                    return kind switch
                    {
                        0x26 => n == 1 ? b[0] : n == 2 ? BitConverter.ToInt16(b) : n == 4 ? BitConverter.ToInt32(b) : (object)BitConverter.ToInt64(b),
                        0x68 => b[0] != 0,
                        0x6D => n == 4 ? BitConverter.ToSingle(b) : (object)BitConverter.ToDouble(b),
                        0x6E => n == 4 ? BitConverter.ToInt32(b) / 10000m : (((long)BitConverter.ToInt32(b, 0) << 32) | BitConverter.ToUInt32(b, 4)) / 10000m,
                        0x6F => n == 4
                            ? new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(b, 0)).AddMinutes(BitConverter.ToUInt16(b, 2))
                            : new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(b, 0)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(b, 4) * 10 / 3.0)),
                        _ => new System.Guid(b),
                    };
                }
            case 0x6A: case 0x6C: // DECIMALN NUMERICN
                {
                    r.U8(); r.U8(); int scale = r.U8();
                    int n = r.U8();
                    if (n == 0) return null;
                    bool pos = r.U8() == 1;
                    var mb = r.Bytes(n - 1);
                    var m = new BigInteger(mb.Concat(new byte[] { 0 }).ToArray());
                    var s = m.ToString(CultureInfo.InvariantCulture).PadLeft(scale + 1, '0');
                    if (scale > 0) s = s.Insert(s.Length - scale, ".");
                    s = (pos ? "" : "-") + s;
                    return decimal.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out var dec) ? dec : s;
                }
            case 0x28: case 0x29: case 0x2A: case 0x2B: // DATE TIME DATETIME2 DATETIMEOFFSET
                {
                    int scale = type == 0x28 ? 0 : r.U8();
                    int n = r.U8();
                    if (n == 0) return null;
                    var b = r.Bytes(n);
                    int timeLen = type == 0x28 ? 0 : type == 0x2B ? n - 5 : type == 0x2A ? n - 3 : n;
                    long units = 0;
                    for (int i = timeLen - 1; i >= 0; i--) units = (units << 8) | b[i];
                    var time = TimeSpan.FromTicks(units * (long)Math.Pow(10, 7 - scale));
                    if (type == 0x29) return time;
                    int days = b[timeLen] | (b[timeLen + 1] << 8) | (b[timeLen + 2] << 16);
                    var dt = new DateTime(1, 1, 1).AddDays(days) + time;
                    if (type == 0x2B) return new DateTimeOffset(dt, TimeSpan.Zero).ToOffset(TimeSpan.FromMinutes(BitConverter.ToInt16(b, n - 2)));
                    return dt;
                }
            case 0xE7: case 0xEF: case 0xA7: case 0xAF: case 0xA5: case 0xAD: // NVARCHAR NCHAR BIGVARCHAR BIGCHAR BIGVARBINARY BIGBINARY
                {
                    int max = r.U16();
                    Encoding enc = type == 0xE7 || type == 0xEF ? Encoding.Unicode : null;
                    if (type == 0xA7 || type == 0xAF) enc = EncodingOf(r.Bytes(5));
                    if (type == 0xE7 || type == 0xEF) r.Bytes(5);
                    byte[] b;
                    if (max == 0xFFFF) b = ReadPlp(r);
                    else { int n = r.U16(); b = n == 0xFFFF ? null : r.Bytes(n); }
                    if (b == null) return null;
                    return enc == null ? b : enc.GetString(b);
                }
            case 0x23: case 0x63: case 0x22: // TEXT NTEXT IMAGE
                {
                    r.I32();
                    Encoding enc = type == 0x63 ? Encoding.Unicode : type == 0x23 ? EncodingOf(r.Bytes(5)) : null;
                    if (type == 0x63) r.Bytes(5);
                    uint n = r.U32();
                    if (n == 0xFFFFFFFF) return null;
                    var b = r.Bytes((int)n);
                    return enc == null ? b : enc.GetString(b);
                }
            default:
                // SQL Server accepts further parameter types, such as xml, sql_variant and
                // table-valued parameters, but here any type not listed above ends the request
                // with error 8009.
                throw new TsqlException(8009, $"The incoming request has a parameter of TDS type 0x{type:X2}, which this SQL Server stand-in does not support.");
        }
    }

    static byte[] ReadPlp(PayloadReader r)
    {
        ulong total = r.U64();
        if (total == ulong.MaxValue) return null;
        var m = new MemoryStream();
        while (true)
        {
            uint n = r.U32();
            if (n == 0) break;
            m.Write(r.Bytes((int)n));
        }
        return m.ToArray();
    }

    /// <summary>The code page of a 5-byte TDS collation.</summary>
    public static Encoding EncodingOf(byte[] coll)
    {
        int lcid = coll[0] | (coll[1] << 8) | ((coll[2] & 0x0F) << 16);
        int cp = 1252;
        if (coll[4] == 0)
        {
            try { cp = CultureInfo.GetCultureInfo(lcid).TextInfo.ANSICodePage; }
            catch (Exception) { cp = lcid == 0x0804 ? 936 : 1252; }
        }
        try { return Encoding.GetEncoding(cp); } catch (Exception) { return Encoding.Latin1; }
    }
}
