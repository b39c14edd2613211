/*
 * Carries a list of tokens as a 16-bit count followed by each token's encoding, through
 * Token.Serialize and Token.Deserialize.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DalviLin.Data;

namespace MellaLor
{
  public class MessageTokens : MessageHeader
  {
    public const Int32 MinMsgTokenSize = 5 + 6;
    public const Int32 MaxTokenCount = 496;

    #region Ctor
    public MessageTokens() : base(MessageType.Tokens) {}

    #endregion

    public List<Token> Tokens { get; set; }

    public void Add(Token token)
    {
      // MaxTokenCount is only a starting capacity; no check stops more tokens from being added.
      if (Tokens == null)
        Tokens = new List<Token>(MaxTokenCount);
      Tokens.Add(token);
    }

    public UInt16 Count()
    {
      return Tokens != null ? (UInt16)Tokens.Count : (UInt16)0;
    }

    protected override void ToStream()
    {
      base.ToStream();
      if (Tokens == null)
      {
        // A null list is written as count 0, the same as an empty one.
        Mstream.Add(((UInt16)0).ToBytes());
        return;
      }

      UInt16 c = (UInt16)Tokens.Count;
      Mstream.Add(c.ToBytes());
      Tokens.ForEach(p => p.Serialize(Mstream));
    }

    public override void Deserialize(MemoryStream mstream)
    {
      base.Deserialize(mstream);
      var c = mstream.ReadUInt16();
      // With a count of 0, Tokens is left as it was, which may be null or a list from an earlier
      // read.
      if (c > 0)
      {
        Tokens = new List<Token>(c);
        for (ushort i = 0; i < c; i++)
        {
          var t = new Token();
          t.Deserialize(mstream);
          Tokens.Add(t);
        }
      }
    }
  }
}
