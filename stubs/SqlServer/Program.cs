// Stand-in for Microsoft SQL Server, which can't be had on this machine. It speaks the part of
// TDS 7.4 that System.Data.SqlClient uses (PRELOGIN, LOGIN7, SQL batch, RPC sp_executesql, and
// begin, commit and rollback of a transaction) and hands the statements on to SQLite, translating
// the T-SQL that HRPhotoConvert sends.
// Usage: SqlServer <port> <database file> [SQL files to run when the database file is new]
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

var port = int.Parse(args[0]);
var database = args[1];
if (!File.Exists(database))
    using (var db = Open(database))
        foreach (var file in args.Skip(2))
            using (var cmd = new SqliteCommand(Translate(File.ReadAllText(file)), db))
                cmd.ExecuteNonQuery();

// SQL Server can take connections from other machines, but this listens only on the loopback
// address, on the port given first.
var listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
Console.WriteLine($"Listening on 127.0.0.1:{port}");
while (true)
{
    var client = listener.AcceptTcpClient();
    new Thread(() => Serve(client, database)) { IsBackground = true }.Start();
}

static SqliteConnection Open(string database)
{
    var db = new SqliteConnection("Data Source=" + database);
    db.Open();
    return db;
}

static void Serve(TcpClient client, string database)
{
    using var db = Open(database);
    using var stream = client.GetStream();
    using var _ = client;
    long transaction = 0;
    try
    {
        while (true)
        {
            var (type, message) = ReadMessage(stream);
            var output = new MemoryStream();
            var w = new BinaryWriter(output);
            byte done = type == 3 ? Tds.DoneProc : Tds.Done;
            try
            {
                switch (type)
                {
                    case 0x12: PreLogin(w); break;
                    case 0x10: Login(w, message); break;
                    case 0x01:
                        var headers = BitConverter.ToInt32(message, 0);
                        Execute(w, db, Encoding.Unicode.GetString(message, headers, message.Length - headers), [], Tds.Done);
                        Tds.WriteDone(w, Tds.Done, 0, null);
                        break;
                    case 0x03: Rpc(w, db, message); break;
                    // An attention is acknowledged at once with a DONE token. Each request here is
                    // served to its end before the next is read, so nothing is cancelled, whereas
                    // SQL Server stops the running request.
                    case 0x06: Tds.WriteDone(w, Tds.Done, 0x20, null); break;
                    case 0x0E: Transaction(w, db, message, ref transaction); break;
                    default: throw new NotSupportedException($"TDS message type 0x{type:X2}");
                }
            }
            catch (Exception e) when (e is SqliteException or NotSupportedException or ArgumentException)
            {
                Tds.WriteError(w, e.Message);
                Tds.WriteDone(w, done, 0x02, null);
            }
            WriteMessage(stream, output.ToArray());
        }
    }
    catch (Exception e) when (e is EndOfStreamException or IOException) { }
}

static (byte, byte[]) ReadMessage(Stream stream)
{
    var message = new MemoryStream();
    var header = new byte[8];
    do
    {
        stream.ReadExactly(header);
        var body = new byte[(header[2] << 8 | header[3]) - 8];
        stream.ReadExactly(body);
        message.Write(body);
    } while ((header[1] & 1) == 0);
    return (header[0], message.ToArray());
}

