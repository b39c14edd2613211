/*
 * Encodes a label as a two-byte index followed by a fixed 16-byte text field. Deserialize reads
 * the same fields back in the same order.
 */
using System.IO;

namespace Network
{
    public class Label
    {
        public const int MaxLabelSize = 16;
        /// <summary>
        /// Each label takes 18 bytes on the wire: two index bytes plus the text field.
        /// </summary>
        public const int TotalSize = (MaxLabelSize + 2);

        public string Value { get; set; }
        public ushort Index { get; set; }

        internal virtual void Serialize(MemoryStream mstream)
        {
            mstream.Add(Index.ToBytes());
            const int fixedLen = MaxLabelSize;
            var newData = new byte[fixedLen];
            if (!string.IsNullOrEmpty(Value))
            {
                // Text longer than the field is cut, so 20 characters keep only the first 16.
                // Bytes of the new array that nothing is copied over stay zero.
                var totalCopy = Value.Length > fixedLen ? fixedLen : Value.Length;
                Value.Substring(0, totalCopy).ToBytes().CopyTo(newData, 0);
            }

            mstream.Add(newData);
        }

        internal virtual void Deserialize(MemoryStream mstream)
        {
            Index = mstream.ReadUInt16();
            Value = mstream.ReadString(MaxLabelSize);
        }
    }
}
