/*
 * Decodes received 8-byte debug frames and builds outgoing ones, and keeps a static table that
 * describes, for each target, which attributes and commands can be requested. Each Update call
 * overwrites type and ctrl from byte 2. The shared ping object is refilled only when the frame is
 * a ping acknowledgement, so its values persist until the next such frame. BuildMsg is static and
 * reads no instance state. It packs the same byte-2 layout that Update unpacks, with an optional
 * extended code or payload in bytes 3 to 7. GetTargetAttrs gives callers the table entries for one
 * target, and each entry names the type, ctrl and ctrlex to send for that attribute.
 */
using System;
using System.Collections.Generic;
using SynoTro.Prototype;
using DalviLin;
namespace MellaLor
{
    /// <summary>
    /// Reads and builds 8-byte debug messages. Byte 2 packs the message type in its top 3 bits and
    /// the control code in its low 5 bits.
    /// </summary>
    public class DebugData
    {
        /// <summary>
        /// Set by every Update call from the top 3 bits of byte 2, so it always lies in 0 to 7.
        /// </summary>
        public Type type;
        /// <summary>
        /// Set by every Update call from the low 5 bits of byte 2, so it always lies in 0 to 31.
        /// </summary>
        public Ctrl ctrl;

        /// <summary>
        /// Turns a raw attribute value into display text. It is used by the "valcall" entries in
        /// the attribute table.
        /// </summary>
        public delegate string IntToStrCallback(int raw);

        /// <summary>
        /// Helper to get a list of values
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        public static List<Dictionary<string, object>> GetTargetAttrs(TargetDevice.Target target)
        {
            // The target value is used directly as an index into target_attr. Values of 9 or more
            // give null, and the entry at index 0 is itself null, so callers must handle a null
            // result. The returned list is the shared static list, not a copy.
            return (int)target < 9 ? target_attr[(int)target] : null;
        }

        /// <summary>
        /// Decodes a received debug message. It expects at least 8 bytes, because bytes 2 to 7 are
        /// read on a ping ack.
        /// </summary>
        public void Update(byte[] data)
        {
            // Example: byte 2 = 0x21 gives type 1 (Ack) and ctrl 1 (Ping).
            type = (Type)(data[2] >> 5);
            // Casting to the enum keeps any bit pattern, even one with no named member. For
            // example, type 6 is kept as the value 6.
            ctrl = (Ctrl)(data[2] & 0x1f);
            // Any other type and ctrl pair leaves ping exactly as it was, so its fields can be
            // stale from an earlier reply.
            if ((type == Type.kDebugTypeAck) && (ctrl == Ctrl.kDebugCtrlPing))
            {
                // Ping response holds device information
                ping.boot_version = data[3];
                // Multi-byte fields are little-endian, so the low byte comes first.
                ping.hw_id = data[4] | (data[5] << 8);
                // Example: bytes 6 and 7 of 0x21 and 0x30 give fw_date_raw 0x3021.
                ping.fw_date_raw = data[6] | (data[7] << 8);
                // fw_date_raw is stored even when it is 0xffff, so callers can tell "no date" from
                // the raw field, while fw_date may still hold an older value.
                int raw = ping.fw_date_raw;
                // 0xffff means no date is stored. In that case fw_date keeps whatever value it
                // held before.
                if (raw != 0xffff)
                {
                    // The top six bits plus 2000 become the year, bits 5-9 the month, and the low
                    // five bits the day. Example: raw 0x3021 gives 2012-01-01. A month or day of 0
                    // makes the DateTime constructor throw.
                    int year = (raw >> 10) & 0x3f;
                    int month = (raw >> 5) & 0x1f;
                    int day = raw & 0x1f;
                    // Six year bits limit the year to 2000 to 2063. A month above 12 or a day past
                    // the end of the month also makes the constructor throw, which leaves fw_date
                    // unchanged after boot_version, hw_id and fw_date_raw are already written.
                    ping.fw_date = new DateTime(2000 + year, month, day);
                }
            }
        }

