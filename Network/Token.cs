/*
 * A token value travels as exactly three bytes, written by TokenToBytes and rebuilt by ToToken.
 */
using System.IO;

namespace Network
{
    public class Token
    {
        public const int TokenSize = 3; // 3 bytes
        public uint Value { get; set; }

        public virtual void Serialize(MemoryStream mstream)
        {
            mstream.Add(Value.TokenToBytes());
        }

        public void Deserialize(MemoryStream mstream)
        {
            // This matches TokenSize; at three bytes each, 496 tokens take 1488 bytes.
            const int tokenLength = 3;

            var bytes = new byte[tokenLength];
            mstream.Read(bytes, 0, bytes.Length);
            Value = bytes.ToToken(0);
        }
    }
}
