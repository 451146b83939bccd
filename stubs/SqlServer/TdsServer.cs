// Stand-in for SQL Server: SQL Server cannot be had on this machine. A small TDS 7.4 server that
// answers System.Data.SqlClient over TCP and keeps its data in SQLite (Mono.Data.Sqlite). It takes
// SQL batches and sp_executesql RPCs, turns the few T-SQL forms the site uses into SQLite, and on a
// new database file runs the site's App_Data/*.sql scripts.
// Usage: mono SqlServer.exe <database file> <folder of .sql scripts> <port>
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Mono.Data.Sqlite;

public class TdsServer
{
    static SqliteConnection db;
    static readonly object dbLock = new object();
    static readonly Encoding gbk = Encoding.GetEncoding(936);
    static readonly byte[] collation = { 0x04, 0x08, 0xD0, 0x00, 0x00 };

    public static void Main(string[] args)
    {
        string file = args[0];
        bool isNew = !File.Exists(file);
        db = new SqliteConnection("Data Source=" + file);
        db.Open();
        Run("PRAGMA busy_timeout=10000", null);
        if (isNew)
        {
            string[] scripts = Directory.GetFiles(args[1], "*.sql");
            Array.Sort(scripts, StringComparer.Ordinal);
            foreach (string script in scripts)
                foreach (string batch in Regex.Split(File.ReadAllText(script), @"^\s*GO\s*$", RegexOptions.Multiline))
                    if (batch.Trim() != "") Run(ToSqlite(batch), null);
        }
        TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[2]));
        listener.Start();
        Console.WriteLine("SQL Server stand-in on 127.0.0.1:" + args[2] + ", data in " + file);
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            Thread t = new Thread(() => Serve(client));
            t.IsBackground = true;
            t.Start();
        }
    }

    // ---- connection: packets in, messages out ----

    static void Serve(TcpClient client)
    {
        try
        {
            using (client)
            {
                NetworkStream s = client.GetStream();
                while (true)
                {
                    int type;
                    byte[] msg = ReadMessage(s, out type);
                    if (msg == null) return;
                    byte[] reply;
                    if (type == 0x12) reply = PreLogin();
                    else if (type == 0x10) reply = LoginAck();
                    else if (type == 0x01) reply = Batch(msg);
                    else if (type == 0x03) reply = Rpc(msg);
                    else reply = Error("unsupported TDS message type " + type, false);
                    WriteMessage(s, reply);
                }
            }
        }
        catch (IOException) { }
        catch (SocketException) { }
    }

    static byte[] ReadMessage(Stream s, out int type)
    {
        MemoryStream msg = new MemoryStream();
        type = 0;
        while (true)
        {
            byte[] head = ReadExactly(s, 8);
            if (head == null) return null;
            type = head[0];
            int len = (head[2] << 8) | head[3];
            byte[] body = ReadExactly(s, len - 8);
            if (body == null) return null;
            msg.Write(body, 0, body.Length);
            if ((head[1] & 0x01) != 0) return msg.ToArray();
        }
    }

    static byte[] ReadExactly(Stream s, int n)
    {
        byte[] buf = new byte[n];
        int got = 0;
        while (got < n)
        {
            int r = s.Read(buf, got, n - got);
            if (r <= 0) return null;
            got += r;
        }
        return buf;
    }

    static void WriteMessage(Stream s, byte[] data)
    {
        const int size = 4096;
        int pos = 0;
        byte id = 1;
        do
        {
            int chunk = Math.Min(size - 8, data.Length - pos);
            bool last = pos + chunk >= data.Length;
            byte[] p = new byte[chunk + 8];
            p[0] = 0x04;
            p[1] = (byte)(last ? 0x01 : 0x00);
            p[2] = (byte)((chunk + 8) >> 8);
            p[3] = (byte)(chunk + 8);
            p[6] = id++;
            Buffer.BlockCopy(data, pos, p, 8, chunk);
            s.Write(p, 0, p.Length);
            pos += chunk;
        } while (pos < data.Length);
        s.Flush();
    }

    // ---- login ----

    static byte[] PreLogin()
    {
        // Option table: VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS, terminator.
        byte[][] values = {
            new byte[] { 14, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 0x02 }, new byte[] { 0 },
            new byte[] { 0, 0, 0, 1 }, new byte[] { 0 } };
        MemoryStream m = new MemoryStream();
        int offset = values.Length * 5 + 1;
        for (int i = 0; i < values.Length; i++)
        {
            m.WriteByte((byte)i);
            m.WriteByte((byte)(offset >> 8)); m.WriteByte((byte)offset);
            m.WriteByte(0); m.WriteByte((byte)values[i].Length);
            offset += values[i].Length;
        }
        m.WriteByte(0xFF);
        foreach (byte[] v in values) m.Write(v, 0, v.Length);
        return m.ToArray();
    }

    /// <summary>
    /// The login message is never read. Any user name and password are accepted, and the session is
    /// always put in database shop, whereas SQL Server checks the credentials and the database the
    /// login names.
    /// </summary>
    static byte[] LoginAck()
    {
        Tokens w = new Tokens();
        Tokens ack = new Tokens();
        ack.Byte(1);
        ack.Raw(new byte[] { 0x74, 0x00, 0x00, 0x04 });
        ack.BVarChar("Microsoft SQL Server");
        ack.Raw(new byte[] { 14, 0, 0x07, 0xD0 });
        w.Byte(0xAD); w.UShort(ack.Length); w.Raw(ack.ToArray());
        EnvChange(w, 1, "shop", "master");
        // The packet size is reported as 4096 whatever the client asked for, and WriteMessage
        // always splits replies at 4096 bytes; SQL Server agrees the size with the client at
        // login.
        EnvChange(w, 4, "4096", "4096");
        w.Byte(0xE3); w.UShort(3 + collation.Length); w.Byte(7); w.Byte((byte)collation.Length); w.Raw(collation); w.Byte(0);
        w.Done(0, 0, false);
        return w.ToArray();
    }

    static void EnvChange(Tokens w, int kind, string now, string before)
    {
        Tokens e = new Tokens();
        e.Byte((byte)kind); e.BVarChar(now); e.BVarChar(before);
        w.Byte(0xE3); w.UShort(e.Length); w.Raw(e.ToArray());
    }

    // ---- requests ----

    static byte[] Batch(byte[] msg)
    {
        int pos = BitConverter.ToInt32(msg, 0);
        string sql = Encoding.Unicode.GetString(msg, pos, msg.Length - pos);
        return Execute(sql, new List<SqliteParameter>(), false);
    }

    static byte[] Rpc(byte[] msg)
    {
        Reader r = new Reader(msg);
        r.pos = BitConverter.ToInt32(msg, 0);
        // Only sp_executesql, sent as procedure id 10, is run. Any other RPC, named stored
        // procedures included, gets an error reply, where SQL Server would execute it.
        if (r.UShort() != 0xFFFF || r.UShort() != 10) return Error("only sp_executesql is served", true);
        r.UShort();
        string sql = null;
        List<SqliteParameter> ps = new List<SqliteParameter>();
        int n = 0;
        while (r.pos < msg.Length)
        {
            string name = r.BVarChar();
            r.Byte();
            object value = r.Value();
            // The second RPC parameter, the declaration list, is skipped. Declared types are
            // neither parsed nor checked as SQL Server does them, and each value keeps the type it
            // arrived with.
            if (n == 0) sql = (string)value;
            else if (n > 1) ps.Add(new SqliteParameter(name, value));
            n++;
        }
        return Execute(sql, ps, true);
    }

    static byte[] Execute(string sql, List<SqliteParameter> ps, bool rpc)
    {
        Tokens w = new Tokens();
        try
        {
            // One lock serializes every statement from every connection, unlike SQL Server, which
            // runs sessions at the same time.
            lock (dbLock) Run(ToSqlite(sql), ps, w, rpc);
        }
        catch (Exception ex)
        {
            return Error(ex.Message, rpc);
        }
        if (rpc)
        {
            w.Byte(0x79); w.Int(0);
            w.Byte(0xFE); w.UShort(0); w.UShort(0); w.Long(0);
        }
        return w.ToArray();
    }

    static void Run(string sql, List<SqliteParameter> ps)
    {
        lock (dbLock) Run(sql, ps, new Tokens(), false);
    }

    static void Run(string sql, List<SqliteParameter> ps, Tokens w, bool rpc)
    {
        using (SqliteCommand cmd = new SqliteCommand(sql, db))
        {
            if (ps != null) foreach (SqliteParameter p in ps) cmd.Parameters.Add(p);
            using (SqliteDataReader rd = cmd.ExecuteReader())
            {
                do
                {
                    if (rd.FieldCount == 0) continue;
                    List<object[]> rows = new List<object[]>();
                    while (rd.Read())
                    {
                        object[] row = new object[rd.FieldCount];
                        for (int i = 0; i < row.Length; i++) row[i] = Value(rd, i);
                        rows.Add(row);
                    }
                    WriteResult(w, rd, rows);
                    w.Done(0x11, 0xC1, rpc, rows.Count);
                } while (rd.NextResult());
                int affected = rd.RecordsAffected;
                w.Done(affected >= 0 ? 0x10 : 0, 0xC3, rpc, Math.Max(affected, 0));
            }
        }
    }

    static object Value(SqliteDataReader rd, int i)
    {
        if (rd.IsDBNull(i)) return DBNull.Value;
        try { return rd.GetValue(i); }
        catch (FormatException) { return rd.GetString(i); }
        catch (InvalidCastException) { return rd.GetString(i); }
    }

    // Column types: whole numbers as INTN, other numbers as FLTN, dates as DATETIMEN, the rest as
    // NVARCHAR(max). A column is typed from the values it holds, its declared type when all are null.
    static void WriteResult(Tokens w, SqliteDataReader rd, List<object[]> rows)
    {
        int count = rd.FieldCount;
        char[] kinds = new char[count];
        for (int i = 0; i < count; i++)
        {
            char kind = ' ';
            foreach (object[] row in rows)
            {
                object v = row[i];
                if (v is DBNull) continue;
                char k = v is string ? 's' : v is DateTime ? 'd' : v is double || v is float || v is decimal ? 'f'
                    : v is bool || v is int || v is short || v is byte ? 'i' : v is long ? (((long)v) > int.MaxValue || ((long)v) < int.MinValue ? 'l' : 'i') : 's';
                if (kind == ' ' || kind == k) kind = k;
                else if ((kind == 'i' || kind == 'l') && (k == 'i' || k == 'l')) kind = 'l';
                else if ((kind == 'i' || kind == 'l' || kind == 'f') && (k == 'i' || k == 'l' || k == 'f')) kind = 'f';
                else kind = 's';
            }
            if (kind == ' ')
            {
                string decl = (rd.GetDataTypeName(i) ?? "").ToLowerInvariant();
                kind = decl.Contains("int") || decl == "bit" ? 'i' : decl.Contains("float") || decl.Contains("real") || decl.Contains("money") || decl.Contains("decimal") || decl.Contains("numeric") ? 'f'
                    : decl.Contains("date") ? 'd' : 's';
            }
            kinds[i] = kind;
        }
        w.Byte(0x81); w.UShort(count);
        for (int i = 0; i < count; i++)
        {
            w.Int(0); w.UShort(0x0001);
            switch (kinds[i])
            {
                case 'i': w.Byte(0x26); w.Byte(4); break;
                case 'l': w.Byte(0x26); w.Byte(8); break;
                case 'f': w.Byte(0x6D); w.Byte(8); break;
                case 'd': w.Byte(0x6F); w.Byte(8); break;
                default: w.Byte(0xE7); w.UShort(0xFFFF); w.Raw(collation); break;
            }
            w.BVarChar(rd.GetName(i));
        }
        foreach (object[] row in rows)
        {
            w.Byte(0xD1);
            for (int i = 0; i < count; i++)
            {
                object v = row[i];
                bool isNull = v is DBNull;
                switch (kinds[i])
                {
                    case 'i': if (isNull) w.Byte(0); else { w.Byte(4); w.Int(Convert.ToInt32(v)); } break;
                    case 'l': if (isNull) w.Byte(0); else { w.Byte(8); w.Long(Convert.ToInt64(v)); } break;
                    case 'f': if (isNull) w.Byte(0); else { w.Byte(8); w.Raw(BitConverter.GetBytes(Convert.ToDouble(v))); } break;
                    case 'd':
                        if (isNull) w.Byte(0);
                        else
                        {
                            DateTime d = (DateTime)v;
                            w.Byte(8);
                            w.Int((d.Date - new DateTime(1900, 1, 1)).Days);
                            w.Int((int)Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3));
                        }
                        break;
                    default:
                        if (isNull) { w.Long(-1); break; }
                        string text = v is DateTime ? ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss") : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture);
                        byte[] b = Encoding.Unicode.GetBytes(text);
                        w.Long(b.Length);
                        if (b.Length > 0) { w.Int(b.Length); w.Raw(b); }
                        w.Int(0);
                        break;
                }
            }
        }
    }

    static byte[] Error(string message, bool rpc)
    {
        Tokens e = new Tokens();
        // Every failure goes out as error number 50000, state 1, severity 16, with SQLite's
        // message text, whereas SQL Server sends the number and severity of the actual error.
        e.Int(50000); e.Byte(1); e.Byte(16);
        e.UShort(message.Length); e.Raw(Encoding.Unicode.GetBytes(message));
        e.BVarChar("stand-in"); e.BVarChar(""); e.Int(1);
        Tokens w = new Tokens();
        w.Byte(0xAA); w.UShort(e.Length); w.Raw(e.ToArray());
        w.Done(0x02, 0, false);
        return w.ToArray();
    }

    // ---- T-SQL to SQLite ----

    // Rewrites outside string literals and -- comments: TOP n, + beside a string literal, int IDENTITY primary keys,
    // getdate(), and in CREATE TABLE text columns that compare without regard to case, as SQL Server's do by default.
    public static string ToSqlite(string sql)
    {
        List<string> parts = new List<string>();
        int i = 0;
        while (i < sql.Length)
        {
            int start = i;
            if (sql[i] == '\'')
            {
                i++;
                while (i < sql.Length && !(sql[i] == '\'' && (i + 1 >= sql.Length || sql[i + 1] != '\''))) i += sql[i] == '\'' ? 2 : 1;
                i++;
            }
            else
                while (i < sql.Length && sql[i] != '\'')
                    i = sql[i] == '-' && i + 1 < sql.Length && sql[i + 1] == '-' && sql.IndexOf('\n', i) > 0 ? sql.IndexOf('\n', i) : i + 1;
            parts.Add(sql.Substring(start, Math.Min(i, sql.Length) - start));
        }
        string limit = "";
        bool create = Regex.IsMatch(sql, @"\bCREATE\s+TABLE\b", RegexOptions.IgnoreCase);
        for (int p = 0; p < parts.Count; p++)
        {
            if (parts[p].StartsWith("'")) continue;
            string s = parts[p];
            Match top = Regex.Match(s, @"\bTOP\s+(\d+)\s", RegexOptions.IgnoreCase);
            // TOP is removed, and its count becomes a single LIMIT at the end of the whole batch,
            // with the last count found kept; SQL Server applies each TOP to its own SELECT.
            if (top.Success) { limit = " LIMIT " + top.Groups[1].Value; s = s.Remove(top.Index, top.Length); }
            s = Regex.Replace(s, @"\bint\s+IDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)\s+(NOT\s+NULL\s+)?PRIMARY\s+KEY", "INTEGER PRIMARY KEY AUTOINCREMENT", RegexOptions.IgnoreCase);
            if (create) s = Regex.Replace(s, @"\b(n?varchar\s*\(\s*\w+\s*\)|n?text\b)", "$1 COLLATE NOCASE", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"\bgetdate\s*\(\s*\)", "datetime('now','localtime')", RegexOptions.IgnoreCase);
            if (p > 0) s = Regex.Replace(s, @"^\s*\+", "||");
            if (p < parts.Count - 1) s = Regex.Replace(s, @"\+\s*$", "||");
            parts[p] = s;
        }
        string result = string.Concat(parts.ToArray()).TrimEnd();
        if (limit != "") result = result.TrimEnd(';') + limit;
        return result;
    }

    // ---- reading and writing tokens ----

    class Reader
    {
        public byte[] b;
        public int pos;
        public Reader(byte[] data) { b = data; }
        public int Byte() { return b[pos++]; }
        public int UShort() { int v = b[pos] | (b[pos + 1] << 8); pos += 2; return v; }
        public string BVarChar() { int n = Byte(); string s = Encoding.Unicode.GetString(b, pos, n * 2); pos += n * 2; return s; }

        public object Value()
        {
            int type = Byte();
            switch (type)
            {
                case 0xE7: case 0xA7:
                {
                    int max = UShort();
                    pos += 5;
                    byte[] data;
                    if (max == 0xFFFF)
                    {
                        long total = BitConverter.ToInt64(b, pos); pos += 8;
                        if (total == -1) return DBNull.Value;
                        MemoryStream m = new MemoryStream();
                        int chunk;
                        while ((chunk = BitConverter.ToInt32(b, pos)) != 0) { pos += 4; m.Write(b, pos, chunk); pos += chunk; }
                        pos += 4;
                        data = m.ToArray();
                    }
                    else
                    {
                        int n = UShort();
                        if (n == 0xFFFF) return DBNull.Value;
                        data = new byte[n]; Buffer.BlockCopy(b, pos, data, 0, n); pos += n;
                    }
                    // Varchar parameter bytes are always decoded as code page 936, ignoring the
                    // collation sent with them, which SQL Server would use.
                    return type == 0xE7 ? Encoding.Unicode.GetString(data) : gbk.GetString(data);
                }
                case 0x26: case 0x68:
                {
                    Byte();
                    int n = Byte();
                    long v = n == 1 ? b[pos] : n == 2 ? BitConverter.ToInt16(b, pos) : n == 4 ? BitConverter.ToInt32(b, pos) : n == 8 ? BitConverter.ToInt64(b, pos) : 0;
                    pos += n;
                    if (n == 0) return DBNull.Value;
                    return v;
                }
                case 0x6D:
                {
                    Byte();
                    int n = Byte();
                    double v = n == 4 ? BitConverter.ToSingle(b, pos) : n == 8 ? BitConverter.ToDouble(b, pos) : 0;
                    pos += n;
                    if (n == 0) return DBNull.Value;
                    return v;
                }
                case 0x6F:
                {
                    Byte();
                    int n = Byte();
                    if (n == 0) return DBNull.Value;
                    DateTime d = new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(b, pos)).AddMilliseconds(BitConverter.ToInt32(b, pos + 4) / 0.3);
                    pos += n;
                    // A datetime parameter reaches SQLite as text without milliseconds, where SQL
                    // Server keeps a datetime value.
                    return d.ToString("yyyy-MM-dd HH:mm:ss");
                }
                default:
                    // Parameter types other than the string, integer, bit, float and datetime
                    // forms above are refused here, though SQL Server accepts them.
                    throw new NotSupportedException("parameter type 0x" + type.ToString("X2"));
            }
        }
    }

    class Tokens
    {
        MemoryStream m = new MemoryStream();
        public int Length { get { return (int)m.Length; } }
        public byte[] ToArray() { return m.ToArray(); }
        public void Byte(int v) { m.WriteByte((byte)v); }
        public void UShort(int v) { m.WriteByte((byte)v); m.WriteByte((byte)(v >> 8)); }
        public void Int(int v) { Raw(BitConverter.GetBytes(v)); }
        public void Long(long v) { Raw(BitConverter.GetBytes(v)); }
        public void Raw(byte[] v) { m.Write(v, 0, v.Length); }
        public void BVarChar(string s) { Byte(s.Length); Raw(Encoding.Unicode.GetBytes(s)); }
        public void Done(int status, int cmd, bool inProc, long count = 0)
        {
            Byte(inProc ? 0xFF : 0xFD); UShort(status); UShort(cmd); Long(count);
        }
    }
}
