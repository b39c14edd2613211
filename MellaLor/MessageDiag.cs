using System;
using System.IO;
using DalviLin.Data;
using SynoTro.Prototype;


namespace MellaLor
{
  public class MessageDiag : MessageHeader
  {
    #region Fields

    public enum DiagType : byte
    {
      Invalid = 0,
      Ack,
      Nack,
      RawCan,
      FlashSector
    };

    public DiagType type = DiagType.RawCan;

    // Raw CAN messages are 8 bytes in length
    // First byte is always target address (i.e. the device to recieve this CAN
    // packet). Second byte is always the CAN COMMAND field.
    // All remaining fields are always dependent on the CAN command.
    public TargetDevice.Target can_target;  // byte 0
    /// <summary>
    /// Filled only when a RawCan message is deserialized; ToStream sends can_data, not these
    /// fields.
    /// </summary>
    public CanCmd can_cmd;                  // byte 1

    private byte[] can_data;

    private int addr;

    // These three fields are used only when the diagnostic packet
    // issues a flash command using a sector address. The sector
    // addressing is used to erase and write data at the sector level
    // boundary.
    private byte[] sector_data;
    private int sector;
    private int payload;

    #region Ctor
    public MessageDiag() : base(MessageType.Diag) { }
    /// <summary>
    /// Because type has a default value, a call with no arguments binds to the parameterless
    /// constructor above, which also leaves type as RawCan.
    /// </summary>
    public MessageDiag(DiagType type = DiagType.RawCan) : base(MessageType.Diag)
    {
      this.type = type;
    }

    #endregion

    /// <summary>
    /// data should hold at least 8 bytes, since exactly 8 are written for a RawCan message.
    /// </summary>
    public void SetRawCan(int addr, byte[] data)
    {
      can_data = data;
      this.addr = addr;
      type = DiagType.RawCan;
    }

    public byte[] GetData()
    {
      return can_data;
    }

    public int GetAddr()
    {
      return addr;
    }

    /// <summary>
    /// payload is written as a single byte, so only values 0 to 255 arrive intact, and data must
    /// hold that many bytes.
    /// </summary>
    public void SetFlashSector(int addr, int sector, int payload, byte[] data)
    {
      this.addr = addr;
      this.sector = sector;
      this.sector_data = data;
      this.payload = payload;
      this.type = DiagType.FlashSector;
    }


    #endregion

    protected override void ToStream()
    {
      base.ToStream();
      Mstream.Add((byte)type);
      // The address is truncated to 16 bits, so values above 65535 wrap.
      Mstream.Add(((UInt16)addr).ToBytes());
      // Ack, Nack and Invalid messages carry only the type and address.
      if (type == DiagType.RawCan)
      {
        Mstream.Add(can_data, 8);
      }
      else if (type == DiagType.FlashSector)
      {
        Mstream.Add(((UInt16)sector).ToBytes());
        Mstream.WriteByte((byte)payload);
        Mstream.Add(sector_data, payload);
      }
    }

    public override void Deserialize(MemoryStream mstream)
    {
      base.Deserialize(mstream);

      type = (DiagType)mstream.ReadByte();
      addr = mstream.ReadUInt16();

      // Only RawCan bodies are parsed; for any other type the sector fields keep their old values.
      if (type == DiagType.RawCan)
      {
        can_data = new byte[8];
        mstream.Read(can_data, 0, 8);
        can_target = (TargetDevice.Target)can_data[0];
        can_cmd = (CanCmd)can_data[1];
      }
    }

    public enum CanCmd : byte
    {
      kCanMsgInvalid = 0x00,
      kCanMsgAck = 0x01,
      kCanMsgToAnalog = 0x02,			// Dial a string of DTMF digits.
      kCanMsgDial = 0x03,					// Sent by a terminal device to the host to request a group call.
      kCanMsgDialCancelled = 0x04,// Sent by a terminal device to the host to cancel a group call.
      kCanMsgAnswered = 0x05,     // Message that a group call has been  answered.
      kCanMsgAccessDeny = 0x06,
      kCanMsgAccessGranted = 0x07,
      kCanMsgMonitor = 0x08,			// Monitor the groups for all CAN traffic.

      // 0x9 not supported.
      kCanMsgAux = 0x09,					// Not supported - but available.
      kCanMsgOpenDoor = 0xA,			// Open a lock via a CAN command, group configurable.
      kCanMsgProgMode = 0xB,			// Set a terminal into programming mode.

      // 0xC not supported
      kCanMsgCamera = 0xC,				// Could be supported in the future.
      kCanMsgDoorStatus = 0xD,		// If door feedback is available, then this will be filled out.
      kCanMsgConfig = 0xE,				// Sets a config value in a terminal device (brightness, volume, etc).
      kCanMsgSecurity = 0xF,			// Set the security mode for a terminal OR queries the device type of devices on the CAN bus.
      kCanMsgNetwork = 0x10,			// Not supported.
      kCanMsgFlash = 0x11,				// Sets and erases flash in a terminal devices.
      kCanMsgDebug = 0x12,				// Prints debug info.
      kCanMsgInter = 0x13					// An internal CAN message that is not used by embedded devices.
    };
  }
}
