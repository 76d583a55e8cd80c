// Stand-in for Microsoft SQL Server: writes the TDS tokens of a reply.
using System.Text;

namespace SqlServerStandIn;

public sealed class TokenWriter
{
    private readonly MemoryStream buffer = new();

    public byte[] ToArray() => buffer.ToArray();

    public void Byte(byte value) => buffer.WriteByte(value);

    public void UShort(ushort value) => buffer.Write(BitConverter.GetBytes(value));

    public void Bytes(byte[] value) => buffer.Write(value);

    public void EnvChange(byte type, byte[] newValue, byte[] oldValue)
    {
        // Text values count characters, binary ones (the collation) bytes.
        var scale = type == 7 ? 1 : 2;
        Byte(0xE3);
        UShort((ushort)(3 + newValue.Length + oldValue.Length));
        Byte(type);
        Byte((byte)(newValue.Length / scale));
        Bytes(newValue);
        Byte((byte)(oldValue.Length / scale));
        Bytes(oldValue);
    }

    public void Error(int number, string message)
    {
        var text = Encoding.Unicode.GetBytes(message);
        Byte(0xAA);
        UShort((ushort)(4 + 1 + 1 + 2 + text.Length + 1 + 1 + 4));
        Bytes(BitConverter.GetBytes(number));
        Byte(1);
        Byte(16);
        UShort((ushort)message.Length);
        Bytes(text);
        Byte(0);
        Byte(0);
        Bytes(BitConverter.GetBytes(1));
    }

    /// <summary>COLMETADATA, typed by the first value of each column that is not NULL, then a ROW a row.</summary>
    public void Result(ResultSet result, byte[] collation)
    {
        // A column with no non-NULL value falls to NVARCHAR here; SQL Server sends each column's
        // declared type instead.
        var types = Enumerable.Range(0, result.Columns.Count)
            .Select(i => result.Rows.Select(row => row[i]).FirstOrDefault(value => value != null) switch
            {
                byte => 1, short => 2, int => 4, long => 8, double or float => 'f', Guid => 'g', DateTime => 'd', _ => 's',
            }).ToArray();

        Byte(0x81);
        UShort((ushort)result.Columns.Count);
        for (var i = 0; i < types.Length; i++)
        {
            // Every column is flagged nullable, where SQL Server sets the flag from the column's
            // definition.
            Bytes([0, 0, 0, 0, 0x01, 0x00]);
            switch (types[i])
            {
                case 'f': Bytes([0x6D, 8]); break;
                case 'g': Bytes([0x24, 16]); break;
                case 'd': Bytes([0x6F, 8]); break;
                case 's': Bytes([0xE7, 0x40, 0x1F]); Bytes(collation); break;
                default: Bytes([0x26, (byte)types[i]]); break;
            }
            Byte((byte)result.Columns[i].Length);
            Bytes(Encoding.Unicode.GetBytes(result.Columns[i]));
        }

        foreach (var row in result.Rows)
        {
            Byte(0xD1);
            for (var i = 0; i < types.Length; i++)
                Value(row[i], types[i]);
        }
    }

    private void Value(object value, int type)
    {
        if (value == null)
        {
            if (type == 's')
                UShort(0xFFFF);
            else
                Byte(0);
            return;
        }
        byte[] bytes = type switch
        {
            'f' => BitConverter.GetBytes(Convert.ToDouble(value)),
            'g' => ((Guid)value).ToByteArray(),
            'd' => DateTimeBytes((DateTime)value),
            's' => Encoding.Unicode.GetBytes(Convert.ToString(value)),
            8 => BitConverter.GetBytes(Convert.ToInt64(value)),
            4 => BitConverter.GetBytes(Convert.ToInt32(value)),
            2 => BitConverter.GetBytes(Convert.ToInt16(value)),
            _ => [Convert.ToByte(value)],
        };
        if (type == 's')
            UShort((ushort)bytes.Length);
        else
            Byte((byte)bytes.Length);
        Bytes(bytes);
    }

    private static byte[] DateTimeBytes(DateTime value)
    {
        var days = (value.Date - new DateTime(1900, 1, 1)).Days;
        var ticks = (uint)Math.Round(value.TimeOfDay.TotalMilliseconds * 0.3);
        return [.. BitConverter.GetBytes(days), .. BitConverter.GetBytes(ticks)];
    }
}