        /// <summary>
        /// Holds the fields of the most recent ping acknowledgement. Before the first one arrives,
        /// the ints are 0 and fw_date is DateTime.MinValue.
        /// </summary>
        public class PingReply
        {
            /// <summary>
            /// This is taken from a single byte, so it ranges from 0 to 255.
            /// </summary>
            public int boot_version;
            /// <summary>
            /// This is built from two bytes, so it ranges from 0 to 65535.
            /// </summary>
            public int hw_id;
            /// <summary>
            /// This is the packed date exactly as received, 0xffff included.
            /// </summary>
            public int fw_date_raw;
            /// <summary>
            /// This is updated only when the raw date is not 0xffff and decodes to a valid date.
            /// </summary>
            public DateTime fw_date;
        }
        /// <summary>
        /// There is one instance per DebugData, and Update writes into it in place, so any
        /// reference a caller holds sees later replies.
        /// </summary>
        public PingReply ping = new PingReply();
        /// <summary>
        /// Builds an 8-byte debug request. A non-null payload must hold at least 5 bytes. Its byte
        /// 0 is used only when ctrlex is 0, because a nonzero ctrlex takes byte 3.
        /// </summary>
        public static byte[] BuildMsg(TargetDevice.Target target, Type type, Ctrl ctrl, int ctrlex = 0, byte[] payload = null)
        {
            // A new byte array is zero-filled, so with a null payload and ctrlex 0, bytes 3 to 7
            // go out as zeros.
            byte[] res = new byte[8];

            // Byte 0 addresses the device. The cast keeps only the low 8 bits of the target value.
            res[0] = (byte)target;
            // Debug messages carry 18 here, while flash messages carry 17.
            res[1] = 18;
            // Type must stay within 3 bits and ctrl within 5 bits. Example: Get (3) with Addr (3)
            // gives 0x63.
            res[2] = (byte)(((byte)type << 5) | ((byte)ctrl & 0x1f));
            // The byte cast keeps only the low 8 bits of ctrlex. For example, 257 would be sent as
            // 1. It is written first so that a payload can overwrite it only when ctrlex is 0.
            res[3] = (byte)ctrlex;
            // With a payload, bytes 4 to 7 always come from payload[1] to payload[4]. Any bytes
            // past index 4 are ignored.
            if (payload != null)
            {
                // Example: with ctrlex 7 and payload {9, 1, 2, 3, 4}, bytes 3 to 7 become 7, 1, 2,
                // 3, 4, and payload[0] is dropped.
                if (ctrlex == 0)
                {
                    // In this case byte 3 carries data instead of an extended control code.
                    res[3] = payload[0];
                }
                res[4] = payload[1];
                res[5] = payload[2];
                res[6] = payload[3];
                res[7] = payload[4];
            }
            // The result is always exactly 8 bytes, whatever the arguments.
            return res;
        }

        /// <summary>
        /// Every named value fits in the 3 bits that BuildMsg and Update use for the type. No
        /// member has the value 6.
        /// </summary>
        public enum Type : byte
        {
            /// <summary>
            /// A frame whose byte 2 is 0 decodes to this type together with ctrl kDebugCtrlUnknown.
            /// </summary>
            kDebugTypeInvalid = 0,
            kDebugTypeAck = 1,
            kDebugTypeNack = 2,
            kDebugTypeGet = 3,
            kDebugTypeSet = 4,
            kDebugTypeInvoke = 5,
            /// <summary>
            /// 7 is the largest value that a 3-bit field can hold.
            /// </summary>
            kDebugTypeUnsupported = 7,
        };

        /// <summary>
        /// Values must fit in 5 bits. BuildMsg masks anything larger to its low 5 bits.
        /// </summary>
        public enum Ctrl : byte
        {
            kDebugCtrlUnknown = 0,
            kDebugCtrlPing = 1,
            kDebugCtrlIdentify = 2,
            kDebugCtrlAddr = 3,
            kDebugCtrlState = 4,
            kDebugCtrlVoltage = 5,
            kDebugCtrlFwDate = 6,
            /// <summary>
            /// Both the hw_id and description entries in the attribute table request this code and
            /// differ only in how they render the value.
            /// </summary>
            kDebugCtrlHwId = 7,
            /// <summary>
            /// 31 means the actual control code is taken from byte 3 (ctrlex), which uses the
            /// CtrlExHost or CtrlExTerminal values.
            /// </summary>
            kDebugCtrlExtended = 31,
        };

