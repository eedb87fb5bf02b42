// Stand-in for Microsoft SQL Server, which can't be had here: a small TDS 7.4 listener on
// 127.0.0.1 that hands every statement to a PostgreSQL database (the login's Initial Catalog).
// It bridges the T-SQL dialect generically and answers with whatever PostgreSQL returns.
// Usage: SqlServer <port> [postgres connection string without Database]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Npgsql;

class SqlServerStandIn
{
    static string pgBase;

    static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 14330;
        pgBase = args.Length > 1 ? args[1] : "Host=/var/run/postgresql;Username=" + Environment.UserName;
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + port);
        while (true)
        {
            var client = listener.AcceptTcpClient();
            new Thread(() => new SqlServerStandIn().Serve(client)) { IsBackground = true }.Start();
        }
    }

    NetworkStream net;
    NpgsqlConnection pg;

    void Serve(TcpClient client)
    {
        using (client)
        {
            net = client.GetStream();
            try
            {
                while (true)
                {
                    int type;
                    byte[] msg = ReadMessage(out type);
                    if (msg == null) break;
                    switch (type)
                    {
                        case 0x12: PreLogin(); break;
                        case 0x10: Login(msg); break;
                        case 0x01: Batch(Encoding.Unicode.GetString(msg, SkipHeaders(msg), msg.Length - SkipHeaders(msg)), null, false); break;
                        case 0x03: Rpc(msg); break;
                        // Acknowledges an attention without cancelling anything: messages are
                        // handled one at a time, so the request it targets has already run and
                        // been answered, whereas SQL Server stops the request in progress.
                        case 0x06: var t = new Tokens(); t.Done(0xFD, 0x20, 0, 0); Send(t); break;
                        default: throw new InvalidDataException("TDS packet type " + type);
                    }
                }
            }
            catch (Exception ex) when (ex is IOException || ex is SocketException) { }
            finally { pg?.Dispose(); }
        }
    }

    byte[] ReadMessage(out int type)
    {
        var body = new MemoryStream();
        type = 0;
        while (true)
        {
            byte[] head = ReadExactly(8);
            if (head == null) return null;
            type = head[0];
            int len = (head[2] << 8) | head[3];
            byte[] data = ReadExactly(len - 8);
            if (data == null) return null;
            body.Write(data, 0, data.Length);
            if ((head[1] & 0x01) != 0) return body.ToArray();
        }
    }

    byte[] ReadExactly(int n)
    {
        var buf = new byte[n];
        for (int got = 0; got < n;)
        {
            int r = net.Read(buf, got, n - got);
            if (r <= 0) return null;
            got += r;
        }
        return buf;
    }

    void Send(Tokens tokens, int type = 0x04)
    {
        byte[] all = tokens.ToArray();
        int pos = 0, id = 1;
        do
        {
            int chunk = Math.Min(4096 - 8, all.Length - pos);
            bool last = pos + chunk >= all.Length;
            var head = new byte[] { (byte)type, (byte)(last ? 1 : 0), (byte)((chunk + 8) >> 8), (byte)(chunk + 8), 0, 0, (byte)id++, 0 };
            net.Write(head, 0, 8);
            net.Write(all, pos, chunk);
            pos += chunk;
        } while (pos < all.Length);
    }

    static int SkipHeaders(byte[] msg) => BitConverter.ToInt32(msg, 0);

    void PreLogin()
    {
        // VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS, terminator.
        var t = new Tokens();
        byte[] opts = { 0, 0, 26, 0, 6, 1, 0, 32, 0, 1, 2, 0, 33, 0, 1, 3, 0, 34, 0, 0, 4, 0, 34, 0, 1, 0xFF };
        t.Bytes(opts);
        t.Bytes(new byte[] { 15, 0, 0x07, 0xD0, 0, 0, 2, 0, 0 });
        Send(t);
    }

    void Login(byte[] msg)
    {
        // Only the database name is taken from the login record; user name and password are never
        // checked, whereas SQL Server authenticates the login before accepting it.
        int off = BitConverter.ToUInt16(msg, 68), len = BitConverter.ToUInt16(msg, 70);
        string db = Encoding.Unicode.GetString(msg, off, len * 2);
        var t = new Tokens();
        try
        {
            pg = new NpgsqlConnection(pgBase + ";Database=" + db);
            pg.Open();
            using (var cmd = new NpgsqlCommand("DO $$ BEGIN CREATE OPERATOR + (LEFTARG = text, RIGHTARG = text, FUNCTION = textcat); " +
                "EXCEPTION WHEN duplicate_function OR duplicate_object THEN NULL; END $$", pg))
                cmd.ExecuteNonQuery();
        }
        catch (Exception ex)
        {
            t.Error(18456, "Login failed: " + ex.Message);
            t.Done(0xFD, 0x02, 0, 0);
            Send(t);
            return;
        }
        t.EnvChange(1, db, "master");
        t.EnvChangeBytes(7, new byte[] { 0x09, 0x04, 0xD0, 0x00, 0x34 });
        // Always reports a packet size of 4096, and Send cuts at that size whatever the client
        // asked for, unlike SQL Server, which negotiates the size at login.
        t.EnvChange(4, "4096", "4096");
        var ack = new Tokens();
        ack.Byte(1); ack.Bytes(new byte[] { 0x74, 0, 0, 4 }); ack.BVarChar("Microsoft SQL Server"); ack.Bytes(new byte[] { 15, 0, 0x07, 0xD0 });
        t.Byte(0xAD); t.UShort(ack.Length); t.Bytes(ack.ToArray());
        t.Done(0xFD, 0, 0, 0);
        Send(t);
    }

    void Rpc(byte[] msg)
    {
        var r = new Reader(msg, SkipHeaders(msg));
        int nameLen = r.UShort();
        if (nameLen == 0xFFFF) r.UShort(); else r.Skip(nameLen * 2);
        r.UShort();
        var values = new List<KeyValuePair<string, object>>();
        while (r.More)
        {
            string name = r.BVarChar();
            r.Byte();
            values.Add(new KeyValuePair<string, object>(name, r.TypedValue()));
        }
        // Every RPC runs like sp_executesql: the procedure name is skipped, the first parameter is
        // the statement and the second is dropped, whereas SQL Server would run the named
        // procedure.
        Batch((string)values[0].Value, values.Skip(2), true);
    }

    void Batch(string sql, IEnumerable<KeyValuePair<string, object>> parameters, bool rpc)
    {
        var t = new Tokens();
        byte inner = (byte)(rpc ? 0xFF : 0xFD);
        try
        {
            using (var cmd = new NpgsqlCommand(Dialect.Bridge(sql), pg))
            {
                foreach (var p in parameters ?? Enumerable.Empty<KeyValuePair<string, object>>())
                    cmd.Parameters.AddWithValue(p.Key.TrimStart('@'), p.Value ?? DBNull.Value);
                using (var reader = cmd.ExecuteReader())
                {
                    do
                    {
                        if (reader.FieldCount == 0) continue;
                        var rows = new List<object[]>();
                        while (reader.Read())
                        {
                            var row = new object[reader.FieldCount];
                            reader.GetValues(row);
                            rows.Add(row);
                        }
                        t.Results(reader, rows);
                        t.Done(inner, 0x11, 0xC1, rows.Count);
                    } while (reader.NextResult());
                    int affected = reader.RecordsAffected;
                    if (rpc)
                    {
                        t.Done(0xFF, (ushort)(affected >= 0 ? 0x11 : 0x01), 0, Math.Max(affected, 0));
                        t.Byte(0x79); t.Int(0);
                        t.Done(0xFE, 0, 0xE0, 0);
                    }
                    else t.Done(0xFD, (ushort)(affected >= 0 ? 0x10 : 0), 0, Math.Max(affected, 0));
                }
            }
        }
        catch (Exception ex)
        {
            // The tokens built so far are discarded, so result sets read before the failure are
            // not sent and the error number is always 50000, unlike SQL Server, which sends
            // earlier results and the real error number.
            t = new Tokens();
            t.Error(50000, ex.Message);
            t.Done(rpc ? (byte)0xFE : (byte)0xFD, 0x02, 0, 0);
        }
        Send(t);
    }
}

