// Stand-in for Microsoft SQL Server: one client connection, spoken in TDS 7.4.
// PRELOGIN (no encryption), LOGIN7, SQL batches and RPC calls of sp_executesql; results go back as
// COLMETADATA, ROW and DONE tokens, errors as ERROR tokens.
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn;

public sealed class TdsSession(TcpClient client, SqlEngine engine)
{
    private const byte SqlBatch = 0x01, Rpc = 0x03, Reply = 0x04, Attention = 0x06, Login7 = 0x10, PreLogin = 0x12;
    private const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10;

    // SQL_Latin1_General_CP1_CI_AS: case and accent insensitive, as SQL Server's default collation.
    private static readonly byte[] Collation = [0x09, 0x04, 0xD0, 0x00, 0x34];

    private readonly NetworkStream stream = client.GetStream();
    private int packetSize = 4096;

    public void Run()
    {
        using (client)
        {
            try
            {
                while (ReadMessage(out var type, out var data))
                {
                    switch (type)
                    {
                        case PreLogin: Send(PreLoginReply()); break;
                        case Login7: Login(data); break;
                        case SqlBatch: Execute(Encoding.Unicode.GetString(data.AsSpan(AllHeadersLength(data))), [], 0xFD); break;
                        case Rpc: RemoteCall(data); break;
                        case Attention: Send(Done(0xFD, 0x20, 0)); break;
                    }
                }
            }
            catch (IOException)
            {
            }
        }
    }

    private bool ReadMessage(out byte type, out byte[] data)
    {
        var message = new MemoryStream();
        var header = new byte[8];
        type = 0;
        do
        {
            if (!ReadExactly(header))
            {
                data = null;
                return false;
            }
            type = header[0];
            var body = new byte[((header[2] << 8) | header[3]) - 8];
            if (!ReadExactly(body))
                throw new IOException("Connection closed inside a packet");
            message.Write(body);
        }
        while ((header[1] & 0x01) == 0);
        data = message.ToArray();
        return true;
    }

    private bool ReadExactly(byte[] buffer)
    {
        var read = 0;
        while (read < buffer.Length)
        {
            var n = stream.Read(buffer, read, buffer.Length - read);
            if (n == 0)
                return false;
            read += n;
        }
        return true;
    }

    private void Send(byte[] message)
    {
        var offset = 0;
        byte packetId = 1;
        do
        {
            var length = Math.Min(packetSize - 8, message.Length - offset);
            var last = offset + length == message.Length;
            var total = length + 8;
            stream.Write([Reply, (byte)(last ? 1 : 0), (byte)(total >> 8), (byte)total, 0, 0, packetId++, 0]);
            stream.Write(message, offset, length);
            offset += length;
        }
        while (offset < message.Length);
    }

    private static byte[] PreLoginReply()
    {
        // VERSION, ENCRYPTION (not supported), INSTOPT, MARS (off)
        byte[] options = [0x00, 0x01, 0x02, 0x04];
        byte[][] values = [[16, 0, 0, 0, 0, 0], [0x02], [0x00], [0x00]];
        var reply = new MemoryStream();
        var offset = options.Length * 5 + 1;
        for (var i = 0; i < options.Length; i++)
        {
            reply.Write([options[i], (byte)(offset >> 8), (byte)offset, 0, (byte)values[i].Length]);
            offset += values[i].Length;
        }
        reply.WriteByte(0xFF);
        foreach (var value in values)
            reply.Write(value);
        return reply.ToArray();
    }

    private void Login(byte[] data)
    {
        // The LOGIN7 user name and password are never read here, so any credentials are accepted;
        // SQL Server checks them and refuses a failed login with error 18456.
        var requested = BitConverter.ToInt32(data, 8);
        var database = Encoding.Unicode.GetString(data, BitConverter.ToUInt16(data, 68), BitConverter.ToUInt16(data, 70) * 2);
        if (database.Length == 0)
            database = "master";
        if (!database.Equals("master", StringComparison.OrdinalIgnoreCase) && !database.Equals(engine.Database, StringComparison.OrdinalIgnoreCase))
        {
            var refused = new TokenWriter();
            refused.Error(4060, $"Cannot open database \"{database}\" requested by the login. The login failed.");
            Send([.. refused.ToArray(), .. Done(0xFD, DoneError, 0)]);
            return;
        }

        var reply = new TokenWriter();
        reply.EnvChange(1, Text(database), Text("master"));
        reply.EnvChange(7, Collation, []);
        if (requested >= 512 && requested <= 32767)
            packetSize = requested;
        reply.EnvChange(4, Text(packetSize.ToString()), Text("4096"));
        var program = Encoding.Unicode.GetBytes("Microsoft SQL Server");
        reply.Byte(0xAD);
        reply.UShort((ushort)(1 + 4 + 1 + program.Length + 4));
        reply.Byte(1);
        reply.Bytes([0x74, 0x00, 0x00, 0x04]);
        reply.Byte((byte)(program.Length / 2));
        reply.Bytes(program);
        reply.Bytes([16, 0, 0, 0]);
        Send([.. reply.ToArray(), .. Done(0xFD, 0, 0)]);
    }

