/*
 * Frames every message as a seven-byte header, then subclass fields, then a trailing check value.
 * Serialize drives the write: ToStream writes the header with placeholder Size and Crc, UpdateSize
 * patches both in place, and AddCrc appends the trailing value. Deserialize reads the same seven
 * bytes so subclass overrides continue from there.
 */
using System;
using System.IO;
using DalviLin.Data;


namespace MellaLor
{
  //  The base message header object
  //  Contains the following fields:
  //    Type   - One byte - see MessageType
  //    Seq    - 2 bytes
  //    Size   - 2 bytes
  //    Crc    - Contains an 8 bit Cyclic redundancy check
  //              of the header fields

  public class MessageHeader
  {
    #region Fields

    public const byte FrameStart = 0x7E;
    public const ushort MinMsgSize = 9;
    public const ushort MaxMsgSize = 1500;
    /// <summary>
    /// Byte offsets: 0 start marker, 1 type, 2–3 Seq, 4–5 Size, 6 Crc; MinMsgSize is this plus two
    /// bytes.
    /// </summary>
    public const ushort HeaderSize = 7;


    /// <summary>
    /// Shared by all messages and seeded from the low 16 bits of the tick count.
    /// </summary>
    private static UInt16 nextSeq = (UInt16)Environment.TickCount;

    public MessageType Type { get; set; }
    public UInt16 Seq { get; set; }
    public UInt16 Size { get; set; }
    public Byte Crc { get; set; }

    #endregion

    #region Ctor

    public MessageHeader()
    {
      Mstream = null;
      Size = HeaderSize + 2;
      Type = MessageType.AnyOrInvalid;
      NextSeq();
    }

    public void NextSeq()
    {
      // Wraps from 65535 to 0 and then skips 0, so a new message never gets sequence 0.
      nextSeq++;
      if (nextSeq == 0)
        nextSeq++;

      Seq = nextSeq;
    }

    public MessageHeader(MessageType type)
    {
      Mstream = null;
      Size = HeaderSize + 2;
      nextSeq++;
      if (nextSeq == 0)
        nextSeq++;
      Seq = nextSeq;
      Type = type;
    }

    #endregion

    protected MemoryStream Mstream { get; set; }

    public MemoryStream Serialize()
    {
      Mstream = new MemoryStream();

      ToStream();
      // UpdateSize must follow ToStream so the position marks the end of the fields, and AddCrc
      // runs last, so Size does not count the trailing value.
      UpdateSize();
      AddCrc();
      return Mstream;
    }

    public virtual void Deserialize(MemoryStream mstream)
    {
      mstream.Position = 0;
      // Skips the start byte without checking it.
      mstream.ReadByte();

      Type = (MessageType)mstream.ReadByte();

      Seq = mstream.ReadUInt16();
      Size = mstream.ReadUInt16();
      Crc = (Byte)mstream.ReadByte();
    }

    protected void AddCrc()
    {
      var raw = Mstream.GetBuffer();
      var pos = Mstream.Position;

      // Calculated over the whole message
      Mstream.Add(ObjectExtension.Crc16(raw, (int)pos).ToBytes());
    }

    protected void UpdateSize()
    {
      var end_pos = Mstream.Position;
      Size = (UInt16)end_pos;

      Mstream.Position = 4;
      Mstream.Add(((UInt16)end_pos).ToBytes());

      // Checksum over the header fields
      var raw = Mstream.GetBuffer();
      // Computed after Size is patched so it reflects the final size, then written to offset 6;
      // the position is restored to the end so AddCrc appends there.
      var crc = raw.Crc8t(6);
      Mstream.Position = 6;
      Mstream.Add(crc);
      Mstream.Position = end_pos;
    }

    protected virtual void ToStream()
    {
      Mstream.Seek(0, SeekOrigin.Begin);
      Mstream.WriteByte(FrameStart);
      Mstream.Add((byte)Type);
      Mstream.Add(Seq.ToBytes());     // 2 bytes
      Mstream.Add(Size.ToBytes());    // 2 bytes
      Mstream.Add(Crc);
    }
  }
}