static class Dialect
{
    // Rewrites what T-SQL says differently from PostgreSQL; string literals are left untouched.
    public static string Bridge(string sql)
    {
        var literals = new List<string>();
        string masked = Regex.Replace(sql, "'(?:[^']|'')*'", m => { literals.Add(m.Value); return "\u0001" + (literals.Count - 1) + "\u0001"; });
        masked = Regex.Replace(masked, @"\[([^\]]+)\]", m => "\"" + m.Groups[1].Value.ToLowerInvariant() + "\"");
        masked = Regex.Replace(masked, @"\b(BEGIN|COMMIT|ROLLBACK)\s+TRAN(SACTION)?\b", "$1 TRANSACTION", RegexOptions.IgnoreCase);
        masked = Regex.Replace(masked, @"\bexec(?:ute)?\s+([\w.""]+)\s*([^;]*)", m => "select * from " + m.Groups[1].Value + "(" + m.Groups[2].Value.Trim() + ")", RegexOptions.IgnoreCase);
        masked = Convert(masked);
        return Regex.Replace(masked, "\u0001(\\d+)\u0001", m => literals[int.Parse(m.Groups[1].Value)]);
    }

    // CONVERT(type, expression[, style]) becomes CAST(expression AS type), innermost first.
    static string Convert(string sql)
    {
        var call = new Regex(@"\bCONVERT\s*\(", RegexOptions.IgnoreCase | RegexOptions.RightToLeft);
        Match m;
        while ((m = call.Match(sql)).Success)
        {
            int depth = 0, end = m.Index + m.Length;
            var commas = new List<int>();
            for (; end < sql.Length; end++)
            {
                char c = sql[end];
                if (c == '(') depth++;
                else if (c == ')' && depth-- == 0) break;
                else if (c == ',' && depth == 0) commas.Add(end);
            }
            string type = sql.Substring(m.Index + m.Length, commas[0] - m.Index - m.Length).Trim();
            // A third CONVERT argument, the style, is dropped, so PostgreSQL's default cast format
            // applies instead of the format SQL Server picks by style.
            int exprEnd = commas.Count > 1 ? commas[1] : end;
            string expr = sql.Substring(commas[0] + 1, exprEnd - commas[0] - 1).Trim();
            sql = sql.Substring(0, m.Index) + "CAST(" + expr + " AS " + type + ")" + sql.Substring(end + 1);
        }
        return sql;
    }
}

