/*
 * Tokens message: header, then a 16-bit token count, then three bytes per token. ToStream and
 * Deserialize use the same layout.
 */
using System.Collections.Generic;
using System.IO;

namespace Network
{
    public class MessageTokens : MessageHeader
    {
        public const int MaxTokenCount = 496;

        byte First { get; set; }
        public List<Token> Tokens { get; set; }

        public MessageTokens() : base(MessageType.Tokens) { }

        public void Add(Token token)
        {
            if (Tokens == null)
            {
                // The capacity is preallocated to MaxTokenCount, but Add does not stop at that
                // limit.
                Tokens = new List<Token>(MaxTokenCount);
            }
            Tokens.Add(token);
        }

        public ushort Count()
        {
            return (Tokens != null) ? (ushort)Tokens.Count : (ushort)0;
        }

        protected override void ToStream()
        {
            base.ToStream();

            // A null list is still sent as a zero count, so the reader always finds the count
            // field.
            if (Tokens == null)
            {
                Mstream.Add(((ushort)0).ToBytes());
                return;
            }

            var count = (ushort)Tokens.Count;
            Mstream.Add(count.ToBytes());
            Tokens.ForEach(p => p.Serialize(Mstream));
        }

        public override void Deserialize(MemoryStream mstream)
        {
            base.Deserialize(mstream);

            var count = mstream.ReadUInt16();
            // A count of zero leaves Tokens unchanged, which is null on a fresh object; this
            // differs from MessageLabels, which always builds a list. A count of 2 reads 6 more
            // bytes.
            if (count > 0)
            {
                Tokens = new List<Token>(count);
                for (var ix = 0; ix < count; ++ix)
                {
                    var token = new Token();
                    token.Deserialize(mstream);
                    Tokens.Add(token);
                }
            }
        }
    }
}