static void WriteMessage(Stream stream, byte[] data)
{
    const int size = Tds.PacketSize - 8;
    byte id = 1;
    for (int offset = 0; offset == 0 || offset < data.Length; offset += size)
    {
        var length = Math.Min(size, data.Length - offset);
        var last = offset + length == data.Length;
        stream.Write([4, (byte)(last ? 1 : 0), (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, id++, 0]);
        stream.Write(data, offset, length);
    }
}

static void PreLogin(BinaryWriter w)
{
    // VERSION 11.0, ENCRYPTION 2 (not supported: no TLS), INSTOPT 0 (instance matches), MARS 0.
    byte[] options = [0, 1, 2, 4];
    byte[][] values = [[11, 0, 0, 0, 0, 0], [2], [0], [0]];
    var offset = options.Length * 5 + 1;
    for (int i = 0; i < options.Length; i++)
    {
        w.Write(options[i]);
        w.Write([(byte)(offset >> 8), (byte)offset, 0, (byte)values[i].Length]);
        offset += values[i].Length;
    }
    w.Write((byte)0xFF);
    foreach (var value in values) w.Write(value);
}

static void Login(BinaryWriter w, byte[] login)
{
    // Any login is accepted. The database name stands at ibDatabase/cchDatabase (offset 68).
    var name = Encoding.Unicode.GetString(login, BitConverter.ToUInt16(login, 68), BitConverter.ToUInt16(login, 70) * 2);
    // The requested database is reported as current, with master as the old value, without
    // checking that it exists. SQL Server refuses a login to a database that does not exist.
    Tds.WriteEnvChange(w, 1, Tds.BVarChar(name.Length > 0 ? name : "master"), Tds.BVarChar("master"));
    Tds.WriteEnvChange(w, 7, [5, .. Tds.Collation], [0]);
    Tds.WriteEnvChange(w, 4, Tds.BVarChar(Tds.PacketSize.ToString()), Tds.BVarChar(Tds.PacketSize.ToString()));
    var program = Tds.BVarChar("SQL Server stand-in");
    w.Write(Tds.LoginAck);
    w.Write((ushort)(1 + 4 + program.Length + 4));
    w.Write((byte)1);
    w.Write([0x74, 0, 0, 4]);
    w.Write(program);
    w.Write([11, 0, 0, 0]);
    Tds.WriteDone(w, Tds.Done, 0, null);
}

static void Rpc(BinaryWriter w, SqliteConnection db, byte[] message)
{
    var p = BitConverter.ToInt32(message, 0);
    if (BitConverter.ToUInt16(message, p) != 0xFFFF || BitConverter.ToUInt16(message, p + 2) != 10)
        throw new NotSupportedException("Only sp_executesql is served.");
    p += 6;
    var values = new List<(string Name, object Value)>();
    while (p < message.Length)
    {
        var name = Encoding.Unicode.GetString(message, p + 1, message[p] * 2);
        p += 1 + message[p] * 2 + 1;
        values.Add((name, ReadValue(message, ref p)));
    }
    // First the statement, then the declarations, then the named values.
    Execute(w, db, (string)values[0].Value, values.Skip(2), Tds.DoneInProc);
    w.Write(Tds.ReturnStatus);
    w.Write(0);
    Tds.WriteDone(w, Tds.DoneProc, 0, null);
}

// Transaction manager request: 5 begins, 7 commits and 8 rolls back the connection's transaction,
// which the client then names by the 8-byte descriptor of the ENVCHANGE.
static void Transaction(BinaryWriter w, SqliteConnection db, byte[] message, ref long transaction)
{
    var request = BitConverter.ToUInt16(message, BitConverter.ToInt32(message, 0));
    var sql = request switch { 5 => "BEGIN", 7 => "COMMIT", 8 => "ROLLBACK", _ => throw new NotSupportedException($"Transaction request {request} is not served.") };
    using (var cmd = new SqliteCommand(sql, db))
        cmd.ExecuteNonQuery();
    byte[] descriptor = [8, .. BitConverter.GetBytes(request == 5 ? ++transaction : transaction)];
    if (request == 5) Tds.WriteEnvChange(w, 8, descriptor, [0]);
    else Tds.WriteEnvChange(w, (byte)(request == 7 ? 9 : 10), [0], descriptor);
    Tds.WriteDone(w, Tds.Done, 0, null);
}

static object ReadValue(byte[] m, ref int p)
{
    // Only nvarchar, intn and datetimen parameters are read, and any other type throws. SQL Server
    // accepts every TDS data type as a parameter.
    var type = m[p++];
    int length;
    switch (type)
    {
        case 0xE7: // NVARCHAR: max length, collation, then the value (PLP for nvarchar(max))
            var max = BitConverter.ToUInt16(m, p);
            p += 2 + 5;
            if (max == 0xFFFF)
            {
                var total = BitConverter.ToUInt64(m, p);
                p += 8;
                if (total == ulong.MaxValue) return null;
                var text = new MemoryStream();
                for (int chunk; (chunk = BitConverter.ToInt32(m, p)) != 0; p += chunk)
                    text.Write(m, p += 4, chunk);
                p += 4;
                return Encoding.Unicode.GetString(text.ToArray());
            }
            length = BitConverter.ToUInt16(m, p);
            p += 2;
            if (length == 0xFFFF) return null;
            p += length;
            return Encoding.Unicode.GetString(m, p - length, length);
        case 0x26: // INTN
            length = m[p + 1];
            p += 2 + length;
            return length switch { 0 => null, 1 => m[p - 1], 2 => BitConverter.ToInt16(m, p - 2), 4 => BitConverter.ToInt32(m, p - 4), _ => BitConverter.ToInt64(m, p - 8) };
        case 0x6F: // DATETIMN: days since 1900-01-01, then 1/300 seconds
            length = m[p + 1];
            p += 2 + length;
            if (length == 0) return null;
            return new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(m, p - 8)).AddMilliseconds(BitConverter.ToUInt32(m, p - 4) * 10 / 3.0);
        default:
            throw new NotSupportedException($"Parameter type 0x{type:X2} is not served.");
    }
}

