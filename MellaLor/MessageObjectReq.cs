using System;
using DalviLin.Data;

namespace MellaLor
{
  /// <summary>
  /// Request for One Information chunk to a specific Label in order to get the CheckSum
  /// </summary>
  public class MessageObjectReq : MessageHeader
  {
    #region Ctor
    /// <summary>
    /// The type is passed in so one class serves several request kinds.
    /// </summary>
    public MessageObjectReq(MessageType type, UInt16 index, UInt16 count) : base(type)
    {
      Index = index;
      Count = count;
    }

    #endregion

    #region PropsFields
    private UInt16 Index { get; set; }
    private UInt16 Count { get; set; }

    #endregion

    #region Overrides
    /// <summary>
    /// Body is 4 bytes: a 16-bit index followed by a 16-bit byte count.
    /// </summary>
    protected override void ToStream()
    {
      base.ToStream();
      // Writing the Index of the item the check sum is requested
      Mstream.Add(Index.ToBytes());
      // Writing the Count in bytes of the item the check sum is requested
      Mstream.Add(Count.ToBytes());
    }

    #endregion
  }
}
