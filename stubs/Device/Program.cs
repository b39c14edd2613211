// Stand-in intercom unit, reached over the virtual cable (see README). It is not the real device:
// it answers the program's requests as ../shared/DEVICE.md describes them, keeps its database,
// external memory, flash and simulated CAN devices in memory, and writes what it receives to files
// so that an upload can be compared with what was sent.
//
//   mono Device.exe --port PATH [--terminal] [--pin NNNN] [--appid 0x101] [--out DIR]
//                   [--can TARGET,ADDR,HWID,YYYY-MM-DD|-,run|boot[|bad][,CTRL=VALUE|xCODE=VALUE ...]] ...
//
// Files written to --out: audio.eai (BulkData upload), flash.bin (serial bootloader image),
// canADDR.bin (image a CAN device received).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using DalviLin.Data;

namespace Device
{
    /// <summary>
    /// Builds the two link framings: the intercom link (7-byte header, Crc8t and Crc16) and the
    /// serial bootloader (3-byte header, Crc8). Both escape 0x7E and 0x7D after the first byte.
    /// </summary>
    public static class Frame
    {
        static ushort seq;

        public static byte[] Intercom(byte type, byte[] body)
        {
            var f = new MemoryStream();
            f.Add(0x7E);
            f.Add(type);
            f.Add((++seq).ToBytes());
            f.Add(((ushort)(7 + body.Length)).ToBytes());
            f.Add(f.ToArray().Crc8t(6));
            f.Add(body);
            byte[] raw = f.ToArray();
            f.Add(raw.Crc16(raw.Length).ToBytes());
            return Escape(f.ToArray());
        }

        public static byte[] Boot(byte type, byte[] body)
        {
            var f = new MemoryStream();
            f.Add(0x7E);
            f.Add(type);
            f.Add((byte)(3 + body.Length));
            f.Add(body);
            byte[] raw = f.ToArray();
            f.Add(raw.Crc8(raw.Length));
            return Escape(f.ToArray());
        }

        public static byte[] Escape(byte[] raw)
        {
            var res = new List<byte> { raw[0] };
            foreach (byte b in raw.Skip(1))
            {
                if (b == 0x7E || b == 0x7D)
                    res.AddRange(new byte[] { 0x7D, (byte)(b ^ 0x20) });
                else
                    res.Add(b);
            }
            return res.ToArray();
        }
    }

    class CanDevice
    {
        public byte Target;
        public int Addr, HwId, Date = 0xFFFF;
        public bool Running, BadFlash, Updating;
        public Dictionary<int, int> Attrs = new Dictionary<int, int>();
        public SortedDictionary<int, byte[]> Sectors = new SortedDictionary<int, byte[]>();

        /// <summary>
        /// TARGET,ADDR,HWID,DATE,STATE[,ATTR=VALUE...]; an extended attribute is written xCODE.
        /// </summary>
        public static CanDevice Parse(string spec)
        {
            string[] p = spec.Split(',');
            var d = new CanDevice { Target = byte.Parse(p[0]), Addr = int.Parse(p[1]), HwId = Convert.ToInt32(p[2], 16) };
            if (p[3] != "-")
            {
                DateTime dt = DateTime.Parse(p[3]);
                d.Date = ((dt.Year - 2000) << 10) | (dt.Month << 5) | dt.Day;
            }
            d.Running = p[4].StartsWith("run");
            d.BadFlash = p[4].EndsWith("|bad");
            d.Attrs[3] = d.Addr;
            d.Attrs[6] = d.Date;
            d.Attrs[7] = d.HwId;
            foreach (string a in p.Skip(5))
            {
                string[] kv = a.Split('=');
                d.Attrs[kv[0].StartsWith("x") ? 100 + int.Parse(kv[0].Substring(1)) : int.Parse(kv[0])] = int.Parse(kv[1]);
            }
            return d;
        }

        public byte[] Info(byte cmd, byte ctrl)
        {
            return new byte[] { Target, cmd, ctrl, 1, (byte)HwId, (byte)(HwId >> 8), (byte)Date, (byte)(Date >> 8) };
        }

        public byte[] Image()
        {
            var img = new List<byte>();
            foreach (var s in Sectors)
                img.AddRange(s.Value);
            return img.ToArray();
        }
    }

    class Unit
    {
        FileStream rx, tx;
        bool terminal, bootMode, pinOk;
        string pin, outDir = ".";
        int appId = 0x101;
        readonly List<KeyValuePair<ushort, string>> labels = new List<KeyValuePair<ushort, string>>();
        readonly List<uint> tokens = new List<uint>();
        bool advMain, advPage;
        string[] advert = new string[6];
        byte[] extMem = new byte[0];
        byte[] flash = new byte[0x20000];
        int flashEnd;
        ushort flashCrc;
        readonly List<CanDevice> can = new List<CanDevice>();
        int broadcastNext;
        readonly List<byte> frame = new List<byte>();

