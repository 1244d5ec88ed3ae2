// A stand-in for Microsoft SQL Server used for development and tests of EvroLor Utils, not the product itself.
// Tds.cs: the TDS wire format (MS-TDS): decoding request values, encoding response tokens and column types.
using System.Globalization;
using System.Numerics;
using System.Text;

namespace SqlServerStandIn;

/// <summary>Reads little-endian values from one received TDS message.</summary>
sealed class TdsReader(byte[] b, int pos = 0)
{
    public int Pos = pos;
    public bool More => Pos < b.Length;
    public byte Peek => b[Pos];
    public byte U8() => b[Pos++];
    public ushort U16() => (ushort)(U8() | U8() << 8);
    public uint U32() => (uint)(U16() | U16() << 16);
    public ulong U64() => U32() | (ulong)U32() << 32;
    public byte[] Bytes(int n) { Pos += n; return b[(Pos - n)..Pos]; }
    public string Ucs(int chars) => Encoding.Unicode.GetString(Bytes(chars * 2));

    static readonly DateTime D1900 = new(1900, 1, 1);

    /// <summary>Reads an RPC parameter: TYPE_INFO followed by the value (null for NULL).</summary>
    public object Value()
    {
        byte t = U8();
        int len, scale = 0;
        switch (t)
        {
            case 0x1F: return null;                                           // NULLTYPE
            case 0x30: case 0x32: len = 1; break;                             // INT1, BIT
            case 0x34: len = 2; break;                                        // INT2
            case 0x38: case 0x3B: case 0x3A: case 0x7A: len = 4; break;       // INT4, FLT4, DATETIM4, MONEY4
            case 0x7F: case 0x3E: case 0x3D: case 0x3C: len = 8; break;       // INT8, FLT8, DATETIME, MONEY
            case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24: // INTN, BITN, FLTN, MONEYN, DATETIMN, GUID
                U8(); len = U8(); break;
            case 0x6A: case 0x6C: U8(); U8(); scale = U8(); len = U8(); break; // DECIMALN, NUMERICN
            case 0x28: len = U8(); break;                                     // DATEN
            case 0x29: case 0x2A: case 0x2B: scale = U8(); len = U8(); break; // TIMEN, DATETIME2N, DATETIMEOFFSETN
            case 0xA5: case 0xAD: case 0xA7: case 0xAF: case 0xE7: case 0xEF: case 0xF1:
            {   // BIGVARBIN, BIGBINARY, BIGVARCHR, BIGCHAR, NVARCHAR, NCHAR, XML
                int max = t == 0xF1 ? (U8() == 0 ? 0xFFFF : throw new NotSupportedException("typed xml")) : U16();
                if (t is 0xA7 or 0xAF or 0xE7 or 0xEF) Bytes(5);              // collation
                byte[] data;
                if (max == 0xFFFF) data = Plp();
                else { int n = U16(); data = n == 0xFFFF ? null : Bytes(n); }
                return data == null || t is 0xA5 or 0xAD ? data : (t is 0xA7 or 0xAF ? Ansi : Encoding.Unicode).GetString(data);
            }
            case 0x22: case 0x23: case 0x63:
            {   // IMAGE, TEXT, NTEXT
                U32();
                if (t != 0x22) Bytes(5);
                uint n = U32();
                if (n == 0xFFFFFFFF) return null;
                var data = Bytes((int)n);
                return t == 0x22 ? data : (t == 0x23 ? Ansi : Encoding.Unicode).GetString(data);
            }
            // Table-valued parameters, sql_variant and CLR user types land here and are refused,
            // whereas SQL Server accepts them.
            default: throw new NotSupportedException($"TDS parameter type 0x{t:X2}");
        }
        if (len == 0) return null;
        switch (t)
        {
            case 0x32: case 0x68: return U8() != 0;
            case 0x3B: case 0x3E: case 0x6D: return len == 4 ? BitConverter.ToSingle(Bytes(4)) : BitConverter.ToDouble(Bytes(8));
            case 0x3C: case 0x7A: case 0x6E: return (len == 4 ? (int)U32() : (long)U32() << 32 | U32()) / 10000m;
            case 0x3A: case 0x3D: case 0x6F:
                return len == 4 ? D1900.AddDays(U16()).AddMinutes(U16()) : D1900.AddDays((int)U32()).AddTicks(U32() * 100000L / 3);
            case 0x24: return new Guid(Bytes(16));
            case 0x6A: case 0x6C:
            {
                bool neg = U8() == 0;
                var m = Bytes(len - 1);
                Array.Resize(ref m, 16);
                return new decimal(BitConverter.ToInt32(m, 0), BitConverter.ToInt32(m, 4), BitConverter.ToInt32(m, 8), neg, (byte)scale);
            }
            case 0x28: return Date();
            case 0x29: return Time(len, scale);
            case 0x2A: { var tm = Time(len - 3, scale); return Date().Add(tm); }
            case 0x2B:
            {
                var tm = Time(len - 5, scale);
                var utc = Date().Add(tm);
                return new DateTimeOffset(utc, TimeSpan.Zero).ToOffset(TimeSpan.FromMinutes((short)U16()));
            }
            default:                                                          // integers
                return len switch { 1 => (long)U8(), 2 => (long)(short)U16(), 4 => (long)(int)U32(), _ => (long)U64() };
        }
    }

