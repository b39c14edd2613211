/*
 * Gives each message kind a byte code from 0 to 15, so every code fits in one byte.
 */
using DalviLin.Data;

namespace MellaLor
{
	public enum MessageType : byte
	{
		AnyOrInvalid	= 0,
		Ack				= 1,
		InfoReq			= 2,
		Info			= 3,
		Clear			= 4,
		LabelReq		= 5,
		Labels			= 6,
		TokenReq		= 7,
		Tokens			= 8,
		AdvertReq		= 9,
		Advert			= 10,
		PinReq			= 11,
		Pin				= 12,
		UpdateFirmware	= 13,
        BulkData		= 14,
        Diag			= 15
	}
}
