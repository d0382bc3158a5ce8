// Stand-in for the SmartFox client library: the wire format of its own that this client stand-in
// and the game server stand-in (stubs/GameServer) both use. The real library's protocol
// (handshake, compression, encryption, BlueBox/HTTP tunnel, UDP) is left out.
//
// A frame is a 4-byte big-endian length, then one SFSObject. Each value is a type byte, then:
// BOOL 1 byte (0/1); INT 4 bytes; LONG 8 bytes; FLOAT 4 bytes (IEEE bits), all
// big-endian; TEXT and UTF_STRING a 4-byte byte count then UTF-8; SFS_OBJECT a 4-byte count then
// per entry the key (as a string) and its value; SFS_ARRAY a 4-byte count then the values;
// NULL nothing.
using System;
using System.IO;
using System.Text;
using Sfs2X.Entities.Data;

namespace Sfs2X.Protocol
{
    public static class Wire
    {
        /// <summary>Writes one framed message in a single write.</summary>
        public static void Write(Stream s, ISFSObject msg)
        {
            byte[] body = ToBytes(msg);
            byte[] frame = new byte[4 + body.Length];
            PutInt32(frame, 0, body.Length);
            Buffer.BlockCopy(body, 0, frame, 4, body.Length);
            s.Write(frame, 0, frame.Length);
            s.Flush();
        }

        /// <summary>Reads one framed message; null when the stream ends before a frame starts.</summary>
        public static ISFSObject Read(Stream s)
        {
            byte[] head = new byte[4];
            if (!ReadFully(s, head, true))
            {
                return null;
            }
            int length = (head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3];
            if (length < 0)
            {
                throw new IOException("Bad frame length " + length);
            }
            byte[] body = new byte[length];
            ReadFully(s, body, false);
            return FromBytes(body);
        }

        public static byte[] ToBytes(ISFSObject o)
        {
            using (MemoryStream m = new MemoryStream())
            {
                WriteValue(m, new SFSDataWrapper(SFSDataType.SFS_OBJECT, o));
                return m.ToArray();
            }
        }

        public static ISFSObject FromBytes(byte[] b)
        {
            using (MemoryStream m = new MemoryStream(b))
            {
                SFSDataWrapper w = ReadValue(m);
                if (w.Type != SFSDataType.SFS_OBJECT)
                {
                    throw new IOException("A message must be an SFSObject, not " + w.Type);
                }
                return (ISFSObject)w.Data;
            }
        }

        private static void WriteValue(Stream m, SFSDataWrapper w)
        {
            m.WriteByte((byte)w.Type);
            switch (w.Type)
            {
                case SFSDataType.NULL:
                    break;
                case SFSDataType.BOOL:
                    m.WriteByte((bool)w.Data ? (byte)1 : (byte)0);
                    break;
                case SFSDataType.INT:
                    WriteInt32(m, (int)w.Data);
                    break;
                case SFSDataType.LONG:
                    WriteInt64(m, (long)w.Data);
                    break;
                case SFSDataType.FLOAT:
                    WriteInt32(m, BitConverter.ToInt32(BitConverter.GetBytes((float)w.Data), 0));
                    break;
                // Both string types take a 4-byte byte count in this stub, whereas in the SmartFox
                // library a UTF_STRING carries a 2-byte length and only TEXT a 4-byte one.
                case SFSDataType.UTF_STRING:
                case SFSDataType.TEXT:
                    WriteString(m, (string)w.Data);
                    break;
                case SFSDataType.SFS_OBJECT:
                    SFSObject o = (SFSObject)w.Data;
                    // The entry count here, and each key's length below, take 4 bytes, where the
                    // SmartFox library writes both in 2 bytes.
                    WriteInt32(m, o.Size());
                    foreach (string key in o.GetKeys())
                    {
                        WriteString(m, key);
                        WriteValue(m, o.GetData(key));
                    }
                    break;
                case SFSDataType.SFS_ARRAY:
                    SFSArray a = (SFSArray)w.Data;
                    // The element count is 4 bytes here, where the SmartFox library writes an
                    // array's count in 2 bytes.
                    WriteInt32(m, a.Size());
                    for (int i = 0; i < a.Size(); i++)
                    {
                        WriteValue(m, a.GetWrappedElementAt(i));
                    }
                    break;
                default:
                    throw new IOException("Unknown type " + w.Type);
            }
        }