    DateTime Date() => DateTime.MinValue.AddDays(U16() | U8() << 16);
    TimeSpan Time(int n, int scale)
    {
        ulong v = 0;
        for (int i = 0; i < n; i++) v |= (ulong)U8() << (8 * i);
        return TimeSpan.FromTicks((long)v * (long)Math.Pow(10, 7 - scale));
    }
    byte[] Plp()
    {
        if (U64() == ulong.MaxValue) return null;
        var ms = new MemoryStream();
        for (uint n; (n = U32()) != 0;) ms.Write(Bytes((int)n));
        return ms.ToArray();
    }

    public static Encoding Ansi => Encoding.GetEncoding(1252);
}

/// <summary>Builds a TDS token stream (little-endian) for a response.</summary>
sealed class TdsWriter
{
    public readonly MemoryStream S = new();
    /// <summary>SQL_Latin1_General_CP1_CI_AS.</summary>
    public static readonly byte[] Collation = [0x09, 0x04, 0xD0, 0x00, 0x34];

    public void U8(long v) => S.WriteByte((byte)v);
    public void U16(long v) { U8(v); U8(v >> 8); }
    public void U32(long v) { U16(v); U16(v >> 16); }
    public void U64(long v) { U32(v); U32(v >> 32); }
    public void Raw(byte[] b) => S.Write(b);
    public void Str(string s) => Raw(Encoding.Unicode.GetBytes(s));
    public void BVar(string s) { U8(s.Length); Str(s); }
    public void Append(TdsWriter w) => w.S.WriteTo(S);

    /// <summary>A token with a USHORT length prefix.</summary>
    public void Token(int token, Action<TdsWriter> body)
    {
        var w = new TdsWriter();
        body(w);
        U8(token); U16(w.S.Length); Append(w);
    }
    public void Env(int type, string now, string old) => Token(0xE3, w => { w.U8(type); w.BVar(now); w.BVar(old); });
    public void Done(int status, int cmd, long count, int token = 0xFD) { U8(token); U16(status); U16(cmd); U64(count); }
    public void Error(int number, string msg) => Token(0xAA, w =>
    {
        if (msg.Length > 4000) msg = msg[..4000];
        w.U32(number); w.U8(1); w.U8(16); w.U16(msg.Length); w.Str(msg); w.BVar("STANDIN"); w.BVar(""); w.U32(1);
    });

