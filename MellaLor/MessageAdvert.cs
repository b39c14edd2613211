using System.IO;
using DalviLin.Data;

namespace MellaLor
{
  public class MessageAdvert : MessageHeader
  {
    #region Consts and Fields
    public const int AdvertLinesCount = 6;
    public const int AdvertLineSize = 16;
    #endregion

    #region Ctor and Properties
    public MessageAdvert(): base(MessageType.Advert)
    {
      UseAdvertMain = false;
      UseAdvertPage = false;
    }

    public bool UseAdvertMain { get; set; }
    public bool UseAdvertPage { get; set; }
    public string[] Advert { get; set; }
    #endregion

    #region Overrides

    public override void Deserialize(MemoryStream mstream)
    {
      base.Deserialize(mstream);

      // The array is only allocated when missing, so an existing array is overwritten in place.
      if (Advert == null)
        Advert = new string[AdvertLinesCount];

      UseAdvertMain = (mstream.ReadByte() > 0);
      UseAdvertPage = (mstream.ReadByte() > 0);

      // Each line is a fixed 16-byte field, so the body is always 2 + 6*16 = 98 bytes.
      for (int i = 0; i < AdvertLinesCount; i++)
        Advert[i] = mstream.ReadString(AdvertLineSize);
    }

    protected override void ToStream()
    {
      base.ToStream();

      Mstream.Add((byte)(UseAdvertMain ? 1 : 0));
      Mstream.Add((byte)(UseAdvertPage ? 1 : 0));
      // With no lines set, all six entries are null and each is passed as null to ToBytes; so is
      // each line past the end of a shorter array.
      if (Advert == null)
        Advert = new string[AdvertLinesCount];
      for (int i = 0; i < AdvertLinesCount; i++)
        Mstream.Add((i < Advert.Length ? Advert[i] : null).ToBytes(AdvertLineSize));
    }
    #endregion
  }
}
