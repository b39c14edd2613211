/*
 * Builds a control frame that appends the control kind byte and a 16-bit CRC to the common header;
 * the CRC stays 0 unless the caller sets it.
 */
using DalviLin.Data;

namespace SynoTro.Message
{
    public class MessageControl : MessageHeader
    {
        public enum CtrlType : byte
        {
            Update = 0,
            Jump = 1,
        }

        public CtrlType Ctrl { get; set; }
        public ushort Crc { get; set; }

        public MessageControl(CtrlType ctrl)
            : base(MessageType.Ctrl)
        {
            this.Ctrl = ctrl;
            this.Crc = 0;
        }

        protected override void ToStream()
        {
            base.ToStream();
            Mstream.Add((byte)Ctrl);
            Mstream.Add(Crc.ToBytes());
        }

    }
}