    private static byte[] Text(string value) => Encoding.Unicode.GetBytes(value);

    private static int AllHeadersLength(byte[] data) => BitConverter.ToInt32(data, 0);

    private void RemoteCall(byte[] data)
    {
        var reader = new BinaryReader(new MemoryStream(data));
        // The ALL_HEADERS block, which carries the transaction descriptor, is skipped unread,
        // whereas SQL Server applies it to the request.
        reader.ReadBytes(AllHeadersLength(data));
        var nameLength = reader.ReadUInt16();
        // Only sp_executesql, by name or by procedure ID 10, is accepted in this stub; SQL Server
        // runs any stored procedure called in either form.
        if (nameLength == 0xFFFF)
        {
            if (reader.ReadUInt16() != 10)
                throw new NotSupportedException("Only sp_executesql is served");
        }
        else if (!Encoding.Unicode.GetString(reader.ReadBytes(nameLength * 2)).EndsWith("sp_executesql", StringComparison.OrdinalIgnoreCase))
            throw new NotSupportedException("Only sp_executesql is served");
        reader.ReadUInt16();

        var values = new List<(string Name, object Value)>();
        while (reader.BaseStream.Position < data.Length)
        {
            var name = Encoding.Unicode.GetString(reader.ReadBytes(reader.ReadByte() * 2));
            reader.ReadByte();
            values.Add((name, ReadValue(reader)));
        }
        var parameters = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        foreach (var (name, value) in values.Skip(2))
            parameters[name] = value;
        Execute((string)values[0].Value, parameters, 0xFE);
    }

    /// <summary>
    /// Only INTN, GUIDN and NVARCHAR parameters are decoded here; SQL Server accepts every TDS
    /// parameter type.
    /// </summary>
    private static object ReadValue(BinaryReader reader)
    {
        var type = reader.ReadByte();
        switch (type)
        {
            case 0x26: // INTN
            case 0x24: // GUIDN
                reader.ReadByte();
                var length = reader.ReadByte();
                var bytes = reader.ReadBytes(length);
                if (length == 0)
                    return null;
                if (type == 0x24)
                    return new Guid(bytes);
                return length switch
                {
                    1 => bytes[0],
                    2 => BitConverter.ToInt16(bytes),
                    4 => BitConverter.ToInt32(bytes),
                    _ => (object)BitConverter.ToInt64(bytes),
                };
            case 0xE7: // NVARCHAR
                reader.ReadUInt16();
                reader.ReadBytes(Collation.Length);
                var size = reader.ReadUInt16();
                return size == 0xFFFF ? null : Encoding.Unicode.GetString(reader.ReadBytes(size));
            default:
                throw new NotSupportedException($"Parameter type 0x{type:X2} is not served");
        }
    }

    private void Execute(string sql, Dictionary<string, object> parameters, byte doneToken)
    {
        var reply = new TokenWriter();
        try
        {
            var (results, rowsAffected) = engine.Execute(sql, parameters);
            foreach (var result in results)
            {
                reply.Result(result, Collation);
                reply.Bytes(Done(0xFD, DoneCount | DoneMore, result.Rows.Count));
            }
            reply.Bytes(Done(doneToken, rowsAffected >= 0 ? DoneCount : (ushort)0, Math.Max(rowsAffected, 0)));
        }
        catch (Exception error)
        {
            reply.Error((error as SqlError)?.Number ?? 50000, error.Message);
            reply.Bytes(Done(doneToken, DoneError, 0));
        }
        Send(reply.ToArray());
    }

    private static byte[] Done(byte token, ushort status, long rowCount)
    {
        var done = new TokenWriter();
        done.Byte(token);
        done.UShort(status);
        done.UShort(0);
        done.Bytes(BitConverter.GetBytes(rowCount));
        return done.ToArray();
    }
}