static void Execute(BinaryWriter w, SqliteConnection db, string sql, IEnumerable<(string Name, object Value)> parameters, byte done)
{
    using var cmd = new SqliteCommand(Translate(sql), db);
    foreach (var (name, value) in parameters)
        cmd.Parameters.AddWithValue(name, value ?? DBNull.Value);
    using var reader = cmd.ExecuteReader();
    do
    {
        if (reader.FieldCount == 0) continue;
        // Every column goes out as nvarchar(max).
        w.Write(Tds.ColMetadata);
        w.Write((ushort)reader.FieldCount);
        for (int i = 0; i < reader.FieldCount; i++)
        {
            w.Write(0u);
            w.Write((ushort)1);
            w.Write([0xE7, 0xFF, 0xFF, .. Tds.Collation]);
            w.Write(Tds.BVarChar(reader.GetName(i)));
        }
        long rows = 0;
        for (; reader.Read(); rows++)
        {
            w.Write(Tds.Row);
            for (int i = 0; i < reader.FieldCount; i++)
            {
                if (reader.IsDBNull(i)) { w.Write(ulong.MaxValue); continue; }
                var value = Encoding.Unicode.GetBytes(Convert.ToString(reader.GetValue(i), CultureInfo.InvariantCulture));
                w.Write((ulong)value.Length);
                if (value.Length > 0) { w.Write(value.Length); w.Write(value); }
                w.Write(0);
            }
        }
        Tds.WriteDone(w, done, 1, rows);
    } while (reader.NextResult());
    if (reader.RecordsAffected >= 0) Tds.WriteDone(w, done, 1, reader.RecordsAffected);
}

// T-SQL to SQLite: isnull( is ifnull(, Convert(nvarchar(max), x) is x, and + outside string
// literals joins strings (the only + the callers send).
static string Translate(string sql)
{
    sql = Regex.Replace(sql, @"\bisnull\(", "ifnull(", RegexOptions.IgnoreCase);
    sql = Regex.Replace(sql, @"\bconvert\(\s*nvarchar\(max\)\s*,", "(", RegexOptions.IgnoreCase);
    return Regex.Replace(sql, @"('[^']*')|\+", m => m.Groups[1].Success ? m.Value : "||");
}

static class Tds
{
    public const int PacketSize = 4096;
    public const byte ColMetadata = 0x81, Row = 0xD1, ReturnStatus = 0x79, LoginAck = 0xAD;
    public const byte Done = 0xFD, DoneProc = 0xFE, DoneInProc = 0xFF;
    // SQL_Latin1_General_CP1_CI_AS: LCID 0x0409, flags, sort id 52.
    public static readonly byte[] Collation = [0x09, 0x04, 0xD0, 0x00, 0x34];

    public static byte[] BVarChar(string s) => [(byte)s.Length, .. Encoding.Unicode.GetBytes(s)];

    public static void WriteEnvChange(BinaryWriter w, byte type, byte[] newValue, byte[] oldValue)
    {
        w.Write((byte)0xE3);
        w.Write((ushort)(1 + newValue.Length + oldValue.Length));
        w.Write(type);
        w.Write(newValue);
        w.Write(oldValue);
    }

    // Status 0x01 more, 0x02 error, 0x10 count given, 0x20 attention acknowledged.
    public static void WriteDone(BinaryWriter w, byte token, ushort status, long? count)
    {
        w.Write(token);
        w.Write((ushort)(status | (count.HasValue ? 0x10 : 0)));
        w.Write((ushort)0);
        w.Write(count ?? 0);
    }

    public static void WriteError(BinaryWriter w, string message)
    {
        var text = Encoding.Unicode.GetBytes(message);
        w.Write((byte)0xAA);
        w.Write((ushort)(4 + 1 + 1 + 2 + text.Length + 1 + 1 + 4));
        w.Write(50000);
        w.Write((byte)1);
        w.Write((byte)16);
        w.Write((ushort)message.Length);
        w.Write(text);
        w.Write((byte)0);
        w.Write((byte)0);
        w.Write(0);
    }
}
