/*
 * Loads an Intel HEX firmware image from text or a file, together with header lines starting with
 * ';' that describe the build. OpenHex first scans the header for project, compiler, device,
 * clock, date, boot size, chip size and hardware id, and picks an address map from the ';PIC'
 * device line. The load fails without a listed device, a non-zero id and a valid date. It then
 * decodes each ':' record and copies its data bytes into Code, User, Fuse or Eeprom, chosen by
 * comparing the absolute address against that map. Each call first clears every buffer and header
 * field, so nothing from an earlier load remains.
 */
using System;
using System.IO;
using System.Collections.Generic;
using DalviLin.Data;

namespace SynoTro
{
    public class HexUpdate
    {
        public FlashMem Code { get; set; }
        public FlashMem Eeprom { get; set; }
        public FlashMem Fuse { get; set; }
        public FlashMem User { get; set; }
        /// <summary>
        /// Keys are the whole device line, ';' included, so only an exact match is found. Several
        /// devices share one PicId instance.
        /// </summary>
        private Dictionary<string, PicId> pic_ids = new Dictionary<string, PicId>();
        public string Project;
        public string Compiler;
        public string Device;
        public string Clock;
        public string BootSize;
        public string ChipSize;
        public ushort HwId;
        public DateTime Date;
        public string DateStr { get; set; }
        public const int DefaultSectorSize = 64;

        public HexUpdate()
        {
            PicId pic18 = new PicId()
            { addr_user = 0x200000, addr_fuse = 0x300000, addr_eeprom = 0xF00000 };
            pic_ids.Add(";PIC18F23K22", pic18);
            pic_ids.Add(";PIC18F24K22", pic18);
            pic_ids.Add(";PIC18F25K22", pic18);
            pic_ids.Add(";PIC18F26K22", pic18);
            pic_ids.Add(";PIC18F43K22", pic18);
            pic_ids.Add(";PIC18F44K22", pic18);
            pic_ids.Add(";PIC18F45K22", pic18);
            pic_ids.Add(";PIC18F46K22", pic18);
            pic_ids.Add(";PIC18F25K80", pic18);
            pic_ids.Add(";PIC18F26K80", pic18);
            pic_ids.Add(";PIC18F45K80", pic18);
            pic_ids.Add(";PIC18F46K80", pic18);
            pic_ids.Add(";PIC18F65K80", pic18);
            pic_ids.Add(";PIC18F66K80", pic18);
            PicId pic16f = new PicId()
            { addr_user = 0x010000, addr_fuse = 0x01000E, addr_eeprom = 0xF00000 };
            pic_ids.Add(";PIC16F1512", pic16f);
            pic_ids.Add(";PIC16F1513", pic16f);

            Code = new FlashMem();
            Eeprom = new FlashMem();
            Fuse = new FlashMem();
            User = new FlashMem();

        }

        /// <summary>
        /// A 128 KiB image filled with 0xFF. Size is one past the highest address written, not a
        /// byte count, and StartAddr is the lowest address. Add(0x100, d, 0, 16) followed by
        /// Add(0x40, d, 0, 8) gives StartAddr 0x40 and Size 0x110.
        /// </summary>
        public class FlashMem
        {
            public int Size { get; set; }
            public int StartAddr { get; set; }
            public byte[] Flash = new byte[0x20000];
            public FlashMem()
            {
                Clear();
            }
            /// <summary>
            /// Covers the whole span from StartAddr to Size, including any untouched 0xFF gaps
            /// between records.
            /// </summary>
            public ushort Crc()
            {
                return Flash.Crc16(StartAddr, Size - StartAddr);
            }
            public void Clear()
            {
                Size = 0;
                // Setting StartAddr above every valid address, with Size at zero, lets the first
                // Add set both bounds.
                StartAddr = Flash.Length;
                for (int i = 0; i < Flash.Length; i++)
                    Flash[i] = 0xFF;
            }
            public void Add(int addr, byte[] data, int start, int size)
            {
                // Overlapping writes replace earlier bytes. The caller must keep addr + size
                // within Flash, as OpenHex checks before calling.
                Array.Copy(data, start, Flash, addr, size);
                if (Size < addr + size)
                    Size = addr + size;
                if (StartAddr > addr)
                    StartAddr = addr;
            }
        }

