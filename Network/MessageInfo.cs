/*
 * Decodes the device information reply, with no ToStream override of its own. The version word
 * read right after the header selects the layout. Version 2.00 carries device and description
 * strings plus two availability counts. Version 2.01 adds two slot counts after those. Any other
 * version leaves all fields untouched except Version and KnownVersion.
 */
using System.IO;

namespace Network
{
    public class MessageInfo : MessageHeader
    {
        public enum FirmwareVersion : ushort
        {
            kVersionNone = 0x0000,
            kVersion200 = 0x0200,
            kVersion201 = 0x0201,
        };

        public const int MaxDeviceStringSize = 32;
        public const int MaxDescriptionStringSize = 64;

        /// <summary>
        /// Deserialize sets this to true only when it recognises the version word. Callers should
        /// check it before using the decoded fields.
        /// </summary>
        public bool KnownVersion;

        public MessageInfo() : base(MessageType.Info)
        {
            Version = FirmwareVersion.kVersionNone;
            LabelsAvailable = 0;
            TokensAvailable = 0;
            LabelSlots = 0;
            TokenSlots = 0;
        }

        public FirmwareVersion Version { get; set; }
        public string Device { get; set; }
        public string Description { get; set; }
        public ushort LabelsAvailable { get; set; }
        public ushort TokensAvailable { get; set; }
        public ushort LabelSlots { get; set; }
        public ushort TokenSlots { get; set; }

        // Initialize object with decoded data
        public override void Deserialize(MemoryStream mstream)
        {
            base.Deserialize(mstream);

            KnownVersion = false;
            // The version must be read first, because it decides how many more bytes are consumed.
            Version = (FirmwareVersion)(ushort)mstream.ReadUInt16();
            if (Version == FirmwareVersion.kVersion200)
            {
                Device = (string)mstream.ReadString(MaxDeviceStringSize);
                Description = (string)mstream.ReadString(MaxDescriptionStringSize);
                LabelsAvailable = mstream.ReadUInt16();
                TokensAvailable = mstream.ReadUInt16();
                // Version 2.00 has no slot fields, so they are zeroed rather than left over from
                // an earlier decode. This branch reads 2 + 32 + 64 + 2 + 2 = 102 bytes.
                LabelSlots = 0;
                TokenSlots = 0;
                KnownVersion = true;
            }
            // The 2.01 layout is the 2.00 layout plus two 16-bit slot counts, 106 bytes in all. A
            // value such as 0x0300 matches neither branch.
            if (Version == FirmwareVersion.kVersion201)
            {
                Device = (string)mstream.ReadString(MaxDeviceStringSize);
                Description = (string)mstream.ReadString(MaxDescriptionStringSize);
                LabelsAvailable = mstream.ReadUInt16();
                TokensAvailable = mstream.ReadUInt16();
                LabelSlots = mstream.ReadUInt16();
                TokenSlots = mstream.ReadUInt16();
                KnownVersion = true;
            }
        }
    }
}
