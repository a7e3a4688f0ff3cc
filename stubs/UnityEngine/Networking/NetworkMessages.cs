// Stand-in for Unity's UNET (UnityEngine.Networking): the attributes, MsgType, NetworkInstanceId, NetworkWriter and NetworkReader.
using System;
using System.Text;

namespace UnityEngine.Networking
{
    /// <summary>Marks a method that a client calls and the server runs (the weaver's CallCmd/InvokeCmd pair).</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class CommandAttribute : Attribute
    {
        public int channel;
    }

    /// <summary>Marks a method that the server calls and every ready client runs (CallRpc/InvokeRpc).</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ClientRpcAttribute : Attribute
    {
        public int channel;
    }

    /// <summary>
    /// UNET's message types, with UNET's numbers; only those the stand-in sends. Command and Rpc are
    /// also those that the generated Call methods write.
    /// </summary>
    public static class MsgType
    {
        public const short ObjectDestroy = 1;
        public const short Rpc = 2;
        public const short ObjectSpawn = 3;
        public const short Command = 5;
        public const short Ready = 35;
        public const short Scene = 39;
    }

    /// <summary>The id of a networked object, the same in every process.</summary>
    public struct NetworkInstanceId
    {
        private readonly uint mValue;

        public NetworkInstanceId(uint aValue)
        {
            mValue = aValue;
        }

        public uint Value
        {
            get { return mValue; }
        }

        public override string ToString()
        {
            return mValue.ToString();
        }
    }

    /// <summary>
    /// A growable little-endian byte buffer. A message is [ushort size][short msgType][payload];
    /// FinishMessage writes the payload size into the first two bytes.
    /// </summary>
    public class NetworkWriter
    {
        private byte[] mBuffer = new byte[64];
        private int mPosition;

        public void Write(short aValue)
        {
            WriteByte((byte)aValue);
            WriteByte((byte)(aValue >> 8));
        }

        public void Write(int aValue)
        {
            WriteByte((byte)aValue);
            WriteByte((byte)(aValue >> 8));
            WriteByte((byte)(aValue >> 16));
            WriteByte((byte)(aValue >> 24));
        }

        public void Write(bool aValue)
        {
            WriteByte((byte)(aValue ? 1 : 0));
        }

        /// <summary>A ushort byte count, then UTF-8; null is written as "".</summary>
        public void Write(string aValue)
        {
            byte[] lBytes = Encoding.UTF8.GetBytes(aValue ?? string.Empty);
            Write((short)(ushort)lBytes.Length);
            for (int i = 0; i < lBytes.Length; i++)
            {
                WriteByte(lBytes[i]);
            }
        }

        public void Write(NetworkInstanceId aValue)
        {
            WritePackedUInt32(aValue.Value);
        }

        /// <summary>UNET's variable-length uint: 1 byte up to 240, then 2, 3, 4 or 5 bytes.</summary>
        public void WritePackedUInt32(uint aValue)
        {
            if (aValue <= 240)
            {
                WriteByte((byte)aValue);
            }
            else if (aValue <= 2287)
            {
                WriteByte((byte)((aValue - 240) / 256 + 241));
                WriteByte((byte)((aValue - 240) % 256));
            }
            else if (aValue <= 67823)
            {
                WriteByte(249);
                WriteByte((byte)((aValue - 2288) / 256));
                WriteByte((byte)((aValue - 2288) % 256));
            }
            else if (aValue <= 16777215)
            {
                WriteByte(250);
                WriteByte((byte)aValue);
                WriteByte((byte)(aValue >> 8));
                WriteByte((byte)(aValue >> 16));
            }
            else
            {
                WriteByte(251);
                WriteByte((byte)aValue);
                WriteByte((byte)(aValue >> 8));
                WriteByte((byte)(aValue >> 16));
                WriteByte((byte)(aValue >> 24));
            }
        }

        public void FinishMessage()
        {
            int lSize = mPosition - 4;
            mBuffer[0] = (byte)lSize;
            mBuffer[1] = (byte)(lSize >> 8);
        }

        public byte[] ToArray()
        {
            byte[] lResult = new byte[mPosition];
            Array.Copy(mBuffer, lResult, mPosition);
            return lResult;
        }

        private void WriteByte(byte aValue)
        {
            if (mPosition == mBuffer.Length)
            {
                Array.Resize(ref mBuffer, mBuffer.Length * 2);
            }
            mBuffer[mPosition++] = aValue;
        }
    }

    /// <summary>Reads back, in order, what a NetworkWriter wrote.</summary>
    public class NetworkReader
    {
        private readonly byte[] mBuffer;
        private int mPosition;

        public NetworkReader(byte[] aBuffer)
        {
            mBuffer = aBuffer;
        }

        public short ReadInt16()
        {
            return (short)(ReadByte() | ReadByte() << 8);
        }

        public int ReadInt32()
        {
            return ReadByte() | ReadByte() << 8 | ReadByte() << 16 | ReadByte() << 24;
        }

        public bool ReadBoolean()
        {
            return ReadByte() != 0;
        }

        public string ReadString()
        {
            int lLength = (ushort)ReadInt16();
            string lResult = Encoding.UTF8.GetString(mBuffer, mPosition, lLength);
            mPosition += lLength;
            return lResult;
        }

        public NetworkInstanceId ReadNetworkId()
        {
            return new NetworkInstanceId(ReadPackedUInt32());
        }

        public uint ReadPackedUInt32()
        {
            uint lFirst = ReadByte();
            if (lFirst <= 240)
            {
                return lFirst;
            }
            if (lFirst <= 248)
            {
                return 240 + 256 * (lFirst - 241) + ReadByte();
            }
            if (lFirst == 249)
            {
                uint lHigh = ReadByte();
                return 2288 + 256 * lHigh + ReadByte();
            }
            uint lValue = ReadByte() | (uint)ReadByte() << 8 | (uint)ReadByte() << 16;
            if (lFirst == 250)
            {
                return lValue;
            }
            return lValue | (uint)ReadByte() << 24;
        }

        private byte ReadByte()
        {
            if (mPosition >= mBuffer.Length)
            {
                throw new IndexOutOfRangeException("NetworkReader: read past the end of the message");
            }
            return mBuffer[mPosition++];
        }
    }
}
