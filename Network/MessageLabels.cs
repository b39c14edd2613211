/*
 * Labels message: header, then a 16-bit label count, then each label's 18-byte encoding.
 * Deserialize replaces any existing list with the decoded labels.
 */
using System.Collections.Generic;
using System.IO;

namespace Network
{
    public class MessageLabels : MessageHeader
    {
        public const int MaxLabelCount = 82;

        public List<Label> Labels { get; set; }

        public ushort Count
        {
            get { return (ushort)((Labels != null) ? Labels.Count : 0); }
            // The setter discards its value, so the count written is the list size.
            set { }
        }

        public MessageLabels() : base(MessageType.Labels) { }

        public void Add(Label label)
        {
            if (Labels == null)
            {
                // The capacity is preallocated to MaxLabelCount, but Add does not stop at that
                // limit.
                Labels = new List<Label>(MaxLabelCount);
            }
            Labels.Add(label);
        }

        protected override void ToStream()
        {
            base.ToStream();

            Mstream.Add(Count.ToBytes());
            if (Labels != null)
                Labels.ForEach(p => p.Serialize(Mstream));
        }

        public override void Deserialize(MemoryStream mstream)
        {
            base.Deserialize(mstream);

            // A count of 3 reads 3 × 18 = 54 more bytes. A count of zero yields an empty list, not
            // null.
            var count = mstream.ReadUInt16();
            Labels = new List<Label>(count);
            for (int ix = 0; ix < count; ++ix)
            {
                var label = new Label();
                label.Deserialize(mstream);
                Labels.Add(label);
            }
        }
    }
}
