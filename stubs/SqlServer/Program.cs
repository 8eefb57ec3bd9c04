// Stand-in for SQL Server, which can't be had here. It listens on 127.0.0.1, answers the TDS that the site's
// System.Data.SqlClient sends (pre-login, login, SQL batch, sp_executesql with nvarchar parameters, transaction
// manager requests) and hands all the SQL on to PostgreSQL, which does the real work and checks the credentials.
// Usage: SqlServer [port] [postgres host:port]   (defaults 14330 and 127.0.0.1:5432)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Npgsql;
using NpgsqlTypes;

// The loop never ends; each accepted connection gets its own TdsSession on a background task,
// which opens its own unpooled PostgreSQL connection at login and keeps the open transaction, if
// any, until a commit or rollback request.
int port = args.Length > 0 ? int.Parse(args[0]) : 14330;
string[] postgres = (args.Length > 1 ? args[1] : "127.0.0.1:5432").Split(':');
TcpListener listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + port);
while (true)
{
    TcpClient client = listener.AcceptTcpClient();
    _ = Task.Run(() => new TdsSession(client.GetStream(), postgres[0], postgres[1]).Serve(client));
}

class TdsSession
{
    const int PacketSize = 4096;
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    readonly Stream stream;
    readonly string pgHost, pgPort;
    NpgsqlConnection pg;
    NpgsqlTransaction tx;
    long txId;
    byte[] tdsVersion = { 0x74, 0, 0, 4 };

    public TdsSession(Stream stream, string pgHost, string pgPort)
    {
        this.stream = stream;
        this.pgHost = pgHost;
        this.pgPort = pgPort;
    }

    public void Serve(TcpClient client)
    {
        using (client)
        {
            try
            {
                byte type;
                byte[] message;
                while ((message = Read(out type)) != null)
                {
                    if (type == 0x12) PreLogin();
                    else if (type == 0x10 && !Login(message)) break;
                    else if (type == 0x01) Batch(Encoding.Unicode.GetString(message, AllHeaders(message), message.Length - AllHeaders(message)));
                    else if (type == 0x03) Rpc(message, AllHeaders(message));
                    else if (type == 0x0E) Transaction(message, AllHeaders(message));
                    else if (type == 0x06) Send(Done(0x20, 0));
                }
            }
            catch (Exception ex) when (ex is IOException || ex is SocketException)
            {
            }
            pg?.Dispose();
        }
    }

    // One message: the payloads of its packets up to the one marked end of message.
    byte[] Read(out byte type)
    {
        MemoryStream message = new MemoryStream();
        byte[] header = new byte[8];
        type = 0;
        do
        {
            if (!Fill(header)) return null;
            type = header[0];
            byte[] payload = new byte[(header[2] << 8 | header[3]) - 8];
            if (!Fill(payload)) return null;
            message.Write(payload);
        } while ((header[1] & 0x01) == 0);
        return message.ToArray();
    }

    bool Fill(byte[] buffer)
    {
        for (int read = 0, n; read < buffer.Length; read += n)
            if ((n = stream.Read(buffer, read, buffer.Length - read)) == 0) return false;
        return true;
    }

