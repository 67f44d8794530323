// Part of the SQL Server stand-in: one TDS client connection (PRELOGIN, LOGIN7, SQLBatch,
// RPC sp_executesql), with its own PostgreSQL connection that runs the batches.
using System.Globalization;
using System.Numerics;
using System.Net.Sockets;
using System.Text;
using Npgsql;

namespace SqlServerStandIn;

class TdsSession
{
    readonly TcpClient client;
    readonly string connectionString;
    NetworkStream stream;
    int packetSize = 4096;

    public TdsSession(TcpClient client, string connectionString)
    {
        this.client = client;
        this.connectionString = connectionString;
    }

    public void Run()
    {
        using (client)
        using (var pg = new NpgsqlConnection(connectionString))
        {
            stream = client.GetStream();
            TSql tsql = null;
            try
            {
                while (true)
                {
                    var (type, payload) = ReadMessage();
                    if (payload == null)
                        return;
                    var w = new Writer();
                    switch (type)
                    {
                        case 0x12:
                            PreLogin(w);
                            break;
                        case 0x10:
                            pg.Open();
                            tsql = new TSql(pg);
                            Login(w, payload);
                            break;
                        case 0x01:
                            Batch(w, tsql, payload);
                            break;
                        case 0x03:
                            Rpc(w, tsql, payload);
                            break;
                        case 0x06:
                            // An attention is only acknowledged: each batch runs to its end before
                            // the next message is read, so nothing is cancelled as SQL Server
                            // would cancel it.
                            Done(w, 0x20, 0);
                            break;
                        default:
                            Error(w, "request type not supported by the SQL Server stand-in");
                            Done(w, 0x02, 0);
                            break;
                    }
                    Send(w.ToArray(), type == 0x10 ? 4096 : packetSize);
                }
            }
            catch (IOException)
            {
            }
        }
    }

    (byte, byte[]) ReadMessage()
    {
        var payload = new MemoryStream();
        byte type = 0;
        var header = new byte[8];
        while (true)
        {
            if (!ReadExactly(header))
                return (0, null);
            type = header[0];
            var body = new byte[(header[2] << 8 | header[3]) - 8];
            if (!ReadExactly(body))
                return (0, null);
            payload.Write(body);
            if ((header[1] & 0x01) != 0)
                return (type, payload.ToArray());
        }
    }

    bool ReadExactly(byte[] buffer)
    {
        int read = 0;
        while (read < buffer.Length)
        {
            int n = stream.Read(buffer, read, buffer.Length - read);
            if (n == 0)
                return false;
            read += n;
        }
        return true;
    }

    void Send(byte[] message, int size)
    {
        int chunk = size - 8, offset = 0;
        byte id = 1;
        do
        {
            int length = Math.Min(chunk, message.Length - offset);
            bool last = offset + length >= message.Length;
            var packet = new byte[length + 8];
            packet[0] = 0x04;
            packet[1] = (byte)(last ? 0x01 : 0x00);
            packet[2] = (byte)((length + 8) >> 8);
            packet[3] = (byte)(length + 8);
            packet[6] = id++;
            Array.Copy(message, offset, packet, 8, length);
            stream.Write(packet);
            offset += length;
        } while (offset < message.Length);
    }

    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

    static void PreLogin(Writer w)
    {
        var options = new (byte Token, byte[] Value)[]
        {
            (0x00, new byte[] { 16, 0, 0, 0, 0, 0 }), // VERSION
            (0x01, new byte[] { 0x02 }),              // ENCRYPTION: not supported
            (0x02, new byte[] { 0x00 }),              // INSTOPT
            (0x03, new byte[] { 0, 0, 0, 0 }),        // THREADID
            (0x04, new byte[] { 0x00 }),              // MARS off
        };
        int offset = options.Length * 5 + 1;
        foreach (var o in options)
        {
            w.U8(o.Token);
            w.U8((byte)(offset >> 8)); w.U8((byte)offset);
            w.U8((byte)(o.Value.Length >> 8)); w.U8((byte)o.Value.Length);
            offset += o.Value.Length;
        }
        w.U8(0xFF);
        foreach (var o in options)
            w.Bytes(o.Value);
    }

