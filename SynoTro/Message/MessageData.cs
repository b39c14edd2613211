/*
 * Builds a data frame. After the common header it writes the data kind, a 16-bit sector number and
 * the raw bytes that SetData supplies for ToStream to write.
 */
using DalviLin.Data;

namespace SynoTro.Message
{
    class MessageData : MessageHeader
    {
        public enum DataType : byte
        {
            kDataTypeCode = 0x00,
            kDataTypeEeprom = 0x01,
            kDataTypeUser = 0x02,
            kDataTypeFuse = 0x03,
        }

        /// <summary>
        /// This is 7 bytes; PushFirmware subtracts it from the device's receive buffer size to find
        /// the room left for sector bytes in one frame.
        /// </summary>
        public const int MinDataMsgSize = MinMsgSize + 4;

        public DataType dataType { get; set; }

        private ushort Sector;
        private byte[] Data;

        public MessageData(DataType type)
            : base(MessageType.Data)
        {
            this.dataType = type;
        }

        public void SetData(int sector, byte[] data)
        {
            this.Sector = (ushort)sector;
            this.Data = data;
        }

        protected override void ToStream()
        {
            base.ToStream();
            Mstream.Add((byte)dataType);
            Mstream.Add(Sector.ToBytes());
            Mstream.Add(Data);
        }

    }
}
