/*
 * Decodes the device's info reply: after the header fields it reads a one-byte boot version and
 * three 16-bit values in fixed order, so the field order here must match the sender.
 */
using DalviLin.Data;
using System.IO;

namespace SynoTro.Message
{
    class MessageInfo : MessageHeader
    {
        public MessageInfo()
            : base(MessageType.Info)
        {
        }

        public byte BootVersion { get; set; }
        public ushort RxBuffSize { get; set; }
        public ushort SectorSize { get; set; }
        public ushort AppId { get; set; }

        internal override void Deserialize(MemoryStream mstream)
        {
            base.Deserialize(mstream);
            BootVersion = mstream.ReadUInt8();
            RxBuffSize = mstream.ReadUInt16();
            SectorSize = mstream.ReadUInt16();
            AppId = mstream.ReadUInt16();
        }
    }
}
