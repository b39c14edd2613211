/*
 * Carries a list of labels as a 16-bit count followed by each label's own encoding, written
 * through Label.Serialize and read back with Label.Deserialize.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DalviLin.Data;


namespace MellaLor
{
  public class MessageLabels : MessageHeader
  {
    public const Int32 MinLblMsgSize = 5 + 6;
    public const Int32 MaxLabelCount = 82;

    #region Ctor
    public MessageLabels() : base(MessageType.Labels) {}

    #endregion

    public List<Label> Labels { get; set; }

    public UInt16 Count
    {
      get { return (UInt16)(Labels != null ? Labels.Count : 0); }
      // The count always comes from the list, so an assigned value is ignored.
      set { }
    }

    /// <summary>
    /// Creates the list on first use with capacity MaxLabelCount; the limit itself is not enforced,
    /// so more labels can be added.
    /// </summary>
    public void Add(Label label)
    {
      if (Labels == null)
        Labels = new List<Label>(MaxLabelCount);
      Labels.Add(label);
    }

    protected override void ToStream()
    {
      base.ToStream();
      Mstream.Add(Count.ToBytes());
      if (Labels != null)
        Labels.ForEach(p => p.Serialize(Mstream));
    }

    public override void Deserialize(MemoryStream mstream)
    {
      base.Deserialize(mstream);
      UInt16 c = mstream.ReadUInt16();
      // Always replaces the list, so a count of 0 leaves an empty list rather than null or the
      // previous labels.
      Labels = new List<Label>(c);
      for (ushort i = 0; i < c; i++)
      {
        var l = new Label();
        l.Deserialize(mstream);
        Labels.Add(l);
      }
    }
  }
}