    /// <summary>
    /// The user name, password and database in LOGIN7 are never read, so any login is accepted and
    /// the database is always reported as SCRAP, unlike SQL Server.
    /// </summary>
    void Login(Writer w, byte[] login)
    {
        int requested = BitConverter.ToInt32(login, 8);
        packetSize = requested >= 512 && requested <= 32767 ? requested : 4096;
        EnvChange(w, 1, "SCRAP", "master");
        EnvChange(w, 4, packetSize.ToString(CultureInfo.InvariantCulture), "4096");
        w.U8(0xE3); // ENVCHANGE SQL collation, which SqlClient writes into each text parameter
        w.U16(8);
        w.U8(7);
        w.U8(5);
        w.Bytes(Collation);
        w.U8(0);
        var ack = new Writer();
        ack.U8(1);
        ack.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 });
        ack.BVarChar("SQL Server stand-in");
        ack.Bytes(new byte[] { 16, 0, 0, 0 });
        w.U8(0xAD);
        w.U16((ushort)ack.Length);
        w.Bytes(ack.ToArray());
        if ((login[27] & 0x10) != 0)
        {
            w.U8(0xAE); // FEATUREEXTACK: no feature taken
            w.U8(0xFF);
        }
        Done(w, 0, 0);
    }

    static void EnvChange(Writer w, byte type, string newValue, string oldValue)
    {
        var e = new Writer();
        e.U8(type);
        e.BVarChar(newValue);
        e.BVarChar(oldValue);
        w.U8(0xE3);
        w.U16((ushort)e.Length);
        w.Bytes(e.ToArray());
    }

    static void Batch(Writer w, TSql tsql, byte[] payload)
    {
        int headers = BitConverter.ToInt32(payload, 0);
        string text = Encoding.Unicode.GetString(payload, headers, payload.Length - headers);
        Results(w, () => tsql.Execute(text), false);
    }

    // sp_executesql (ProcID 10, or by name): the statement, the parameters' declaration, then
    // the values, which reach PostgreSQL as parameters.
    static void Rpc(Writer w, TSql tsql, byte[] payload)
    {
        int p = BitConverter.ToInt32(payload, 0);
        int nameLength = BitConverter.ToUInt16(payload, p);
        bool executeSql = nameLength == 0xFFFF ? BitConverter.ToUInt16(payload, p + 2) == 10
            : Encoding.Unicode.GetString(payload, p + 2, nameLength * 2).Equals("sp_executesql", StringComparison.OrdinalIgnoreCase);
        p += (nameLength == 0xFFFF ? 4 : 2 + nameLength * 2) + 2;
        var values = new List<(string Name, object Value)>();
        while (executeSql && p < payload.Length)
        {
            string name = Encoding.Unicode.GetString(payload, p + 1, payload[p] * 2);
            p += 1 + payload[p] * 2 + 1;
            values.Add((name, ReadValue(payload, ref p)));
        }
        // The second value, the parameter declaration, is skipped, so values keep the type they
        // arrived with instead of the declared type SQL Server would convert them to.
        Results(w, () => executeSql && values.Count > 0 && values[0].Value is string text
            ? tsql.Execute(text, values.Skip(2).ToDictionary(v => v.Name, v => v.Value, StringComparer.OrdinalIgnoreCase))
            : throw new NotSupportedException("only sp_executesql is served by the SQL Server stand-in"), true);
    }

    /// <summary>
    /// Only INTN, NVARCHAR and NTEXT parameters are read; bit, datetime, decimal, float or binary
    /// values, which SQL Server takes, throw NotSupportedException out of Rpc.
    /// </summary>
    static object ReadValue(byte[] b, ref int p)
    {
        byte type = b[p++];
        switch (type)
        {
            case 0x26: // INTN
                int size = b[p + 1];
                p += 2 + size;
                return size switch { 0 => null, 1 => b[p - 1], 2 => BitConverter.ToInt16(b, p - 2), 4 => BitConverter.ToInt32(b, p - 4), _ => BitConverter.ToInt64(b, p - 8) };
            case 0xE7: // NVARCHAR
                p += 7;
                int length = BitConverter.ToUInt16(b, p);
                p += 2 + (length == 0xFFFF ? 0 : length);
                return length == 0xFFFF ? null : Encoding.Unicode.GetString(b, p - length, length);
            case 0x63: // NTEXT, for a statement over 4000 characters
                p += 9;
                int ntext = BitConverter.ToInt32(b, p);
                p += 4 + Math.Max(ntext, 0);
                return ntext < 0 ? null : Encoding.Unicode.GetString(b, p - ntext, ntext);
            default:
                throw new NotSupportedException($"parameter type 0x{type:X2} is not served by the SQL Server stand-in");
        }
    }

    // Each statement's result and DONE (DONEINPROC inside an RPC, closed by RETURNSTATUS and DONEPROC).
    static void Results(Writer w, Func<IEnumerable<StatementResult>> run, bool rpc)
    {
        List<StatementResult> results;
        try
        {
            results = run().ToList();
        }
        catch (Exception ex)
        {
            results = new List<StatementResult> { new StatementResult { Error = ex.Message } };
        }
        byte done = (byte)(rpc ? 0xFF : 0xFD);
        if (results.Count == 0 && !rpc)
            Done(w, 0, 0);
        for (int i = 0; i < results.Count; i++)
        {
            StatementResult r = results[i];
            ushort more = (ushort)(i < results.Count - 1 || rpc ? 0x01 : 0x00);
            if (r.Error != null)
            {
                Error(w, r.Error);
                Done(w, (ushort)(0x02 | more), 0, done);
                continue;
            }
            if (r.Names != null)
                ResultSet(w, r);
            Done(w, (ushort)(0x10 | more), r.RecordsAffected, done);
        }
        if (rpc)
        {
            // The return status is always 0, and output parameters are never sent back.
            w.U8(0x79); // RETURNSTATUS
            w.U32(0);
            Done(w, 0, 0, 0xFE);
        }
    }

    static void Error(Writer w, string message)
    {
        var e = new Writer();
        // Every error goes out as number 50000, state 1, class 16, so a client sees neither
        // PostgreSQL's code nor the number SQL Server would use.
        e.U32(50000);
        e.U8(1);
        e.U8(16);
        e.U16((ushort)message.Length);
        e.Bytes(Encoding.Unicode.GetBytes(message));
        e.BVarChar("SQL Server stand-in");
        e.BVarChar("");
        e.U32(1);
        w.U8(0xAA);
        w.U16((ushort)e.Length);
        w.Bytes(e.ToArray());
    }

    static void Done(Writer w, ushort status, long rows, byte token = 0xFD)
    {
        w.U8(token);
        w.U16(status);
        w.U16(0);
        w.U64((ulong)rows);
    }

    enum ColumnType { Int, BigInt, Real, Float, Decimal, DateTime, NVarChar }

    /// <summary>
    /// A short or byte goes out as a 4-byte int and a bool or Guid as text, where SQL Server would
    /// send smallint, tinyint, bit or uniqueidentifier.
    /// </summary>
    static ColumnType TypeOf(Type t) =>
        t == typeof(int) || t == typeof(short) || t == typeof(byte) ? ColumnType.Int :
        t == typeof(long) ? ColumnType.BigInt :
        t == typeof(float) ? ColumnType.Real :
        t == typeof(double) ? ColumnType.Float :
        t == typeof(decimal) ? ColumnType.Decimal :
        t == typeof(DateTime) ? ColumnType.DateTime : ColumnType.NVarChar;

    static int ScaleOf(decimal d) => (decimal.GetBits(d)[3] >> 16) & 0xFF;

    static void ResultSet(Writer w, StatementResult r)
    {
        int count = r.Columns.Length;
        var types = new ColumnType[count];
        var scales = new int[count];
        w.U8(0x81);
        w.U16((ushort)count);
        for (int c = 0; c < count; c++)
        {
            types[c] = TypeOf(r.Columns[c].DataType);
            w.U32(0);
            w.U16(0x0001);
            switch (types[c])
            {
                case ColumnType.Int: w.U8(0x26); w.U8(4); break;
                case ColumnType.BigInt: w.U8(0x26); w.U8(8); break;
                case ColumnType.Real: w.U8(0x6D); w.U8(4); break;
                case ColumnType.Float: w.U8(0x6D); w.U8(8); break;
                case ColumnType.DateTime: w.U8(0x6F); w.U8(8); break;
                case ColumnType.Decimal:
                    scales[c] = r.Columns[c].NumericScale ??
                        r.Rows.Select(row => row[c] is decimal d ? ScaleOf(d) : 0).DefaultIfEmpty(0).Max();
                    // Precision is always 38 and scale at most 20; Value cuts off digits past the
                    // scale rather than rounding them.
                    scales[c] = Math.Min(scales[c], 20);
                    w.U8(0x6A); w.U8(17); w.U8(38); w.U8((byte)scales[c]);
                    break;
                default:
                    // Text columns are declared nvarchar(4000) and values are cut to 4000
                    // characters, where SQL Server would send an nvarchar(max) value whole.
                    w.U8(0xE7); w.U16(8000); w.Bytes(Collation);
                    break;
            }
            w.BVarChar(r.Names[c].Length > 255 ? r.Names[c][..255] : r.Names[c]);
        }
        foreach (object[] row in r.Rows)
        {
            w.U8(0xD1);
            for (int c = 0; c < count; c++)
                Value(w, types[c], scales[c], row[c]);
        }
    }

    static void Value(Writer w, ColumnType type, int scale, object v)
    {
        bool isNull = v == null || v is DBNull;
        if (isNull)
        {
            if (type == ColumnType.NVarChar) w.U16(0xFFFF); else w.U8(0);
            return;
        }
        switch (type)
        {
            case ColumnType.Int: w.U8(4); w.U32((uint)Convert.ToInt32(v)); break;
            case ColumnType.BigInt: w.U8(8); w.U64((ulong)Convert.ToInt64(v)); break;
            case ColumnType.Real: w.U8(4); w.Bytes(BitConverter.GetBytes((float)v)); break;
            case ColumnType.Float: w.U8(8); w.Bytes(BitConverter.GetBytes((double)v)); break;
            case ColumnType.DateTime:
                var dt = (DateTime)v;
                w.U8(8);
                w.U32((uint)(dt.Date - new DateTime(1900, 1, 1)).Days);
                w.U32((uint)Math.Min(Math.Round(dt.TimeOfDay.Ticks / (TimeSpan.TicksPerSecond / 300.0)), 300 * 86400 - 1));
                break;
            case ColumnType.Decimal:
                var d = (decimal)v;
                string[] parts = Math.Abs(d).ToString(CultureInfo.InvariantCulture).Split('.');
                string fraction = (parts.Length > 1 ? parts[1] : "").PadRight(scale, '0')[..scale];
                byte[] digits = BigInteger.Parse(parts[0] + fraction).ToByteArray();
                var value = new byte[16];
                Array.Copy(digits, value, Math.Min(digits.Length, 16));
                w.U8(17);
                w.U8((byte)(d < 0 ? 0 : 1));
                w.Bytes(value);
                break;
            default:
                // A time value goes out as text in whole seconds; SQL Server has a time type that
                // keeps fractions.
                string s = v is TimeSpan ts ? ts.ToString(@"hh\:mm\:ss") : Convert.ToString(v, CultureInfo.InvariantCulture);
                if (s.Length > 4000) s = s[..4000];
                w.U16((ushort)(s.Length * 2));
                w.Bytes(Encoding.Unicode.GetBytes(s));
                break;
        }
    }

    class Writer
    {
        readonly MemoryStream m = new();
        public int Length => (int)m.Length;
        public byte[] ToArray() => m.ToArray();
        public void U8(byte b) => m.WriteByte(b);
        public void U16(ushort v) => Bytes(BitConverter.GetBytes(v));
        public void U32(uint v) => Bytes(BitConverter.GetBytes(v));
        public void U64(ulong v) => Bytes(BitConverter.GetBytes(v));
        public void Bytes(byte[] b) => m.Write(b);
        public void BVarChar(string s)
        {
            U8((byte)s.Length);
            Bytes(Encoding.Unicode.GetBytes(s));
        }
    }
}
