/*
 * Advert message: after the header come two flag bytes, then six fixed 16-byte text lines.
 * Deserialize reads exactly the layout that ToStream writes.
 */
using System.IO;

namespace Network
{
    public class MessageAdvert : MessageHeader
    {
        public const int AdvertLinesCount = 6;
        public const int AdvertLineSize = 16;

        public MessageAdvert() : base(MessageType.Advert)
        {
            UseAdvertMain = false;
            UseAdvertPage = false;
        }

        public bool UseAdvertMain { get; set; }
        public bool UseAdvertPage { get; set; }
        public string[] Advert { get; set; }

        public override void Deserialize(MemoryStream mstream)
        {
            base.Deserialize(mstream);

            // An existing array is reused rather than replaced, so it must already hold at least
            // six entries.
            if (Advert == null)
                Advert = new string[AdvertLinesCount];

            // Any nonzero byte reads as true; ToStream only ever writes 0 or 1.
            UseAdvertMain = mstream.ReadByte() > 0;
            UseAdvertPage = mstream.ReadByte() > 0;

            for (var ix = 0; ix < AdvertLinesCount; ++ix)
            {
                Advert[ix] = mstream.ReadString(AdvertLineSize);
            }
        }

        protected override void ToStream()
        {
            base.ToStream();
            Mstream.Add((byte)(UseAdvertMain ? 1 : 0));
            Mstream.Add((byte)(UseAdvertPage ? 1 : 0));

            // A null array is replaced before writing so every line slot is still emitted; a line
            // past the end of a shorter array goes out empty.
            if (Advert == null)
                Advert = new string[AdvertLinesCount];

            for (var ix = 0; ix < AdvertLinesCount; ++ix)
            {
                // Entries beyond the sixth are never written. The size argument matches the 16
                // bytes Deserialize reads for each line.
                Mstream.Add((ix < Advert.Length ? Advert[ix] : null).ToBytes(AdvertLineSize));
            }
        }
    }
}
