/*
 * Defines the frame layout shared by all messages: a start byte, a type byte, a size byte, the
 * subclass payload, then one CRC byte. Serialize lets subclasses append their payload through
 * ToStream, then patches the size and appends the CRC. Deserialize reads the three header bytes
 * and leaves the stream positioned for subclass fields.
 */
using System;
using System.IO;
using DalviLin.Data;

namespace SynoTro
{
    public enum MessageType : byte
    {
        Invalid = 0x00,
        Ack     = 0x01,
        Nack    = 0x02,
        Ping    = 0x03,
        Info    = 0x04,
        Ctrl    = 0x05,
        Data    = 0x06,
    }

    public class MessageHeader
    {
        public const byte FrameStart = 0x7E;
        public const int  MinMsgSize = 3;

        public MessageHeader()
        {
            Mstream = null;
            Size = MinMsgSize;
            Type = MessageType.Invalid;
        }

        public MessageHeader(MessageType type)
        {
            Mstream = null;
            Size = MinMsgSize;
            Type = type;
        }

        public MessageType Type { get; set; }
        public byte Size { get; set; }

        protected internal MemoryStream Mstream { get; set; }

        public MemoryStream Serialize()
        {
            Mstream = new MemoryStream();
            ToStream();
            UpdateSize();
            AddCrc();
            return Mstream;
        }

        internal virtual void Deserialize(MemoryStream mstream)
        {
            // Rewinds first, so an override can be handed a stream that was already read for the
            // header and still find its payload at offset 3.
            mstream.Position = 0;
            mstream.ReadByte(); // FrameStart skip
            Type = (MessageType)mstream.ReadByte();
            Size = (byte)mstream.ReadByte();
        }

        protected void AddCrc()
        {
            // compute crc and store it
            byte[] buf = this.Mstream.GetBuffer();
            // Here pos equals the frame length, so Crc8 receives the whole frame written so far,
            // including the patched size byte.
            long pos = Mstream.Position;
            Mstream.Add(buf.Crc8((int)pos));
        }

        protected void UpdateSize()
        {
            // Example: a 3-byte header plus 7 payload bytes gives length 10. The value counts the
            // start byte but not the CRC that follows.
            long buffLen = Mstream.Position;
            Size = (byte)buffLen; // store stream len in message
            // Offset 2 is the size byte written by ToStream. The position is restored afterwards
            // so AddCrc appends at the end.
            Mstream.Position = 2;
            Mstream.Add((byte)buffLen);           // and the TLV Size we stored before is updated
            Mstream.Position = buffLen;
        }

        protected virtual void ToStream()
        {
            Mstream.Seek(0, SeekOrigin.Begin);
            Mstream.WriteByte(FrameStart);
            Mstream.Add((byte)Type);
            Mstream.Add(Size);
        }
    }
}
