/*
 * Builds a pin message: the standard header followed by the bytes of Pin.
 */
using DalviLin.Data;

namespace MellaLor
{
  internal class MessagePin : MessageHeader
  {
    #region Fields
    /// <summary>
    /// Starts as four zero bytes.
    /// </summary>
    public byte[] Pin = new byte[4];
    #endregion

    #region Ctor

    public MessagePin() : base(MessageType.Pin)
    {
    }

    #endregion

    protected override void ToStream()
    {
      base.ToStream();
      Mstream.Add(Pin);
    }
  }
}