        static void Main(string[] args)
        {
            new Unit().Run(args);
        }

        void Run(string[] args)
        {
            string port = null;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--port": port = args[++i]; break;
                    case "--terminal": terminal = true; break;
                    case "--pin": pin = args[++i]; break;
                    case "--appid": appId = Convert.ToInt32(args[++i], 16); break;
                    case "--out": outDir = args[++i]; break;
                    case "--can": can.Add(CanDevice.Parse(args[++i])); break;
                }
            }
            rx = new FileStream(port, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
            tx = new FileStream(port, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
            Log("stand-in " + (terminal ? "terminal" : "host") + " unit on " + port + (pin != null ? ", PIN set" : ""));
            byte[] buf = new byte[1024];
            bool escape = false;
            while (true)
            {
                int n = rx.Read(buf, 0, buf.Length);
                if (n <= 0)
                    return;
                for (int i = 0; i < n; i++)
                {
                    byte b = buf[i];
                    if (b == 0x7E)
                    {
                        frame.Clear();
                        escape = false;
                    }
                    else if (frame.Count == 0)
                        continue;
                    else if (b == 0x7D)
                    {
                        escape = true;
                        continue;
                    }
                    else if (escape)
                    {
                        b ^= 0x20;
                        escape = false;
                    }
                    frame.Add(b);
                    if (bootMode)
                        CheckBootFrame();
                    else
                        CheckIntercomFrame();
                }
            }
        }

        static void Log(string text)
        {
            Console.WriteLine(text);
        }

        void Write(byte[] data)
        {
            tx.Write(data, 0, data.Length);
            tx.Flush();
        }

        void Reply(MessageKind type, byte[] body = null)
        {
            Write(Frame.Intercom((byte)type, body ?? new byte[0]));
        }

        enum MessageKind : byte
        {
            Ack = 1, InfoReq, Info, Clear, LabelReq, Labels, TokenReq, Tokens, AdvertReq, Advert, PinReq, Pin,
            UpdateFirmware, BulkData, Diag
        }

        void CheckIntercomFrame()
        {
            byte[] f = frame.ToArray();
            if (f.Length < 7)
                return;
            if (f.Crc8t(6) != f[6])
            {
                frame.Clear();
                return;
            }
            int size = f[4] | (f[5] << 8);
            if (f.Length < size + 2)
                return;
            frame.Clear();
            if ((f[size] | (f[size + 1] << 8)) != f.Crc16(size))
                return;
            OnIntercom((MessageKind)f[1], new MemoryStream(f, 7, size - 7));
        }

        void OnIntercom(MessageKind type, MemoryStream body)
        {
            Log("<- " + type);
            if (pin != null && !pinOk && type != MessageKind.Pin)
            {
                Reply(MessageKind.PinReq);
                return;
            }
            switch (type)
            {
                case MessageKind.Pin:
                    pinOk = body.ReadString(4) == pin;
                    Reply(pinOk ? MessageKind.Ack : MessageKind.PinReq);
                    break;
                case MessageKind.InfoReq:
                    var info = new MemoryStream();
                    info.Add(((ushort)(terminal ? 0x0202 : 0x0201)).ToBytes());
                    if (terminal)
                        info.Add(((ushort)0x0200).ToBytes());
                    info.Add((terminal ? "Stand-in terminal" : "Stand-in host").ToBytes(32));
                    info.Add("Simulated unit on the virtual cable".ToBytes(64));
                    if (terminal)
                    {
                        info.Add(((ushort)512).ToBytes());
                        info.Add(((uint)0x400000).ToBytes());
                    }
                    else
                    {
                        info.Add(((ushort)labels.Count).ToBytes());
                        info.Add(((ushort)tokens.Count).ToBytes());
                        info.Add(((ushort)4000).ToBytes());
                        info.Add(((ushort)10000).ToBytes());
                    }
                    Reply(MessageKind.Info, info.ToArray());
                    break;
                case MessageKind.Clear:
                    labels.Clear();
                    tokens.Clear();
                    Reply(MessageKind.Ack);
                    break;
                case MessageKind.Labels:
                    for (int n = body.ReadUInt16(); n > 0; n--)
                        labels.Add(new KeyValuePair<ushort, string>(body.ReadUInt16(), body.ReadString(16)));
                    Reply(MessageKind.Ack);
                    break;
                case MessageKind.Tokens:
                    for (int n = body.ReadUInt16(); n > 0; n--)
                        tokens.Add(new byte[] { body.ReadUInt8(), body.ReadUInt8(), body.ReadUInt8() }.ToToken(0));
                    Reply(MessageKind.Ack);
                    break;
                case MessageKind.LabelReq:
                {
                    int start = body.ReadUInt16();
                    var part = labels.Skip(start).Take(Math.Min((int)body.ReadUInt16(), 82)).ToList();
                    var res = new MemoryStream();
                    res.Add(((ushort)part.Count).ToBytes());
                    part.ForEach(l => { res.Add(l.Key.ToBytes()); res.Add(l.Value.ToBytes(16)); });
                    Reply(MessageKind.Labels, res.ToArray());
                    break;
                }
                case MessageKind.TokenReq:
                {
                    int start = body.ReadUInt16();
                    var part = tokens.Skip(start).Take(Math.Min((int)body.ReadUInt16(), 496)).ToList();
                    var res = new MemoryStream();
                    res.Add(((ushort)part.Count).ToBytes());
                    part.ForEach(t => res.Add(t.TokenToBytes()));
                    Reply(MessageKind.Tokens, res.ToArray());
                    break;
                }
                case MessageKind.AdvertReq:
                {
                    var res = new MemoryStream();
                    res.Add((byte)(advMain ? 1 : 0));
                    res.Add((byte)(advPage ? 1 : 0));
                    foreach (string line in advert)
                        res.Add(line.ToBytes(16));
                    Reply(MessageKind.Advert, res.ToArray());
                    break;
                }
                case MessageKind.Advert:
                    advMain = body.ReadUInt8() > 0;
                    advPage = body.ReadUInt8() > 0;
                    for (int i = 0; i < 6; i++)
                        advert[i] = body.ReadString(16);
                    Reply(MessageKind.Ack);
                    break;
                case MessageKind.UpdateFirmware:
                    Log("restarting into the serial bootloader");
                    bootMode = true;
                    pinOk = false;
                    flash = Enumerable.Repeat((byte)0xFF, flash.Length).ToArray();
                    flashEnd = 0;
                    break;
                case MessageKind.BulkData:
                    OnBulkData(body);
                    break;
                case MessageKind.Diag:
                    OnDiag(body);
                    break;
            }
        }

        void BulkReply(byte ctrl)
        {
            var res = new MemoryStream();
            res.Add(ctrl);
            res.Add(((uint)0).ToBytes());
            res.Add(((ushort)0).ToBytes());
            Reply(MessageKind.BulkData, res.ToArray());
        }

        void OnBulkData(MemoryStream body)
        {
            byte ctrl = body.ReadUInt8();
            int pos = (int)body.ReadUInt32();
            int size = body.ReadUInt16();
            if (!terminal)
            {
                BulkReply(0x00);
                return;
            }
            if (ctrl == 0x08)
            {
                extMem = new byte[0];
                BulkReply(0x0B);
            }
            else if (ctrl == 0x0A)
            {
                if (extMem.Length < pos + size)
                    Array.Resize(ref extMem, pos + size);
                body.Read(extMem, pos, size);
                BulkReply(0x01);
            }
            else if (ctrl == 0x0B)
            {
                File.WriteAllBytes(Path.Combine(outDir, "audio.eai"), extMem);
                Log("external memory written: " + extMem.Length + " bytes");
                BulkReply(0x01);
            }
            else
                BulkReply(0x00);
        }

        void CanReply(CanDevice d, byte[] data)
        {
            var res = new MemoryStream();
            res.Add(3);
            res.Add(((ushort)d.Addr).ToBytes());
            res.Add(data);
            Reply(MessageKind.Diag, res.ToArray());
        }

        void OnDiag(MemoryStream body)
        {
            byte type = body.ReadUInt8();
            int addr = body.ReadUInt16();
            Reply(MessageKind.Ack);
            if (type == 4)
            {
                int sector = body.ReadUInt16();
                byte[] data = new byte[body.ReadUInt8()];
                body.Read(data, 0, data.Length);
                var updating = can.Where(d => d.Updating).ToList();
                foreach (var d in updating)
                {
                    for (int s = 0; s * 64 < data.Length; s++)
                        d.Sectors[sector + s] = data.Skip(s * 64).Take(64).Select(b => d.BadFlash ? (byte)~b : b).ToArray();
                }
                if (updating.Count > 0)
                    CanReply(updating[0], new byte[] { updating[0].Target, 17, 10, 0, 0, 0, 0, 0 });
                return;
            }
            byte[] m = new byte[8];
            body.Read(m, 0, 8);
            if (m[1] == 18)
                OnDebug(addr, m);
            else if (m[1] == 17)
                OnFlash(addr, m);
        }

        void OnDebug(int addr, byte[] m)
        {
            CanDevice d = can.FirstOrDefault(x => x.Running && x.Addr == addr && x.Target == m[0]);
            if (d == null)
                return;
            int type = m[2] >> 5, ctrl = m[2] & 0x1F;
            bool ext = ctrl == 31;
            int key = ext ? 100 + m[3] : ctrl, at = ext ? 4 : 3;
            byte[] res = new byte[] { d.Target, 18, (byte)((1 << 5) | ctrl), m[3], 0, 0, 0, 0 };
            if (type == 3 && ctrl == 1)
                res = d.Info(18, (1 << 5) | 1);
            else if (type == 3 && d.Attrs.ContainsKey(key))
                BitConverter.GetBytes(d.Attrs[key]).Take(8 - at).ToArray().CopyTo(res, at);
            else if (type == 4 && d.Attrs.ContainsKey(key))
                d.Attrs[key] = BitConverter.ToInt32(m.Concat(new byte[4]).ToArray(), at);
            else if (type == 5)
                Log("device " + d.Addr + " invoked " + key);
            else
                res[2] = (byte)((7 << 5) | ctrl);
            CanReply(d, res);
        }

        void OnFlash(int addr, byte[] m)
        {
            byte ctrl = m[2];
            if (ctrl == 1 && addr == 0)
            {
                if (can.Count == 0)
                    return;
                CanDevice d = can[broadcastNext++ % can.Count];
                d.Running = false;
                CanReply(d, d.Info(17, 3));
                return;
            }
            CanDevice dev = can.FirstOrDefault(x => x.Addr == addr && x.Target == m[0]);
            if (dev == null)
                return;
            if (ctrl == 1)
            {
                dev.Running = false;
                CanReply(dev, dev.Info(17, 3));
            }
            else if (dev.Running)
                return;
            else if (ctrl == 2)
                CanReply(dev, dev.Info(17, 3));
            else if (ctrl == 6)
            {
                dev.Updating = (m[3] | (m[4] << 8)) == dev.HwId;
                dev.Sectors.Clear();
                CanReply(dev, new byte[] { dev.Target, 17, (byte)(dev.Updating ? 4 : 5), 0, 0, 0, 0, 0 });
            }
            else if (ctrl == 9)
            {
                byte[] img = dev.Image();
                bool match = img.Length > 0 && img.Crc16(img.Length) == (m[3] | (m[4] << 8));
                dev.Updating = false;
                if (match)
                    File.WriteAllBytes(Path.Combine(outDir, "can" + dev.Addr + ".bin"), img);
                CanReply(dev, new byte[] { dev.Target, 17, (byte)(match ? 4 : 5), 0, 0, 0, 0, 0 });
            }
            else if (ctrl == 11)
            {
                dev.Running = true;
                CanReply(dev, new byte[] { dev.Target, 17, 4, 0, 0, 0, 0, 0 });
            }
        }

        void CheckBootFrame()
        {
            if (frame.Count < 3 || frame.Count < frame[2] + 1)
                return;
            byte[] f = frame.ToArray();
            frame.Clear();
            int size = f[2];
            if (size < 3 || f.Crc8(size) != f[size])
                return;
            byte type = f[1];
            Log("<- bootloader " + type);
            if (type == 3)
            {
                var info = new MemoryStream();
                info.Add(1);
                info.Add(((ushort)200).ToBytes());
                info.Add(((ushort)64).ToBytes());
                info.Add(((ushort)appId).ToBytes());
                Write(Frame.Boot(4, info.ToArray()));
            }
            else if (type == 5 && f[3] == 0)
            {
                flashCrc = (ushort)(f[4] | (f[5] << 8));
                Write(Frame.Boot(1, new byte[0]));
            }
            else if (type == 6)
            {
                int at = (f[4] | (f[5] << 8)) * 64;
                Array.Copy(f, 6, flash, at, size - 6);
                flashEnd = Math.Max(flashEnd, at + size - 6);
                Write(Frame.Boot(1, new byte[0]));
            }
            else if (type == 5 && f[3] == 1)
            {
                int first = Array.FindIndex(flash, b => b != 0xFF), last = Array.FindLastIndex(flash, b => b != 0xFF);
                bool match = first >= 0 && flash.Crc16(first, last - first + 1) == flashCrc;
                Write(Frame.Boot((byte)(match ? 1 : 2), new byte[0]));
                File.WriteAllBytes(Path.Combine(outDir, "flash.bin"), flash.Take(flashEnd).ToArray());
                Log("flash image written: " + flashEnd + " bytes, CRC " + (match ? "ok" : "mismatch"));
                bootMode = false;
            }
        }
    }
}
