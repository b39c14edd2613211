namespace Network
{
    /// <summary>
    /// Request for a range of objects, sent as header, start index, then count.
    /// </summary>
    public class MessageObjectReq : MessageHeader
    {
        ushort Index { get; set; }
        ushort Count { get; set; }

        public MessageObjectReq(MessageType type, ushort index, ushort count) : base(type)
        {
            Index = index;
            Count = count;
        }

        protected override void ToStream()
        {
            base.ToStream(); // Serialize Header

            // Index and count are 16-bit, so a range never starts past 65535.
            Mstream.Add(Index.ToBytes()); // index of first requested object
            Mstream.Add(Count.ToBytes()); // number of requested objects
        }

    }
}
