/*
 * Writes a label as Index followed by a 16-byte text field, and reads it back in the same order
 * with the index as a UInt16.
 */
using System;
using System.Collections.Generic;
using System.IO;

using DalviLin.Data;

namespace MellaLor
{
    public class Label
    {
        public const int LabelSize = 16;
        public const int TotalSize = 18;
        #region Data members
        public string Value { get; set; }
        #endregion
        #region Derived members

        internal virtual void Serialize(MemoryStream mstream)
        {
            mstream.Add(Index.ToBytes());
            byte[] text = new byte[LabelSize];
            if (!string.IsNullOrEmpty(Value))
            {
                // Longer text is cut to LabelSize characters, and null or empty text leaves the
                // field all zero bytes.
                int length = Value.Length > LabelSize ? LabelSize : Value.Length;
                Value.Substring(0, length).ToBytes().CopyTo(text, 0);
            }
            mstream.Add(text);
        }

        internal virtual void Deserialize(MemoryStream mstream)
        {
            // Must read in the order Serialize writes.
            Index = mstream.ReadUInt16();
            Value = mstream.ReadString(LabelSize);
        }

        #endregion
        #region Extened members
        public UInt16 Index { get; set; }
        #endregion
    }
}