    public void Columns(List<string> names, List<ColType> types)
    {
        U8(0x81); U16(names.Count);
        // Every column gets user type 0 and the same flags value, where SQL Server fills both in
        // per column.
        for (int i = 0; i < names.Count; i++) { U32(0); U16(0x0009); types[i].Info(this); BVar(names[i]); }
    }
    public void Row(List<ColType> types, object[] row)
    {
        U8(0xD1);
        for (int i = 0; i < row.Length; i++) types[i].Write(this, row[i]);
    }
}

/// <summary>A SQL Server column type parsed from a T-SQL type name such as "decimal(5,2)", with its TDS encoding.</summary>
sealed class ColType
{
    public char Kind;   // i=integer b=bit f=float d=decimal m=money t=datetime 2=datetime2 D=date o=datetimeoffset g=guid x=binary s=string
    public int Len, Prec, Scale;   // Len: bytes (numbers) or characters/bytes (-1 = max)
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    static readonly DateTime D1900 = new(1900, 1, 1);

    public static ColType Of(string type)
    {
        type = type.ToLowerInvariant().Replace(" ", "");
        int p = type.IndexOf('(');
        string b = p < 0 ? type : type[..p];
        string[] a = p < 0 ? [] : type[(p + 1)..].TrimEnd(')').Split(',');
        int Arg(int i, int d) => i < a.Length && int.TryParse(a[i], out var v) ? v : d;
        // smallmoney and smalldatetime are sent as 8-byte money and datetime, and time or any
        // other unlisted type falls to the string case, where SQL Server sends their own 4-byte or
        // TIME wire types.
        var c = new ColType { Prec = Arg(0, 18), Scale = Arg(1, 0) };
        (c.Kind, c.Len) = b switch
        {
            "bigint" => ('i', 8), "int" or "integer" => ('i', 4), "smallint" => ('i', 2), "tinyint" => ('i', 1),
            "bit" => ('b', 1), "float" => ('f', 8), "real" => ('f', 4), "decimal" or "numeric" => ('d', 17),
            "money" or "smallmoney" => ('m', 8), "datetime" or "smalldatetime" => ('t', 8), "datetime2" => ('2', 8),
            "date" => ('D', 3), "datetimeoffset" => ('o', 10), "uniqueidentifier" => ('g', 16),
            "varbinary" or "binary" => ('x', Arg(0, -1) is > 0 and <= 8000 and var n ? n : -1),
            "image" or "timestamp" or "rowversion" => ('x', -1),
            _ => ('s', b.Contains("char") && Arg(0, -1) is > 0 and <= 4000 and var n ? n : -1),
        };
        return c;
    }

    /// <summary>TYPE_INFO as in COLMETADATA.</summary>
    public void Info(TdsWriter w)
    {
        switch (Kind)
        {
            case 'i': w.U8(0x26); w.U8(Len); break;
            case 'b': w.U8(0x68); w.U8(1); break;
            case 'f': w.U8(0x6D); w.U8(Len); break;
            case 'd': w.U8(0x6A); w.U8(17); w.U8(Prec); w.U8(Scale); break;
            case 'm': w.U8(0x6E); w.U8(8); break;
            case 't': w.U8(0x6F); w.U8(8); break;
            // datetime2 always reports scale 7 whatever scale was declared, where SQL Server
            // reports the column's own scale.
            case '2': w.U8(0x2A); w.U8(7); break;
            case 'D': w.U8(0x28); break;
            case 'o': w.U8(0x2B); w.U8(7); break;
            case 'g': w.U8(0x24); w.U8(16); break;
            case 'x': w.U8(0xA5); w.U16(Len < 0 ? 0xFFFF : Len); break;
            // char and varchar columns also go out as NVARCHAR with two bytes per character, where
            // SQL Server sends them as single-byte BIGVARCHR.
            default: w.U8(0xE7); w.U16(Len < 0 ? 0xFFFF : Len * 2); w.Raw(TdsWriter.Collation); break;
        }
    }