class Reader
{
    readonly byte[] b;
    int pos;
    public Reader(byte[] data, int start) { b = data; pos = start; }
    public bool More => pos < b.Length;
    public int Byte() => b[pos++];
    public int UShort() { pos += 2; return BitConverter.ToUInt16(b, pos - 2); }
    public void Skip(int n) => pos += n;
    byte[] Take(int n) { var r = new byte[n]; Array.Copy(b, pos, r, 0, n); pos += n; return r; }
    public string BVarChar() { int n = Byte(); return Encoding.Unicode.GetString(Take(n * 2)); }

    // One RPC parameter: TYPE_INFO, then its value (null where the length says so).
    public object TypedValue()
    {
        int type = Byte();
        switch (type)
        {
            case 0x26: case 0x68: case 0x6D: case 0x6F:
                {
                    Byte();
                    int len = Byte();
                    if (len == 0) return null;
                    byte[] v = Take(len);
                    if (type == 0x68) return v[0] != 0;
                    if (type == 0x6D) return len == 4 ? BitConverter.ToSingle(v, 0) : BitConverter.ToDouble(v, 0);
                    if (type == 0x6F)
                        return len == 4 ? new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(v, 0)).AddMinutes(BitConverter.ToUInt16(v, 2))
                            : new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(v, 0)).AddMilliseconds(BitConverter.ToUInt32(v, 4) * 10 / 3.0);
                    return len == 1 ? v[0] : len == 2 ? BitConverter.ToInt16(v, 0) : len == 4 ? BitConverter.ToInt32(v, 0) : (object)BitConverter.ToInt64(v, 0);
                }
            case 0x6A: case 0x6C:
                {
                    Byte(); Byte();
                    int scale = Byte(), len = Byte();
                    if (len == 0) return null;
                    int sign = Byte();
                    var mag = new BigInteger(Take(len - 1), isUnsigned: true);
                    decimal d = (decimal)mag / (decimal)BigInteger.Pow(10, scale);
                    return sign == 1 ? d : -d;
                }
            case 0xE7: case 0xA7: case 0xEF: case 0xAF:
                {
                    int max = UShort();
                    Skip(5);
                    // Single-byte strings are decoded as Latin-1 and the collation before the
                    // value is skipped, whereas SQL Server decodes them by the collation's code
                    // page.
                    Encoding enc = type == 0xE7 || type == 0xEF ? Encoding.Unicode : Encoding.Latin1;
                    if (max != 0xFFFF)
                    {
                        int len = UShort();
                        return len == 0xFFFF ? null : enc.GetString(Take(len));
                    }
                    ulong total = BitConverter.ToUInt64(Take(8), 0);
                    if (total == ulong.MaxValue) return null;
                    var all = new MemoryStream();
                    for (int chunk; (chunk = (int)BitConverter.ToUInt32(Take(4), 0)) > 0;) all.Write(Take(chunk));
                    return enc.GetString(all.ToArray());
                }
            default: throw new ArgumentException("RPC parameter type 0x" + type.ToString("X2") + " is not bridged");
        }
    }
}

