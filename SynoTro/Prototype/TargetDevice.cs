/*
 * Describes one target device by kind, address, bootloader version, hardware id, firmware date and
 * update status, and turns these values into display text. GetStatusStr and GetTargetStr index
 * fixed string tables by enum value. GetFwDate unpacks a 16-bit date, and GetDescription looks up
 * a hardware id with range-based fallbacks.
 */
using System;
using System.Collections.Generic;

namespace SynoTro.Prototype
{
    public class TargetDevice
    {
        #pragma warning disable 649
        public enum Target : byte
        {
            kTargetAll,
            kTargetHost,
            kTargetScu,
            kTargetVsb,
            kTargetTerminal,
            kTargetDozaG1,
            kTargetProg,
            kTargetDac,
            kTargetDiag,
            kTargetLast
        }

        public enum Status : int
        {
            kStatusUnknown,
            kStatusRuning,
            kStatusBoot,
            kStatusRestarting,
            kStatusFlashing,
            kStatusCrcFail,
            kStatusSuccess,
            kStatusStartup,
            kStatusRequesting,
            kStatusUnsupported,
            kStatusFailed,
            kStatusLast
        }
        public enum Command : int
        {
            kCommandIdentify,
            kCommandStart,
            kCommandReboot,
            kCommandPing
        }

        /// <summary>
        /// Indexed by Status value, so entries must stay in enum order. kStatusLast has no entry.
        /// </summary>
        static string[] status_str = {
                "---", "running", "bootloader", "restarting", "updating",
                "crc fail", "success", "starting", "requesting",
                "unsupported", "failed"
            };
        /// <summary>
        /// Indexed by Target value. The text can differ from the enum name: kTargetHost shows as
        /// "panel".
        /// </summary>
        static string[] target_str = { 
                "all", "panel", "scu", "vsb", "terminal", "doza g1",
                "prog", "dac", "diag" 
            };

        public Target target;
        public int addr;
        public int boot_version;
        public int hw_id;
        public DateTime fw_date;
        public Status status;
        /// <summary>
        /// 0xFFFF marks an unknown date, which GetFwDate shows as "---".
        /// </summary>
        public int fw_date_raw = 0xFFFF;

        public static string GetStatusStr(Status status)
        {
            // Any value from kStatusLast up returns "Unknown". kStatusFailed (10) is the last
            // table entry.
            if ((int)status >= (int)Status.kStatusLast) return "Unknown";
            return status_str[(int)status];
        }

        public static string GetTargetStr(Target target)
        {
            if ((byte)target >= (byte)Target.kTargetLast) return "Unknown Target";
            return target_str[(int)target];
        }

        /// <summary>
        /// Bits 10-15 hold the year after 2000, bits 5-9 the month and bits 0-4 the day. 0x546F
        /// gives year 21, month 3, day 15, shown as 15/3/2021, with '/' replaced by the current
        /// culture's date separator. A zero month or day makes the DateTime constructor throw.
        /// </summary>
        public static string GetFwDate(int raw)
        {
            if (raw == 0xFFFF) return "---";
            int year = (raw >> 10) & 0x3F;
            int month = (raw >> 5) & 0x1F;
            int day = raw & 0x1F;
            DateTime dt = new DateTime(2000 + year, month, day);
            return dt.ToString("d/M/yyyy");
        }
        static Dictionary<int, string> description_list = new Dictionary<int, string>
            {
            // 0x1XX - Panels
                {0x100, "Panel Evolution rev. 1"},
                {0x101, "Panel Evolution rev. 2"},
            // 0x2XX - Terminals
                {0x200, "Terminal 7\" Evolution rev. 1"}, 
                {0x201, "Terminal 3.5\" Evolution rev. 1"},
                {0x202, "Terminal Mini Basic rev. 1"}, 
                {0x203, "Terminal 7\" Basic rev. 1"},
                {0x204, "Terminal 3.5\" Basic rev. 1"}, 
            // 0x3XX - Touch panels
                {0x300, "DAC Token rev. 1"}, 
                {0x301, "DAC PinPad rev. 1"}, 
            // 0x4XX - SCUs
                {0x400, "SCU switch rev. 1"},
                {0x401, "SCU pot rev. 2"},
            // 0x5XX - VSBs
                {0x500, "Video Selection Box rev. 1"},
            // 0xDXX - Diag Tool
                {0xD00, "Diag Tool rev. 1"},
            };
        /// <summary>
        /// An exact match in description_list wins. Otherwise the id's range picks a family, so
        /// 0x102 gives "Panel (unknown)". Unlisted ids from 0x600 up, such as 0xD05, give "Unknown
        /// device".
        /// </summary>
        public static string GetDescription(int hw_id)
        {
            foreach (KeyValuePair<int, string> kvp in description_list)
            {
                if (kvp.Key == hw_id) return kvp.Value;
            }
            if (hw_id < 0x100) return "Unknown device";
            if (hw_id < 0x200) return "Panel (unknown)";
            if (hw_id < 0x300) return "Terminal (unknown)";
            if (hw_id < 0x400) return "DAC (unknown)";
            if (hw_id < 0x500) return "SCU (unknown)";
            if (hw_id < 0x600) return "VSB (unknown)";
            return "Unknown device";
        }
    }
}
