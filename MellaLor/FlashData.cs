/*
 * Builds eight-byte flash control frames and decodes replies from the device. Each Make method
 * puts the target in byte 0, the fixed value 17 in byte 1 and a Ctrl code in byte 2, and MakeCheck
 * and MakeUpdate add a 16-bit argument in bytes 3 and 4. Update reads the code of a received frame
 * into ctrl, and only a ping reply also fills the ping fields; other codes leave ping as it was.
 */
using System;

namespace MellaLor
{
    public class FlashData
    {
        public Ctrl ctrl;

        public void Update(byte[] data)
        {
            // The code is read from byte 2, so data needs at least 3 bytes, and a ping reply needs
            // at least 8.
            ctrl = (Ctrl)data[2];
            if (ctrl == Ctrl.kFlashCtrlPingReply)
            {
                // Ping response holds device information
                ping.boot_version = data[3];
                // Little-endian: byte 4 is the low half and byte 5 the high half.
                ping.hw_id = data[4] | (data[5] << 8);
                ping.fw_date_raw = data[6] | (data[7] << 8);
                int raw = ping.fw_date_raw;
                // 0xFFFF marks a missing date, and in that case fw_date keeps its previous value.
                if (raw != 0xffff)
                {
                    // Bits 10 to 15 hold the year counted from 2000, bits 5 to 9 the month and
                    // bits 0 to 4 the day.
                    int year = (raw >> 10) & 0x3f;
                    int month = (raw >> 5) & 0x1f;
                    int day = raw & 0x1f;
                    // A month or day field of 0, or one out of range, makes the DateTime
                    // constructor throw ArgumentOutOfRangeException.
                    ping.fw_date = new DateTime(2000 + year, month, day);
                }
            }
        }

        public class PingReply
        {
            public int boot_version;
            public int hw_id;
            public int fw_date_raw;
            public DateTime fw_date;
        }
        public PingReply ping = new PingReply();

        public enum Ctrl : byte
        {
            kFlashCtrlInvalid = 0,
            kFlashCtrlBoot = 1,
            kFlashCtrlPing = 2,
            kFlashCtrlPingReply = 3,
            kFlashCtrlAck = 4,
            kFlashCtrlNack = 5,
            kFlashCtrlUpdate = 6,
            kFlashCtrlData = 7,
            kFlashCtrlWrite = 8,
            kFlashCtrlCheck = 9,
            kFlashCtrlTimeout = 10,
            kFlashCtrlRun = 11,
        };

        public static byte[] MakePing(int target)
        {
            // Bytes that are not set stay zero.
            byte[] res = new byte[8];
            res[0] = (byte)target;
            res[1] = 17;
            res[2] = (byte)Ctrl.kFlashCtrlPing;
            return res;
        }

        public static byte[] MakeBoot(int target)
        {
            byte[] res = new byte[8];
            res[0] = (byte)target;
            res[1] = 17;
            res[2] = (byte)Ctrl.kFlashCtrlBoot;
            return res;
        }

        public static byte[] MakeRun(int target)
        {
            byte[] res = new byte[8];
            res[0] = (byte)target;
            res[1] = 17;
            res[2] = (byte)Ctrl.kFlashCtrlRun;
            return res;
        }

        public static byte[] MakeCheck(int target, UInt16 crc)
        {
            byte[] res = new byte[8];
            res[0] = (byte)target;
            res[1] = 17;
            res[2] = (byte)Ctrl.kFlashCtrlCheck;
            // The CRC is stored low byte first.
            res[3] = (byte)(crc >> 0);
            res[4] = (byte)(crc >> 8);
            return res;
        }

        public static byte[] MakeUpdate(int target, int hw_id)
        {
            byte[] res = new byte[8];
            res[0] = (byte)target;
            res[1] = 17;
            res[2] = (byte)Ctrl.kFlashCtrlUpdate;
            // Only the low 16 bits of hw_id are sent, low byte first.
            res[3] = (byte)(hw_id >> 0);
            res[4] = (byte)(hw_id >> 8);
            return res;
        }
    }
}
