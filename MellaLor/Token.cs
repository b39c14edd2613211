/*
 * Holds a token as a UInt32, but reads it back from a three-byte field through ToToken.
 */
using System;
using System.IO;
using DalviLin.Data;

namespace MellaLor
{
    public class Token
    {
        #region Data members

        public const int TokenSize = 3;
        public UInt32 Value { get; set; }
        #endregion

        #region Derived members

        public virtual void Serialize(MemoryStream mstream)
        {
            mstream.Add(Value.TokenToBytes());
        }

        public void Deserialize(MemoryStream mstream)
        {
            // The buffer is TokenSize long, so each call takes three bytes from the stream.
            byte[] data = new byte[TokenSize];
            mstream.Read(data, 0, data.Length);
            Value = data.ToToken(0);

        }

        #endregion
    }
}
