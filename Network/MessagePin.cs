/*
 * Pin message: ToStream writes the header, then the four raw bytes of Pin, with no length prefix.
 */
namespace Network
{
    class MessagePin : MessageHeader
    {
        public byte[] Pin = new byte[4];

        public MessagePin() : base(MessageType.Pin) { }

        protected override void ToStream()
        {
            base.ToStream();

            Mstream.Add(Pin);
        }

    }
}
