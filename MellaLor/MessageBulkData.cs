using System;
using System.IO;
using DalviLin.Data;


namespace MellaLor
{
  class MessageBulkData : MessageHeader
  {
    public enum BulkDataType : byte
    {
      kBulkDataUnsupported = 0x00, // Response indicating the device does not support this bulk data type.
      kBulkDataAck = 0x01, // Response from a device in reply to one of the below commands.
      kBulkDataNack = 0x02, // If any errors occur on the remote side, OR the device is BUSY executing another command - this status will be returned.
      kBulkDataClear = 0x03, // Requests a device to clear the internal buffer.
      kBulkDataRead = 0x04, // Requests a section of the buffer to be read back.
      kBulkDataWrite = 0x05, // Requests a section of the buffer to be written.
      kBulkDataDone = 0x06, // Requests that a client finished the current session.
      kBulkDataRequest = 0x07, // Requests information about the bulkdata subsystem - such as buffer size - directories, etc.

      kBulkDataExtClear = 0x08, // Clears the extern memory of the device.
      kBulkDataExtRead = 0x09,  // Reads a chunk from the extern memory of the device.
      kBulkDataExtWrite = 0x0A, // Writes data to the extern memory of the device.
      kBulkDataExtDone = 0x0B,  // Perform any necessary cleanup after the above commands have been performed. 
      kBulkDataExtRequest = 0x0C,
    }
    /// <summary>
    /// Fixed overhead around the data: 9 framing bytes plus a control byte, a 4-byte position and a
    /// 2-byte size; 6 + 6 + 4 = 16.
    /// </summary>
    public const int MinMsgBulkSize = 6 + 6 + 4;
    /// <summary>
    /// 1500 - 16 = 1484 data bytes in a full-size frame.
    /// </summary>
    public const int MaxDataSize = MaxMsgSize - MinMsgBulkSize;

    #region Ctor

    public MessageBulkData() : base(MessageType.BulkData) { }
    public MessageBulkData(BulkDataType ctrl) : base(MessageType.BulkData)
    {
      this.ctrl = ctrl;
    }



    #endregion

    private byte[] data;
    private int pos;
    private int size;
    public BulkDataType ctrl;

    /// <summary>
    /// The same overhead applied to a device-reported buffer, e.g. 512 gives 496.
    /// </summary>
    public static int ComputeMaxDataSize(int buff_size)
    {
      return buff_size - MinMsgBulkSize;
    }

    /// <summary>
    /// The array is stored, not copied; size bytes starting at data[0] are sent, and pos is only
    /// sent as the remote offset.
    /// </summary>
    public void Assign(byte[] data, int pos, int size)
    {
      this.data = data;
      this.pos = pos;
      this.size = size;
    }


    protected override void ToStream()
    {
      base.ToStream();

      Mstream.Add((byte)ctrl);
      Mstream.Add(((UInt32)pos).ToBytes());
      // size is truncated to 16 bits on the wire.
      Mstream.Add(((UInt16)size).ToBytes());
      Mstream.Add(data, size);
    }

    public override void Deserialize(MemoryStream mstream)
    {
      base.Deserialize(mstream);

      ctrl = (BulkDataType)mstream.ReadByte();
      pos = (int)mstream.ReadUInt32();
      size = mstream.ReadUInt16();

      // The buffer matches the size field; a short stream leaves the tail zero-filled, because
      // Read's return value is not checked.
      data = new byte[size];
      mstream.Read(data, 0, data.Length);
    }
  }
}