class Tokens
{
    readonly MemoryStream s = new MemoryStream();
    public int Length => (int)s.Length;
    public byte[] ToArray() => s.ToArray();
    public void Byte(int v) => s.WriteByte((byte)v);
    public void Bytes(byte[] v) => s.Write(v, 0, v.Length);
    public void UShort(int v) => Bytes(BitConverter.GetBytes((ushort)v));
    public void Int(int v) => Bytes(BitConverter.GetBytes(v));
    public void BVarChar(string v) { Byte(v.Length); Bytes(Encoding.Unicode.GetBytes(v)); }
    void UsVarChar(string v) { UShort(v.Length); Bytes(Encoding.Unicode.GetBytes(v)); }

    public void Done(byte token, ushort status, ushort curCmd, long count)
    {
        Byte(token); UShort(status); UShort(curCmd); Bytes(BitConverter.GetBytes(count));
    }

    public void EnvChange(int type, string now, string before)
    {
        Byte(0xE3); UShort(3 + 2 * now.Length + 2 * before.Length); Byte(type); BVarChar(now); BVarChar(before);
    }

    public void EnvChangeBytes(int type, byte[] now)
    {
        Byte(0xE3); UShort(3 + now.Length); Byte(type); Byte(now.Length); Bytes(now); Byte(0);
    }

    public void Error(int number, string text)
    {
        var e = new Tokens();
        e.Int(number); e.Byte(1); e.Byte(16); e.UsVarChar(text); e.BVarChar("standin"); e.BVarChar(""); e.Int(1);
        Byte(0xAA); UShort(e.Length); Bytes(e.ToArray());
    }

    static readonly DateTime Epoch = new DateTime(1900, 1, 1);

