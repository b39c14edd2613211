/*
 * Decodes a device information reply whose layout depends on a leading firmware version word.
 * Deserialize reads the common header, then the version, and picks one of three layouts; an
 * unrecognized version leaves KnownVersion false and every other property as it was.
 */
using System;
using System.IO;
using DalviLin.Data;

namespace MellaLor
{
  public class MessageInfo : MessageHeader
  {
    public const int MaxDeviceStringSize = 32;
    public const int MaxDescriptionStringSize = 64;

    #region Enums

    /// <summary>
    /// Each non-zero value selects a payload layout in Deserialize; kVersionNone is the value
    /// before any reply is read.
    /// </summary>
    public enum FirmwareVersion : UInt16
    {
      kVersionNone = 0,
      kVersion200 = 0x0200,
      kVersion201 = 0x0201,
      kVersion202 = 0x0202,
    }

    public enum DeviceType : UInt16
    {
      kDevTypeUnknown = 0,
      kDevTypeHostLegacy = 0x0100,
      kDevTypeTerminal7InchEvo = 0x0200,
      kDevTypeTerminal3InchEvo = 0x0201,
      kDevTypeTerminalMini = 0x0202,
      kDevTypeTerminal7InchBasic = 0x0203,
      kDevTypeTerminal3InchBasic = 0x0204,
      kDevTypeDacToken = 0x0300,
      kDevTypeDacPin = 0x0301,
      kDevTypeGong = 0x0600,
      kDevTypeDiag = 0xd00
    };

    #endregion

    #region Ctor
    /// <summary>
    /// The defaults describe a device not yet read: no version, no counts and no advert support.
    /// </summary>
    public MessageInfo() : base(MessageType.Info)
    {
      Version = FirmwareVersion.kVersionNone;
      LabelsAvailable = 0;
      TokensAvailable = 0;
      LabelSlots = 0;
      TokenSlots = 0;
      KnownVersion = false;
      HaveAdvert = false;
    }

    #endregion

    #region Props

    public FirmwareVersion Version { get; set; }
    public String Device { get; set; }
    public String Description { get; set; }
    public UInt16 LabelsAvailable { get; set; }
    public UInt16 TokensAvailable { get; set; }
    public UInt16 LabelSlots { get; set; }
    public UInt16 TokenSlots { get; set; }
    public Boolean KnownVersion { get; set; }
    public DeviceType DeviceTypeId { get; set; }
    public UInt16 BuffSize { get; set; }
    public UInt32 ExtMemSize { get; set; }
    public Boolean HaveAdvert { get; set; }
    public Boolean IsHost { get; set; } 
    #endregion

    public override void Deserialize(MemoryStream mstream)
    {
      base.Deserialize(mstream);

      // Cleared first so that a reused instance reports false when the new version is
      // unrecognized.
      KnownVersion = false;
      Version = (FirmwareVersion)mstream.ReadUInt16();

      if (Version == FirmwareVersion.kVersion200)
      {
        Device = mstream.ReadString(MaxDeviceStringSize);
        Description = mstream.ReadString(MaxDescriptionStringSize);
        LabelsAvailable = mstream.ReadUInt16();
        TokensAvailable = mstream.ReadUInt16();
        // Version 2.00 carries no slot counts, so they are reset to zero rather than kept from an
        // earlier read.
        LabelSlots = 0;
        TokenSlots = 0;
        IsHost = true;
        KnownVersion = true;
      }
      else if (Version == FirmwareVersion.kVersion201)
      {
        Device = mstream.ReadString(MaxDeviceStringSize);
        Description = mstream.ReadString(MaxDescriptionStringSize);
        LabelsAvailable = mstream.ReadUInt16();
        TokensAvailable = mstream.ReadUInt16();
        LabelSlots = mstream.ReadUInt16();
        TokenSlots = mstream.ReadUInt16();
        KnownVersion = true;
        IsHost = true;
        // Only the 2.01 layout sets HaveAdvert, and Deserialize never clears it.
        HaveAdvert = true;
      }
      else if (Version == FirmwareVersion.kVersion202)
      {
        // Version 2.02 leads with the device type and replaces the label and token counts with
        // buffer and external memory sizes; IsHost and HaveAdvert keep whatever they held before.
        DeviceTypeId = (DeviceType)mstream.ReadUInt16();
        Device = mstream.ReadString(MaxDeviceStringSize);
        Description = mstream.ReadString(MaxDescriptionStringSize);
        BuffSize = mstream.ReadUInt16();
        ExtMemSize = mstream.ReadUInt32();

        KnownVersion = true;
      }
    }
  }
}