        private static SFSDataWrapper ReadValue(Stream m)
        {
            int t = m.ReadByte();
            if (t < 0)
            {
                throw new EndOfStreamException();
            }
            SFSDataType type = (SFSDataType)t;
            switch (type)
            {
                case SFSDataType.NULL:
                    return new SFSDataWrapper(type, null);
                case SFSDataType.BOOL:
                    return new SFSDataWrapper(type, ReadBytes(m, 1)[0] != 0);
                case SFSDataType.INT:
                    return new SFSDataWrapper(type, ReadInt32(m));
                case SFSDataType.LONG:
                    return new SFSDataWrapper(type, ReadInt64(m));
                case SFSDataType.FLOAT:
                    return new SFSDataWrapper(type, BitConverter.ToSingle(BitConverter.GetBytes(ReadInt32(m)), 0));
                case SFSDataType.UTF_STRING:
                case SFSDataType.TEXT:
                    return new SFSDataWrapper(type, ReadString(m));
                case SFSDataType.SFS_OBJECT:
                    SFSObject o = new SFSObject();
                    int keys = ReadInt32(m);
                    for (int i = 0; i < keys; i++)
                    {
                        string key = ReadString(m);
                        o.Put(key, ReadValue(m));
                    }
                    return new SFSDataWrapper(type, o);
                case SFSDataType.SFS_ARRAY:
                    SFSArray a = new SFSArray();
                    int count = ReadInt32(m);
                    for (int i = 0; i < count; i++)
                    {
                        a.Add(ReadValue(m));
                    }
                    return new SFSDataWrapper(type, a);
                default:
                    throw new IOException("Unknown type byte " + t);
            }
        }

        private static void PutInt32(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        private static void WriteInt32(Stream m, int v)
        {
            byte[] b = new byte[4];
            PutInt32(b, 0, v);
            m.Write(b, 0, 4);
        }

        private static void WriteInt64(Stream m, long v)
        {
            WriteInt32(m, (int)(v >> 32));
            WriteInt32(m, (int)v);
        }

        private static void WriteString(Stream m, string v)
        {
            byte[] b = Encoding.UTF8.GetBytes(v);
            WriteInt32(m, b.Length);
            m.Write(b, 0, b.Length);
        }

        private static int ReadInt32(Stream m)
        {
            byte[] b = ReadBytes(m, 4);
            return (b[0] << 24) | (b[1] << 16) | (b[2] << 8) | b[3];
        }

        private static long ReadInt64(Stream m)
        {
            long high = ReadInt32(m);
            long low = (uint)ReadInt32(m);
            return (high << 32) | low;
        }

        private static string ReadString(Stream m)
        {
            int length = ReadInt32(m);
            if (length < 0)
            {
                throw new IOException("Bad string length " + length);
            }
            return Encoding.UTF8.GetString(ReadBytes(m, length));
        }

        private static byte[] ReadBytes(Stream m, int n)
        {
            byte[] b = new byte[n];
            ReadFully(m, b, false);
            return b;
        }

        // False when the stream ends before the first byte and that is allowed; a cut inside throws.
        private static bool ReadFully(Stream s, byte[] b, bool endAllowed)
        {
            int got = 0;
            while (got < b.Length)
            {
                int n = s.Read(b, got, b.Length - got);
                if (n <= 0)
                {
                    if (got == 0 && endAllowed)
                    {
                        return false;
                    }
                    throw new EndOfStreamException("Stream ended inside a message");
                }
                got += n;
            }
            return true;
        }
    }
}