    // COLMETADATA and the rows, each column typed from what PostgreSQL returned.
    public void Results(NpgsqlDataReader reader, List<object[]> rows)
    {
        int n = reader.FieldCount;
        var kinds = new Type[n];
        var scales = new int[n];
        Byte(0x81); UShort(n);
        for (int i = 0; i < n; i++)
        {
            Type ft = reader.GetFieldType(i);
            // Columns are described from the .NET type PostgreSQL returns, not from a declared SQL
            // Server type: short widens to int, float to double and date to DateTime, and any type
            // not listed below is sent as text.
            kinds[i] = ft == typeof(short) ? typeof(int) : ft == typeof(float) ? typeof(double) : ft == typeof(DateOnly) ? typeof(DateTime) : ft;
            Int(0); UShort(0x0001);
            if (kinds[i] == typeof(int) || kinds[i] == typeof(long)) { Byte(0x26); Byte(kinds[i] == typeof(int) ? 4 : 8); }
            else if (kinds[i] == typeof(bool)) { Byte(0x68); Byte(1); }
            else if (kinds[i] == typeof(double)) { Byte(0x6D); Byte(8); }
            else if (kinds[i] == typeof(DateTime)) { Byte(0x6F); Byte(8); }
            else if (kinds[i] == typeof(decimal))
            {
                // Scale is the largest among the returned values rather than the column's declared
                // scale: values 1.5 and 2.25 give 2, and no rows give 0.
                scales[i] = rows.Select(r => r[i] is decimal d ? (decimal.GetBits(d)[3] >> 16) & 0xFF : 0).DefaultIfEmpty(0).Max();
                Byte(0x6A); Byte(17); Byte(38); Byte(scales[i]);
            }
            else { kinds[i] = typeof(string); Byte(0xE7); UShort(0xFFFF); Bytes(new byte[] { 0x09, 0x04, 0xD0, 0x00, 0x34 }); }
            BVarChar(reader.GetName(i));
        }
        foreach (var row in rows)
        {
            Byte(0xD1);
            for (int i = 0; i < n; i++) Value(kinds[i], scales[i], row[i]);
        }
    }

    void Value(Type kind, int scale, object v)
    {
        bool isNull = v == null || v is DBNull;
        if (kind == typeof(string))
        {
            if (isNull) { Bytes(BitConverter.GetBytes(ulong.MaxValue)); return; }
            byte[] text = Encoding.Unicode.GetBytes(v is DateOnly d0 ? d0.ToString("yyyy-MM-dd") : System.Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture));
            Bytes(BitConverter.GetBytes((ulong)text.Length));
            if (text.Length > 0) { Int(text.Length); Bytes(text); }
            Int(0);
            return;
        }
        if (isNull) { Byte(0); return; }
        if (kind == typeof(int)) { Byte(4); Int(System.Convert.ToInt32(v)); }
        else if (kind == typeof(long)) { Byte(8); Bytes(BitConverter.GetBytes((long)v)); }
        else if (kind == typeof(bool)) { Byte(1); Byte((bool)v ? 1 : 0); }
        else if (kind == typeof(double)) { Byte(8); Bytes(BitConverter.GetBytes(System.Convert.ToDouble(v))); }
        else if (kind == typeof(DateTime))
        {
            DateTime t = v is DateOnly d ? d.ToDateTime(TimeOnly.MinValue) : (DateTime)v;
            Byte(8); Int((t.Date - Epoch).Days); Bytes(BitConverter.GetBytes((uint)Math.Round(t.TimeOfDay.TotalMilliseconds * 0.3)));
        }
        else
        {
            decimal d = (decimal)v;
            int[] bits = decimal.GetBits(d);
            var mag = (new BigInteger((uint)bits[0]) | (new BigInteger((uint)bits[1]) << 32) | (new BigInteger((uint)bits[2]) << 64))
                * BigInteger.Pow(10, scale - ((bits[3] >> 16) & 0xFF));
            byte[] m = new byte[16];
            mag.ToByteArray(isUnsigned: true).CopyTo(m, 0);
            Byte(17); Byte(d < 0 ? 0 : 1); Bytes(m);
        }
    }
}