        /// <summary>
        /// These are sent in byte 3 when ctrl is kDebugCtrlExtended. The numbers 1 to 24 match the
        /// reqctrlex values in the host list of target_attr, so renumbering a member here means
        /// changing that table too.
        /// </summary>
        public enum CtrlExHost : byte
        {
            kDebugCtrlExHostInvalid = 0,
            kDebugCtrlExHostType = 1,
            kDebugCtrlExHostTokens = 2,
            kDebugCtrlExHostLabels = 3,
            kDebugCtrlExHostPullup = 4,
            kDebugCtrlExHostUseAux = 5,
            kDebugCtrlExHostUseEfr = 6,
            kDebugCtrlExHostDialOffset = 7,
            kDebugCtrlExHostDialRangeMin = 8,
            kDebugCtrlExHostDialRangeMax = 9,
            kDebugCtrlExHostDialFixedAddr = 10,
            kDebugCtrlExHostDialRedirAddr1 = 11,
            kDebugCtrlExHostDialRedirAddr2 = 12,
            kDebugCtrlExHostDialRedirAddr3 = 13,
            kDebugCtrlExHostDialRedirAddr4 = 14,
            kDebugCtrlExHostDialRedirAddr5 = 15,
            kDebugCtrlExHostDialRedirAddr6 = 16,
            kDebugCtrlExHostDialRedirAddr7 = 17,
            kDebugCtrlExHostDialRedirAddr8 = 18,
            kDebugCtrlExHostDialRedirAddr9 = 19,
            kDebugCtrlExHostDialRedirAddr10 = 20,
            /// <summary>
            /// Values 21 to 24 are the invoke-style commands in the host table, namely enter_pin,
            /// dial_to, answer and cancel. The others are attributes read with Get, and most of
            /// them can also be written with Set.
            /// </summary>
            kDebugCtrlExHostEnterPin = 21,
            kDebugCtrlExHostDialTo = 22,
            kDebugCtrlExHostDialAnswer = 23,
            kDebugCtrlExHostDialCancel = 24,
        }

        /// <summary>
        /// These are one-byte extended codes like CtrlExHost, so they travel in byte 3 through
        /// BuildMsg's ctrlex.
        /// </summary>
        public enum CtrlExTerminal : byte
        {
            kDebugCtrlExTermInvalid = 0,
            KDebugCtrlExTermExtAccess = 1,
            KDebugCtrlExTermMuted = 2,
            KDebugCtrlExTermVolume1 = 3,
            KDebugCtrlExTermVolume2 = 4,
            KDebugCtrlExTermRingCount = 5,
            KDebugCtrlExTermRingIndex = 6,
            kDebugCtrlExTermDialFrom = 7,
            kDebugCtrlExTermDialCancel = 8,
            kDebugCtrlExTermDialAnswer = 9,
            kDebugCtrlExTermAccess = 10,
            kDebugCtrlExTermAux = 11,
            kDebugCtrlExTermMonitor = 12,
            kDebugCtrlExTermInter = 13,
        }

