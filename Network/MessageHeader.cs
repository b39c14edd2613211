using System;
using System.Linq;
using System.IO;

namespace Network
{
    public class MessageHeader
    {
        // Constants
        public const byte FrameStart = 0x7E;
        /// <summary>
        /// 7-byte header plus the 2-byte CRC-16, for a message with no payload.
        /// </summary>
        public const ushort MinMsgSize = 9;

        // maximum size of non-screen messages
        public const ushort MaxMsgSize = NetworkService.MaxMsgSize;

        // 1 fs, 1 type, 2 seq#, 2 size, 1 crc
        public const ushort HeaderSize = 7; 

        /// <summary>
        /// Static and shared by every message without locking; sequence numbers start at a per-run
        /// value.
        /// </summary>
        static ushort nextSeq = (ushort)Environment.TickCount; // Get different starting value per execution

        public MessageType Type { get; set; }
        public ushort Seq { get; set; }

        /// <summary>
        /// Size includes message header but not the CRC-16 at end
        /// </summary>
        public ushort Size { get; set; }

        public byte Crc { get; set; }

        public MessageHeader()
        {
            Mstream = null;
            Size = MinMsgSize;
            Type = MessageType.AnyOrInvalid;

            // we want sequence number to wrap before 0
            nextSeq++;

            // Sequence 0 is skipped after wrapping, so 65535 is followed by 1.
            if (nextSeq == 0)
                nextSeq += 1;

            Seq = nextSeq;
        }

        public MessageHeader(MessageType type)
        {
            Mstream = null;
            Size = MinMsgSize;

            // we want sequence number to wrap before 0
            nextSeq++;
            if (nextSeq == 0)
                nextSeq += 1;

            Seq = nextSeq;

            Type = type;
        }

        protected MemoryStream Mstream { get; set; }

        internal static ushort NextSeq
        {
            get { return nextSeq; }
        }

        /// <summary>
        /// Serialize message to buffer
        /// </summary>
        public MemoryStream Serialize()
        {
            Mstream = new MemoryStream();

            ToStream();
            UpdateSize();
            AddCrc();

            return Mstream;
        }

        /// <summary>
        /// Deserialize message from buffer.
        /// </summary>
        /// <param name="mstream"></param>
        public virtual void Deserialize(MemoryStream mstream)
        {
            mstream.Position = 0;

            mstream.ReadByte(); // 0x7E
            Type = (MessageType)mstream.ReadByte();
            Seq = mstream.ReadUInt16();
            Size = mstream.ReadUInt16();
            Crc = (byte)mstream.ReadByte();
        }

        /// <summary>
        /// Add CRC-16 to end of message stream
        /// </summary>
        protected void AddCrc()
        {
            var buf = Mstream.GetBuffer();
            var len = Mstream.Position;
            var crc = ObjectExtension.Crc16(buf, (int)len);
            // The CRC-16 goes after Size bytes and is not counted in Size.
            Mstream.Add(crc.ToBytes());
        }

        /// <summary>
        /// Adjust size field and CRC
        /// </summary>
        protected void UpdateSize()
        {
            // Must run after ToStream, so Position is the full length, and before AddCrc, so the
            // header CRC covers the final size.
            var tsize = (Mstream.Position); // CRC not yet written, not included in size
            Size = (ushort)tsize;
            Mstream.Position = 4;    // size offset 
            Mstream.Add(((ushort)tsize).ToBytes());  // lsb is first, no crc
            byte[] buf = Mstream.GetBuffer();
            // The CRC-8 is computed after the size is written, because the size bytes are part of
            // the 6 bytes it covers.
            var crc8 = buf.Crc8t(6);
            Mstream.Position = 6; // crc offset
            Mstream.Add(crc8);
            // Restore the end position so AddCrc appends after the payload.
            Mstream.Position = tsize;
        }

        /// <summary>
        /// Serialize message to stream
        /// </summary>
        protected virtual void ToStream()
        {
            Mstream.Seek(0, SeekOrigin.Begin); // Start writing at position 0

            Mstream.WriteByte(MessageHeader.FrameStart);
            Mstream.Add((byte)Type);
            Mstream.Add(Seq.ToBytes());
            Mstream.Add(Size.ToBytes());
            // Placeholder CRC byte; UpdateSize overwrites it.
            Mstream.Add(Crc);
        }
    }
}
