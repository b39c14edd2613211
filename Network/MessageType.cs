/*
 * One-byte codes naming each message kind. Every message class passes its code to the
 * MessageHeader constructor, and 0x00 is AnyOrInvalid.
 */
namespace Network
{
    public enum MessageType : byte
    {
        AnyOrInvalid = 0x00,
        Ack = 0x01,
        InfoReq = 0x02,
        Info = 0x03,
        Clear = 0x04,
        LabelReq = 0x05,
        Labels = 0x06,
        TokenReq = 0x07,
        Tokens = 0x08,
        AdvertReq = 0x09,
        Advert = 0x0a,
        PinReq = 0x0b,
        Pin = 0x0c
    }
}