        public bool OpenContent(string content)
        {
            string[] lines;
            try
            {
                // Accepts both CRLF and LF line ends. A null content makes Split throw, so the
                // method returns false.
                lines = content.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);
            }
            catch (Exception)
            {
                return false;
            }
            return OpenHex(lines);
        }
        public bool OpenFile(string file)
        {
            string[] lines;
            try
            {
                lines = File.ReadAllLines(file);
            }
            catch (Exception)
            {
                return false;
            }
            return OpenHex(lines);
        }

        /// <summary>
        /// Values follow the Intel HEX record type byte. Type 3 and any value above 4 fall to the
        /// default branch and change nothing.
        /// </summary>
        enum RecordType : byte
        {
            DataRecord,
            EndOfFile,
            ExtSegmentAddr,
            Nothing,
            ExtLinearAddr
        }

        #pragma warning disable 0649
        class PicId
        {
            public int addr_user;
            public int addr_fuse;
            public int addr_eeprom;
        }

        /// <summary>
        /// Takes the day from characters 0-1, the month from the letters at 3-5, and a two-digit
        /// year from 8-9 added to 2000. The letter tests tell apart three-letter lowercase month
        /// names: 'j','u','l' gives 7 because data[4] is not 'a' and data[5] is not 'n'. Input
        /// shorter than 10 bytes gives DateTime.MinValue.
        /// </summary>
        private DateTime GetDate(string date_str)
        {
            var data = date_str.ToBytes();
            if (data.Length < 10) return DateTime.MinValue;
            int day = ((data[0] - '0') * 10) + (data[1] - '0');
            // 15 is not a valid month, so an unmatched name makes the DateTime constructor throw
            // instead of yielding a wrong date; OpenHex then rejects the file.
            int month = 15; // out of range trick
            switch (data[3])
            {
                case (byte)'j': if (data[4] == (byte)'a') month = 1; else if (data[5] == (byte)'n') month = 6; else month = 7; break;
                case (byte)'f': month = 2; break;
                case (byte)'m': if (data[5] == (byte)'r') month = 3; else month = 5; break;
                case (byte)'a': if (data[5] == (byte)'r') month = 4; else month = 8; break;
                case (byte)'s': month = 9; break;
                case (byte)'o': month = 10; break;
                case (byte)'n': month = 11; break;
                case (byte)'d': month = 12; break;
            }
            int year = (data[8] - '0') * 10;
            year += (data[9] - '0');
            year += 2000;
            return new DateTime(year, month, day);
        }