    /// <summary>Writes one value as stored by SQLite (long, double, string, byte[] or null) in this type.</summary>
    public void Write(TdsWriter w, object v)
    {
        if (v is null or DBNull)
        {
            if (Kind is not ('x' or 's')) w.U8(0);
            else if (Len < 0) w.U64(-1);
            else w.U16(0xFFFF);
            return;
        }
        switch (Kind)
        {
            case 'i': w.U8(Len); long l = Long(v); for (int i = 0; i < Len; i++) w.U8(l >> (8 * i)); break;
            case 'b': w.U8(1); w.U8(Long(v) != 0 ? 1 : 0); break;
            case 'f':
                double f = v is string s ? double.Parse(s, Inv) : Convert.ToDouble(v, Inv);
                w.U8(Len); w.Raw(Len == 8 ? BitConverter.GetBytes(f) : BitConverter.GetBytes((float)f)); break;
            case 'd':
                decimal m = Math.Round(Dec(v), Scale, MidpointRounding.AwayFromZero);
                var mag = BigInteger.Parse(Math.Abs(m).ToString("F" + Scale, Inv).Replace(".", "")).ToByteArray(isUnsigned: true);
                Array.Resize(ref mag, 16);
                w.U8(17); w.U8(m < 0 ? 0 : 1); w.Raw(mag); break;
            case 'm': long c = (long)Math.Round(Dec(v) * 10000); w.U8(8); w.U32(c >> 32); w.U32(c); break;
            case 't':
                var dt = Date(v);
                w.U8(8); w.U32((dt.Date - D1900).Days); w.U32(Math.Min(25919999, (long)Math.Round(dt.TimeOfDay.Ticks * 3 / 100000.0))); break;
            case '2': dt = Date(v); w.U8(8); Time5(w, dt); Date3(w, dt); break;
            case 'D': w.U8(3); Date3(w, Date(v)); break;
            case 'o':
                var o = v is string os ? DateTimeOffset.Parse(os, Inv) : new DateTimeOffset(Date(v));
                w.U8(10); Time5(w, o.UtcDateTime); Date3(w, o.UtcDateTime); w.U16((long)o.Offset.TotalMinutes); break;
            case 'g': w.U8(16); w.Raw(v is byte[] gb ? gb : Guid.Parse((string)v).ToByteArray()); break;
            case 'x': Var(w, v as byte[] ?? Encoding.UTF8.GetBytes(Convert.ToString(v, Inv))); break;
            default: Var(w, Encoding.Unicode.GetBytes(v is byte[] sb ? Convert.ToHexString(sb) : Convert.ToString(v, Inv))); break;
        }
    }

    void Var(TdsWriter w, byte[] b)
    {
        if (Len >= 0) { w.U16(b.Length); w.Raw(b); return; }
        w.U64(b.Length);                                   // PLP: total length, one chunk, terminator
        if (b.Length > 0) { w.U32(b.Length); w.Raw(b); }
        w.U32(0);
    }
    static void Time5(TdsWriter w, DateTime d) { long t = d.TimeOfDay.Ticks; for (int i = 0; i < 5; i++) w.U8(t >> (8 * i)); }
    static void Date3(TdsWriter w, DateTime d) { int n = (d.Date - DateTime.MinValue).Days; w.U16(n); w.U8(n >> 16); }
    static long Long(object v) => v switch
    {
        long l => l, double d => (long)d, bool b => b ? 1 : 0,
        string s => long.TryParse(s, out var l) ? l : s.Equals("true", StringComparison.OrdinalIgnoreCase) ? 1 : (long)double.Parse(s, Inv),
        _ => Convert.ToInt64(v, Inv),
    };
    static decimal Dec(object v) => v is string s ? decimal.Parse(s, NumberStyles.Float, Inv) : Convert.ToDecimal(v, Inv);
    /// <summary>Text with an offset keeps its clock time, as SQL Server converts datetimeoffset to datetime.</summary>
    static DateTime Date(object v) => v is string s ? DateTimeOffset.Parse(s, Inv, DateTimeStyles.AssumeUniversal).DateTime : Convert.ToDateTime(v, Inv);
}