    void Send(byte[] tokens, byte type = 0x04)
    {
        for (int offset = 0, packet = 1; offset < tokens.Length || offset == 0; packet++)
        {
            int length = Math.Min(PacketSize - 8, tokens.Length - offset);
            bool last = offset + length >= tokens.Length;
            byte[] header = { type, (byte)(last ? 1 : 0), (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, (byte)packet, 0 };
            stream.Write(header);
            stream.Write(tokens, offset, length);
            offset += length;
            if (last) break;
        }
        stream.Flush();
    }

    void PreLogin()
    {
        // version, encryption not supported, instance ok, thread id, MARS off
        byte[] options = { 0, 1, 2, 3, 4 };
        byte[][] values = { new byte[] { 11, 0, 0, 0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[4], new byte[] { 0 } };
        MemoryStream body = new MemoryStream();
        int offset = options.Length * 5 + 1;
        for (int i = 0; i < options.Length; i++)
        {
            body.Write(new byte[] { options[i], (byte)(offset >> 8), (byte)offset, 0, (byte)values[i].Length });
            offset += values[i].Length;
        }
        body.WriteByte(0xFF);
        foreach (byte[] value in values) body.Write(value);
        Send(body.ToArray());
    }

    bool Login(byte[] login)
    {
        tdsVersion = new[] { login[7], login[6], login[5], login[4] };
        string Field(int at) => Encoding.Unicode.GetString(login, BitConverter.ToUInt16(login, at), BitConverter.ToUInt16(login, at + 2) * 2);
        byte[] password = new byte[BitConverter.ToUInt16(login, 46) * 2];
        Array.Copy(login, BitConverter.ToUInt16(login, 44), password, 0, password.Length);
        for (int i = 0; i < password.Length; i++)
        {
            int b = password[i] ^ 0xA5;
            password[i] = (byte)((b & 0x0F) << 4 | b >> 4);
        }
        string database = Field(68);
        try
        {
            pg = new NpgsqlConnection(new NpgsqlConnectionStringBuilder() { Host = pgHost, Port = int.Parse(pgPort), Username = Field(40), Password = Encoding.Unicode.GetString(password), Database = database, Pooling = false }.ConnectionString);
            pg.Open();
        }
        catch (Exception ex)
        {
            // Unlike SQL Server, which gives only the bare login failure text, this appends
            // PostgreSQL's own reason to the message.
            Send(Concat(Error(18456, 14, "Login failed for user '" + Field(40) + "'. " + ex.Message), Done(0x02, 0)));
            return false;
        }
        TokenWriter ack = new TokenWriter();
        ack.Byte(0xE3).UShort(3 + 2 * database.Length).Byte(1).BVarChar(database).Byte(0);
        ack.Byte(0xE3).UShort(8).Byte(7).Byte(5).Bytes(Collation).Byte(0);
        TokenWriter body = new TokenWriter();
        body.Byte(1).Bytes(tdsVersion).BVarChar("SQL Server stand-in").Bytes(new byte[] { 11, 0, 0, 0 });
        ack.Byte(0xAD).UShort(body.Length).Bytes(body.ToArray());
        Send(Concat(ack.ToArray(), Done(0, 0)));
        return true;
    }

    static int AllHeaders(byte[] message) => BitConverter.ToInt32(message, 0);

    void Transaction(byte[] message, int at)
    {
        // Only begin (5), commit (7) and rollback (8) have any effect here; other transaction
        // manager requests that SQL Server takes, such as save points, get just a DONE, and any
        // isolation level or name sent with a begin is ignored.
        int request = BitConverter.ToUInt16(message, at);
        TokenWriter reply = new TokenWriter();
        try
        {
            if (request == 5)
            {
                tx = pg.BeginTransaction();
                reply.Byte(0xE3).UShort(11).Byte(8).Byte(8).Bytes(BitConverter.GetBytes(++txId)).Byte(0);
            }
            else if (request == 7 || request == 8)
            {
                if (request == 7) tx?.Commit(); else tx?.Rollback();
                tx = null;
                reply.Byte(0xE3).UShort(11).Byte((byte)(request == 7 ? 9 : 10)).Byte(0).Byte(8).Bytes(BitConverter.GetBytes(txId));
            }
            Send(Concat(reply.ToArray(), Done(0, 0)));
        }
        catch (Exception ex)
        {
            // Every failure is reported as error 50000 with severity 16, whereas SQL Server sends
            // each error's own number and severity.
            Send(Concat(Error(50000, 16, ex.Message), Done(0x02, 0)));
        }
    }

    // T-SQL's "execute name args" runs as PostgreSQL's "select * from name(args)".
    static string Translate(string sql)
    {
        Match execute = Regex.Match(sql, @"^\s*exec(ute)?\s+([\w.]+)\s*(.*?)\s*;?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        return execute.Success ? "select * from " + execute.Groups[2].Value + "(" + execute.Groups[3].Value + ")" : sql;
    }

    // sp_executesql's RPC: the statement, its parameter list (not needed) and the values, each a string or null,
    // which go to PostgreSQL untyped, as quoted literals do, for it to infer their types.
    void Rpc(byte[] message, int at)
    {
        // The procedure name or id is skipped unread, so every RPC runs as sp_executesql, where
        // SQL Server would run the procedure it names.
        at += (BitConverter.ToUInt16(message, at) == 0xFFFF ? 4 : 2 + 2 * BitConverter.ToUInt16(message, at)) + 2;
        List<NpgsqlParameter> values = new List<NpgsqlParameter>();
        while (at < message.Length)
        {
            string name = Encoding.Unicode.GetString(message, at + 1, 2 * message[at]);
            at += 2 + 2 * message[at];
            values.Add(new NpgsqlParameter(name, NpgsqlDbType.Unknown) { Value = (object)StringValue(message, ref at) ?? DBNull.Value });
        }
        Batch((string)values[0].Value, values.GetRange(2, values.Count - 2).ToArray());
    }

    // A parameter's nvarchar type info (type, max length, collation) and value (length, 0xFFFF for null, text).
    static string StringValue(byte[] message, ref int at)
    {
        // Only nvarchar parameters with a fixed maximum length are read; SQL Server accepts other
        // types, which throw here.
        if (message[at] != 0xE7 || BitConverter.ToUInt16(message, at + 1) == 0xFFFF) throw new NotSupportedException("parameter type 0x" + message[at].ToString("X2"));
        int length = (short)BitConverter.ToUInt16(message, at + 8);
        at += 10 + Math.Max(length, 0);
        return length < 0 ? null : Encoding.Unicode.GetString(message, at - length, length);
    }

    void Batch(string sql, NpgsqlParameter[] parameters = null)
    {
        TokenWriter reply = new TokenWriter();
        try
        {
            using (NpgsqlCommand command = new NpgsqlCommand(Translate(sql), pg, tx))
            {
                command.Parameters.AddRange(parameters ?? new NpgsqlParameter[0]);
                using (NpgsqlDataReader reader = command.ExecuteReader())
                {
                    do
                    {
                        if (reader.FieldCount == 0) continue;
                        char[] kinds = Metadata(reader, reply);
                        long rows = 0;
                        while (reader.Read())
                        {
                            reply.Byte(0xD1);
                            for (int i = 0; i < kinds.Length; i++) Value(reply, kinds[i], reader.IsDBNull(i) ? null : reader.GetValue(i));
                            rows++;
                        }
                        reply.Bytes(Done(0x11, rows));
                    } while (reader.NextResult());
                    reply.Bytes(Done(reader.RecordsAffected >= 0 ? 0x10 : 0, Math.Max(reader.RecordsAffected, 0)));
                }
            }
            Send(reply.ToArray());
        }
        catch (Exception ex) when (ex is NpgsqlException || ex is InvalidOperationException || ex is InvalidCastException)
        {
            string message = ex is PostgresException pgex ? pgex.MessageText : ex.Message;
            Send(Concat(Error(50000, 16, message), Done(0x02, 0)));
        }
    }

    // Column metadata; returns each column's kind: b bit, i int, l bigint, f float, d datetime, s nvarchar(max).
    static char[] Metadata(NpgsqlDataReader reader, TokenWriter reply)
    {
        char[] kinds = new char[reader.FieldCount];
        reply.Byte(0x81).UShort(kinds.Length);
        for (int i = 0; i < kinds.Length; i++)
        {
            Type type = reader.GetFieldType(i);
            // Decimals are sent as float and any type not listed here as nvarchar(max), where SQL
            // Server would describe each column by its own type.
            kinds[i] = type == typeof(bool) ? 'b' : type == typeof(int) || type == typeof(short) ? 'i' : type == typeof(long) ? 'l'
                : type == typeof(double) || type == typeof(float) || type == typeof(decimal) ? 'f' : type == typeof(DateTime) || type == typeof(DateOnly) ? 'd' : 's';
            reply.Bytes(new byte[4]).UShort(1);
            if (kinds[i] == 'b') reply.Byte(0x68).Byte(1);
            else if (kinds[i] == 'i') reply.Byte(0x26).Byte(4);
            else if (kinds[i] == 'l') reply.Byte(0x26).Byte(8);
            else if (kinds[i] == 'f') reply.Byte(0x6D).Byte(8);
            else if (kinds[i] == 'd') reply.Byte(0x6F).Byte(8);
            else reply.Byte(0xE7).UShort(0xFFFF).Bytes(Collation);
            reply.BVarChar(reader.GetName(i));
        }
        return kinds;
    }

    static void Value(TokenWriter reply, char kind, object value)
    {
        if (kind == 's')
        {
            if (value == null) { reply.Bytes(BitConverter.GetBytes(ulong.MaxValue)); return; }
            byte[] text = Encoding.Unicode.GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture));
            reply.Bytes(BitConverter.GetBytes((ulong)text.Length));
            if (text.Length > 0) reply.Bytes(BitConverter.GetBytes(text.Length)).Bytes(text);
            reply.Bytes(new byte[4]);
            return;
        }
        if (value == null) { reply.Byte(0); return; }
        if (kind == 'b') reply.Byte(1).Byte((byte)((bool)value ? 1 : 0));
        else if (kind == 'i') reply.Byte(4).Bytes(BitConverter.GetBytes(Convert.ToInt32(value)));
        else if (kind == 'l') reply.Byte(8).Bytes(BitConverter.GetBytes((long)value));
        else if (kind == 'f') reply.Byte(8).Bytes(BitConverter.GetBytes(Convert.ToDouble(value)));
        else
        {
            DateTime time = value is DateOnly date ? date.ToDateTime(TimeOnly.MinValue) : (DateTime)value;
            if (time.Kind == DateTimeKind.Utc) time = time.ToLocalTime();
            TimeSpan since = time - new DateTime(1900, 1, 1);
            reply.Byte(8).Bytes(BitConverter.GetBytes(since.Days)).Bytes(BitConverter.GetBytes((uint)Math.Round((since - TimeSpan.FromDays(since.Days)).Ticks / (TimeSpan.TicksPerSecond / 300.0))));
        }
    }

    static byte[] Error(int number, byte severity, string message)
    {
        TokenWriter body = new TokenWriter();
        body.Bytes(BitConverter.GetBytes(number)).Byte(1).Byte(severity).UShort(message.Length).Bytes(Encoding.Unicode.GetBytes(message))
            .BVarChar("stand-in").BVarChar("").Bytes(BitConverter.GetBytes(1));
        return new TokenWriter().Byte(0xAA).UShort(body.Length).Bytes(body.ToArray()).ToArray();
    }

    static byte[] Done(int status, long rows) => new TokenWriter().Byte(0xFD).UShort(status).UShort(0).Bytes(BitConverter.GetBytes(rows)).ToArray();

    static byte[] Concat(params byte[][] parts)
    {
        TokenWriter all = new TokenWriter();
        foreach (byte[] part in parts) all.Bytes(part);
        return all.ToArray();
    }
}

class TokenWriter
{
    readonly MemoryStream buffer = new MemoryStream();
    public int Length => (int)buffer.Length;
    public TokenWriter Byte(int value) { buffer.WriteByte((byte)value); return this; }
    public TokenWriter UShort(int value) => Bytes(BitConverter.GetBytes((ushort)value));
    public TokenWriter Bytes(byte[] value) { buffer.Write(value); return this; }
    public TokenWriter BVarChar(string value) => Byte(value.Length).Bytes(Encoding.Unicode.GetBytes(value));
    public byte[] ToArray() => buffer.ToArray();
}