        private bool OpenHex(string[] lines)
        {
            int in_ext_addr = 0;
            Code.Clear();
            Eeprom.Clear();
            Fuse.Clear();
            User.Clear();
            Project = "";
            Compiler = "";
            Device = "";
            Clock = "";
            BootSize = "";
            ChipSize = "";
            HwId = 0;
            Date = DateTime.MinValue;
            string date_str = "";
            byte[] rec = new byte[0x100];
            bool end_file = false;
            PicId pic = null;
            // get header information
            foreach (string line in lines)
            {
                // Compare with a length checks only the leading characters, so each test matches
                // lines that begin with the tag. A shorter line just fails to match.
                if (string.Compare(line, 0, ";Project: ", 0, 10) == 0)
                {
                    Project = line.Substring(11);
                    Project = Project.Substring(0, Project.Length - 1);
                }
                if (string.Compare(line, 0, ";Compiler: ", 0, 11) == 0)
                {
                    Compiler = line.Substring(12);
                    Compiler = Compiler.Substring(0, Compiler.Length - 1);
                }
                if (string.Compare(line, 0, ";Device: ", 0, 9) == 0)
                {
                    Device = line.Substring(10);
                    Device = Device.Substring(0, Device.Length - 1);
                }
                if (string.Compare(line, 0, ";Clock: ", 0, 8) == 0)
                {
                    Clock = line.Substring(8);
                }
                if (string.Compare(line, 0, ";Date: ", 0, 7) == 0)
                {
                    date_str = line.Substring(8);
                    date_str = date_str.Substring(0, date_str.Length - 1);
                }
                if (string.Compare(line, 0, ";BootSize: ", 0, 11) == 0)
                {
                    BootSize = line.Substring(11);
                }
                // Both an ';AppId: 0x' line and an ';HwId: 0x' line set HwId, and whichever comes
                // later wins.
                if (string.Compare(line, 0, ";AppId: 0x", 0, 10) == 0)
                {
                    HwId = Convert.ToUInt16(line.Substring(10), 16);
                }
                if (string.Compare(line, 0, ";HwId: 0x", 0, 9) == 0)
                {
                    HwId = Convert.ToUInt16(line.Substring(9), 16);
                }
                if (string.Compare(line, 0, ";ChipSize: ", 0, 11) == 0)
                {
                    ChipSize = line.Substring(11);
                }
                // The first device line ends the header scan, so tags after it are ignored. An
                // unlisted device leaves pic null, and the load fails.
                if (string.Compare(line, 0, ";PIC", 0, 4) == 0)
                {
                    if (!pic_ids.ContainsKey(line)) break;
                    pic = pic_ids[line];
                    break;
                }
            }
            // check for unrecognized microcontroller
            if (pic == null) return false;
            // check for unknown (NULL) HwId
            if (HwId == 0) return false;
            try
            {
                Date = GetDate(date_str);
            }
            catch (ArgumentOutOfRangeException)
            {
                return false;
            }
            // process all hex lines
            foreach (string line in lines)
            {
                // Eleven characters is the shortest record: ':' followed by count, two address
                // bytes, type and checksum, each written as two hex digits.
                if (line.Length >= 11 && line[0] == ':')
                {
                    // Requires an even number of hex digits and at most 256 decoded bytes, the
                    // size of rec.
                    if ((line.Length - 1) % 2 != 0 || (line.Length - 1) / 2 > rec.Length) return false;
                    int pos = 1;
                    int rec_pos = 0;
                    while (pos < line.Length)
                    {
                        string tmp = line[pos].ToString() + line[pos + 1].ToString();
                        rec[rec_pos] = Convert.ToByte(tmp, 16);
                        pos += 2;
                        ++rec_pos;
                    }

                    byte rec_size = rec[0];
                    // The declared byte count must fit after the four header bytes. For example
                    // ':10010000…' gives size 0x10, offset 0x0100 and type 0.
                    if (4 + rec_size > rec_pos) return false;
                    int rec_offset = (rec[1] << 8) + rec[2];
                    RecordType rec_type = (RecordType)rec[3];
                    switch (rec_type)
                    {
                        case RecordType.DataRecord:
                            // With the pic18 map, an extended address of 0x300000 plus offset
                            // 0x0004 gives 0x300004, which lands in Fuse at index 4. Addresses
                            // below addr_user go to Code unchanged.
                            int abs_offset = in_ext_addr + rec_offset;
                            FlashMem mem;
                            if (abs_offset >= pic.addr_eeprom)
                            {
                                abs_offset -= pic.addr_eeprom;
                                mem = Eeprom;
                            }
                            else if (abs_offset >= pic.addr_fuse)
                            {
                                abs_offset -= pic.addr_fuse;
                                mem = Fuse;
                            }
                            else if (abs_offset >= pic.addr_user)
                            {
                                abs_offset -= pic.addr_user;
                                mem = User;
                            }
                            else
                            {
                                mem = Code;
                            }
                            // Rejects any record that would run past the 128 KiB buffer.
                            if (abs_offset < 0 || abs_offset > mem.Flash.Length - rec_size) return false;
                            mem.Add(abs_offset, rec, 4, rec_size);
                            break;
                        case RecordType.EndOfFile:
                            end_file = true;
                            break;
                        case RecordType.ExtLinearAddr: // uses just 16 MSBits values
                            // For example, data bytes 0x00 and 0x30 give a base of 0x300000, which
                            // is added to the offsets of later data records.
                            in_ext_addr = (rec[4] << 24) + (rec[5] << 16);
                            break;
                        default:
                            break;
                    }

                    // Records after the end-of-file record are ignored. A file without one still
                    // loads.
                    if (end_file) break;
                }
            }
            return true;
        }
    }
}