        #region Define SettigsAttribtes, Invocations
        /// <summary>
        /// One attribute list per target, in target order: null, host, volume, bootloader, peer.
        /// Each "reqctrlex" must match a CtrlExHost value. A "val:N" key maps raw value N to a
        /// name, and "valfloat" scales the raw value (0.001 turns millivolts into volts).
        /// </summary>
        private static List<List<Dictionary<string, object>>> target_attr = new List<List<Dictionary<string, object>>>()
		{
			null,
			// Host
			new List<Dictionary<string, object>>()
			{
				new Dictionary<string, object>(){ {"name", "address"}, {"type", "attr"}, {"reqtype", Type.kDebugTypeGet}, {"reqctrl",Ctrl.kDebugCtrlAddr}, {"reqset", Type.kDebugTypeSet}, {"valdef", ""}, {"valtype", typeof(UInt16)}, {"value", (UInt16)0}, {"format", "N0"}, {"transaction", "get"}},
				new Dictionary<string, object>(){ {"name", "state"}, {"type", "attr"}, {"reqtype", Type.kDebugTypeGet}, {"reqctrl",Ctrl.kDebugCtrlState}, {"valtype", typeof(byte)}, {"valdef", ""}, {"valmap", null}, {"val:0","idle"}, {"val:1","disabled"}, {"val:2","ring"}, {"val:3","call"}, {"val:4","access"}, {"val:5","monitor"}, {"val:6","prog"}, {"val:7","config"}, {"value", (byte)0}, {"transaction", "get"}},
				new Dictionary<string, object>(){ {"name", "voltage"}, {"type", "attr"}, {"reqtype", Type.kDebugTypeGet}, {"reqctrl",Ctrl.kDebugCtrlVoltage}, {"valtype", typeof(UInt16)}, { "valfloat", 0.001f }, { "valsufix", " V" }, {"valdef", ""}, {"value", (UInt16)0}, {"transaction", "get"}},
				new Dictionary<string, object>(){ {"name", "firmware_date"}, {"type", "attr"}, {"reqtype", Type.kDebugTypeGet}, {"reqctrl",Ctrl.kDebugCtrlFwDate}, {"valtype", typeof(UInt16)}, {"valcall", new IntToStrCallback(TargetDevice.GetFwDate)}, {"valdef", ""}, {"value", (UInt16)0}, {"transaction", "get"}},
				new Dictionary<string, object>(){ {"name", "hw_id"}, {"type", "attr"}, {"reqtype", Type.kDebugTypeGet}, {"reqctrl",Ctrl.kDebugCtrlHwId}, {"valtype", typeof(UInt16)}, {"valhex", "X"}, {"valdef", ""}, {"value", (UInt16)0}, {"transaction", "get"}},
				new Dictionary<string, object>(){ {"name", "description"}, {"type", "attr"}, {"reqtype", Type.kDebugTypeGet}, {"reqctrl",Ctrl.kDebugCtrlHwId}, {"valtype", typeof(UInt16)}, {"valcall", new IntToStrCallback(TargetDevice.GetDescription)}, {"valdef", ""}, {"value", (UInt16)0}, {"transaction", "get"}},
				new Dictionary<string, object>(){ {"name", "type"}, {"type", "attr"}, {"reqtype", Type.kDebugTypeGet}, {"reqctrl",Ctrl.kDebugCtrlExtended}, {"reqctrlex", 1}, {"valtype", typeof(byte)}, {"valdef", ""}, {"valmap", null}, {"val:0","block"}, {"val:1","villa"}, {"value", (byte)0}, {"transaction", "get"}},
				new Dictionary<string, object>(){ {"name", "tokens"}, {"type", "attr"}, {"reqtype", Type.kDebugTypeGet}, {"reqctrl",Ctrl.kDebugCtrlExtended}, {"reqctrlex", 2}, {"valtype", typeof(UInt16)}, {"valdef", ""}, {"value", (UInt16)0}, {"transaction", "get"}},
				new Dictionary<string, object>(){ {"name", "labels"}, {"type", "attr"}, {"reqtype", Type.kDebugTypeGet}, {"reqctrl",Ctrl.kDebugCtrlExtended}, {"reqctrlex", 3}, {"valdef", ""}, {"valtype", typeof(UInt16)}, {"value", (UInt16)0}, {"transaction", "get"}},
				new Dictionary<string, object>(){ {"name", "pullup"}, {"type", "attr"}, {"reqtype", Type.kDebugTypeGet}, {"reqctrl",Ctrl.kDebugCtrlExtended}, {"reqctrlex", 4}, {"reqset", Type.kDebugTypeSet}, {"valdef", ""}, {"valtype", typeof(byte)}, {"value", (byte)0}, {"transaction", "get"}},
				new Dictionary<string, object>(){ {"name", "use_aux"}, {"type", "attr"}, {"reqtype", Type.kDebugTypeGet}, {"reqctrl",Ctrl.kDebugCtrlExtended}, {"reqctrlex", 5}, {"reqset", Type.kDebugTypeSet}, {"valdef", ""}, {"valtype", typeof(byte)}, {"value", (byte)0}, {"transaction", "get"}},
				new Dictionary<string, object>(){ {"name", "use_efr"}, {"type", "attr"}, {"reqtype", Type.kDebugTypeGet}, {"reqctrl",Ctrl.kDebugCtrlExtended}, {"reqctrlex", 6}, {"reqset", Type.kDebugTypeSet}, {"valdef", ""}, {"valtype", typeof(byte)}, {"value", (byte)0}, {"transaction", "get"}},
				new Dictionary<string, object>(){ {"name", "dial_offset"}, {"type", "attr"}, {"reqtype", Type.kDebugTypeGet}, {"reqctrl",Ctrl.kDebugCtrlExtended}, {"reqctrlex", 7}, {"reqset", Type.kDebugTypeSet}, {"valdef", ""}, {"valtype", typeof(UInt16)}, {"value", (UInt16)0}, {"transaction", "get"}},
				new Dictionary<string, object>(){ {"name", "dial_range_min"}, {"type", "attr"}, {"reqtype", Type.kDebugTypeGet}, {"reqctrl",Ctrl.kDebugCtrlExtended}, {"reqctrlex", 8}, {"reqset", Type.kDebugTypeSet}, {"valdef", ""}, {"valtype", typeof(UInt16)}, {"value", (UInt16)0}, {"transaction", "get"}},
				new Dictionary<string, object>(){ {"name", "dial_range_max"}, {"type", "attr"}, {"reqtype", Type.kDebugTypeGet}, {"reqctrl",Ctrl.kDebugCtrlExtended}, {"reqctrlex", 9}, {"reqset", Type.kDebugTypeSet}, {"valdef", ""}, {"valtype", typeof(UInt16)}, {"value", (UInt16)0}, {"transaction", "get"}},
				new Dictionary<string, object>(){ {"name", "dial_fixed_addr"}, {"type", "attr"}, {"reqtype", Type.kDebugTypeGet}, {"reqctrl",Ctrl.kDebugCtrlExtended}, {"reqctrlex", 10}, {"reqset", Type.kDebugTypeSet}, {"valdef", ""}, {"valtype", typeof(UInt16)}, {"value", (UInt16)0}, {"transaction", "get"}},
				new Dictionary<string, object>(){ {"name", "dial_redirect_addr_1"}, {"type", "attr"}, {"reqtype", Type.kDebugTypeGet}, {"reqctrl",Ctrl.kDebugCtrlExtended}, {"reqctrlex", 11}, {"reqset", Type.kDebugTypeSet}, {"valdef", ""}, {"valtype", typeof(UInt16)}, {"value", (UInt16)0}, {"transaction", "get"}},
				new Dictionary<string, object>(){ {"name", "dial_redirect_addr_2"}, {"type", "attr"}, {"reqtype", Type.kDebugTypeGet}, {"reqctrl",Ctrl.kDebugCtrlExtended}, {"reqctrlex", 12}, {"reqset", Type.kDebugTypeSet}, {"valdef", ""}, {"valtype", typeof(UInt16)}, {"value", (UInt16)0}, {"transaction", "get"}},
				new Dictionary<string, object>(){ {"name", "dial_redirect_addr_3"}, {"type", "attr"}, {"reqtype", Type.kDebugTypeGet}, {"reqctrl",Ctrl.kDebugCtrlExtended}, {"reqctrlex", 13}, {"reqset", Type.kDebugTypeSet}, {"valdef", ""}, {"valtype", typeof(UInt16)}, {"value", (UInt16)0}, {"transaction", "get"}},
				new Dictionary<string, object>(){ {"name", "dial_redirect_addr_4"}, {"type", "attr"}, {"reqtype", Type.kDebugTypeGet}, {"reqctrl",Ctrl.kDebugCtrlExtended}, {"reqctrlex", 14}, {"reqset", Type.kDebugTypeSet}, {"valdef", ""}, {"valtype", typeof(UInt16)}, {"value", (UInt16)0}, {"transaction", "get"}},
				new Dictionary<string, object>(){ {"name", "dial_redirect_addr_5"}, {"type", "attr"}, {"reqtype", Type.kDebugTypeGet}, {"reqctrl",Ctrl.kDebugCtrlExtended}, {"reqctrlex", 15}, {"reqset", Type.kDebugTypeSet}, {"valdef", ""}, {"valtype", typeof(UInt16)}, {"value", (UInt16)0}, {"transaction", "get"}},
				new Dictionary<string, object>(){ {"name", "dial_redirect_addr_6"}, {"type", "attr"}, {"reqtype", Type.kDebugTypeGet}, {"reqctrl",Ctrl.kDebugCtrlExtended}, {"reqctrlex", 16}, {"reqset", Type.kDebugTypeSet}, {"valdef", ""}, {"valtype", typeof(UInt16)}, {"value", (UInt16)0}, {"transaction", "get"}},
				new Dictionary<string, object>(){ {"name", "dial_redirect_addr_7"}, {"type", "attr"}, {"reqtype", Type.kDebugTypeGet}, {"reqctrl",Ctrl.kDebugCtrlExtended}, {"reqctrlex", 17}, {"reqset", Type.kDebugTypeSet}, {"valdef", ""}, {"valtype", typeof(UInt16)}, {"value", (UInt16)0}, {"transaction", "get"}},
				new Dictionary<string, object>(){ {"name", "dial_redirect_addr_8"}, {"type", "attr"}, {"reqtype", Type.kDebugTypeGet}, {"reqctrl",Ctrl.kDebugCtrlExtended}, {"reqctrlex", 18}, {"reqset", Type.kDebugTypeSet}, {"valdef", ""}, {"valtype", typeof(UInt16)}, {"value", (UInt16)0}, {"transaction", "get"}},
				new Dictionary<string, object>(){ {"name", "dial_redirect_addr_9"}, {"type", "attr"}, {"reqtype", Type.kDebugTypeGet}, {"reqctrl",Ctrl.kDebugCtrlExtended}, {"reqctrlex", 19}, {"reqset", Type.kDebugTypeSet}, {"valdef", ""}, {"valtype", typeof(UInt16)}, {"value", (UInt16)0}, {"transaction", "get"}},
				new Dictionary<string, object>(){ {"name", "dial_redirect_addr_10"}, {"type", "attr"}, {"reqtype", Type.kDebugTypeGet}, {"reqctrl",Ctrl.kDebugCtrlExtended}, {"reqctrlex", 20}, {"reqset", Type.kDebugTypeSet}, {"valdef", ""}, {"valtype", typeof(UInt16)}, {"value", (UInt16)0}, {"transaction", "get"}},
				new Dictionary<string, object>(){ {"name", "enter_pin"}, {"type", "cmd"}, {"reqtype", Type.kDebugTypeInvoke}, {"reqctrl",Ctrl.kDebugCtrlExtended}, {"reqctrlex", 21}, {"valdef", "0000"}, {"valtype", typeof(char[])}, {"value", 0}, {"refresh", null}, {"resptype", Type.kDebugTypeInvalid}},
				new Dictionary<string, object>(){ {"name", "dial_to"}, {"type", "cmd"}, {"reqtype", Type.kDebugTypeInvoke}, {"reqctrl",Ctrl.kDebugCtrlExtended}, {"reqctrlex", 22}, {"valdef", "1"}, {"valtype", typeof(UInt16)}, {"value", (UInt16)1}},
				new Dictionary<string, object>(){ {"name", "answer"}, {"type", "cmd"}, {"reqctrl",Ctrl.kDebugCtrlExtended}, {"reqtype",Type.kDebugTypeInvoke}, {"reqctrlex", 23}},
				new Dictionary<string, object>(){ {"name", "cancel"}, {"type", "cmd"}, {"reqctrl",Ctrl.kDebugCtrlExtended}, {"reqtype",Type.kDebugTypeInvoke}, {"reqctrlex", 24}},
				new Dictionary<string, object>(){ {"name", "identify"}, {"type", "cmd"}, {"reqctrl",Ctrl.kDebugCtrlIdentify}, {"reqtype",Type.kDebugTypeInvoke}},
			},
			// Volume
			new List<Dictionary<string, object>>()
			{
				new Dictionary<string, object>(){ {"name", "address"}, {"type", "attr"}, {"reqtype", Type.kDebugTypeGet}, {"reqctrl",Ctrl.kDebugCtrlAddr}, {"reqset", Type.kDebugTypeSet}, {"valdef", ""}, {"valtype", typeof(UInt16)}, {"value", (UInt16)0}, {"transaction", "get"}},
			},
			// Bootloader
			new List<Dictionary<string, object>>()
			{
				new Dictionary<string, object>(){ {"name", "address"}, {"type", "attr"}, {"reqtype", Type.kDebugTypeGet}, {"reqctrl",Ctrl.kDebugCtrlAddr}, {"valdef", ""}, {"valtype", typeof(UInt16)}, {"value", (UInt16)0}, {"transaction", "get"}},
			},
			// Peer
			new List<Dictionary<string, object>>()
			{
				new Dictionary<string, object>(){ {"name", "address"}, {"type", "attr"}, {"reqtype", Type.kDebugTypeGet}, {"reqctrl",Ctrl.kDebugCtrlAddr}, {"reqset", Type.kDebugTypeSet}, {"valdef", ""}, {"valtype", typeof(UInt16)}, {"value", (UInt16)0}, {"transaction", "get"}},
				new Dictionary<string, object>(){ {"name", "state"}, {"type", "attr"}, {"reqtype", Type.kDebugTypeGet}, {"reqctrl",Ctrl.kDebugCtrlState}, {"valtype", typeof(byte)}, {"valdef", ""}, {"valmap", null}, {"val:0","idle"}, {"val:1","disabled"}, {"val:2","ring"}, {"val:3","call"}, {"val:4","access"}, {"val:5","monitor"}, {"val:6","inter"}, {"val:7","prog"}, {"val:8","set_addr"}, {"val:9","set_audio"}, {"value", (byte)0}, {"transaction", "get"}},
				new Dictionary<string, object>(){ {"name", "voltage"}, {"type", "attr"}, {"reqtype", Type.kDebugTypeGet}, {"reqctrl",Ctrl.kDebugCtrlVoltage}, {"valtype", typeof(UInt16)}, { "valfloat", 0.001f }, { "valsufix", " V" }, {"valdef", ""}, {"value", (UInt16)0}, {"transaction", "get"}},
				new Dictionary<string, object>(){ {"name", "firmware_date"}, {"type", "attr"}, {"reqtype", Type.kDebugTypeGet}, {"reqctrl",Ctrl.kDebugCtrlFwDate}, {"valtype", typeof(UInt16)}, {"valcall", new IntToStrCallback(TargetDevice.GetFwDate)}, {"valdef", ""}, {"value", (UInt16)0}, {"transaction", "get"}},
				new Dictionary<string, object>(){ {"name", "hw_id"}, {"type", "attr"}, {"reqtype", Type.kDebugTypeGet}, {"reqctrl",Ctrl.kDebugCtrlHwId}, {"valtype", typeof(UInt16)}, {"valhex", "X"}, {"valdef", ""}, {"value", (UInt16)0}, {"transaction", "get"}},
				new Dictionary<string, object>(){ {"name", "description"}, {"type", "attr"}, {"reqtype", Type.kDebugTypeGet}, {"reqctrl",Ctrl.kDebugCtrlHwId}, {"valtype", typeof(UInt16)}, {"valcall", new IntToStrCallback(TargetDevice.GetDescription)}, {"valdef", ""}, {"value", (UInt16)0}, {"transaction", "get"}},

			},
		};
        #endregion
    }
}
