/*
 * Checks the InterProg jobs that work on files alone. These are data saved and loaded as .etd and
 * .mss, a legacy .mss layout built by hand, firmware images as .hex and encrypted .efw, the frame
 * checksums, refused firmware files, and an audio image compiled from two WAV files. Every test
 * writes into its own directory from Shared.TempDir. Sample builds a fresh data set on each call,
 * so one test's changes cannot reach another. Record decodes the audio image's 14-byte headers for
 * the compile test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DalviLin.Data;
using DraneVo.Implementation;
using NAudio.Wave;
using TorlaNo;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The jobs that need no device: data files, firmware images and the audio image.
    /// </summary>
    public class OfflineTests
    {
        readonly InterProg inter = Shared.Inter;
        readonly string dir = Shared.TempDir();

        static Bloc Sample()
        {
            return new Bloc
            {
                Locs = new List<Locatar> { new Locatar { Apt = 1, Name = "Smith" }, new Locatar { Apt = 12, Name = "Brown" } },
                Tokens = new List<TokenId> { new TokenId { Value = 0x123456 }, new TokenId { Value = 42 } },
                Adv = new Advert { UseAddr = true, UseAdv = false, Rows = new List<string> { "Main st 1", "", "Sale", "", "", "Call us" } },
            };
        }

        [Fact]
        public void EtdSavedAndLoadedBack()
        {
            string file = Path.Combine(dir, "data.etd");
            Assert.True(inter.SaveToFile(Sample(), file));
            Bloc bloc;
            Assert.True(inter.LoadFromFile(out bloc, file));
            Assert.Equal(new[] { "1 Smith", "12 Brown" }, bloc.Locs.Select(l => l.Apt + " " + l.Name));
            Assert.Equal(new uint[] { 0x123456, 42 }, bloc.Tokens.Select(t => t.Value));
            Assert.True(bloc.Adv.UseAddr);
            Assert.False(bloc.Adv.UseAdv);
            // Compared with a fresh Sample, since Sample returns new objects on every call.
            Assert.Equal(Sample().Adv.Rows, bloc.Adv.Rows);
            // Loading also makes the loaded advert the InterProg's DeviceAdvert: the same object,
            // not a copy.
            Assert.Same(bloc.Adv, inter.DeviceAdvert);
        }

        [Fact]
        public void MssSavedWithItsTokens()
        {
            string file = Path.Combine(dir, "data.mss");
            Assert.True(inter.SaveToFile(Sample(), file));
            byte[] data = File.ReadAllBytes(file);
            // The file has a fixed size of 8194 bytes even though it holds only two labels.
            Assert.Equal(8194, data.Length);
            Assert.Equal(0x40, data[0]);
            // Tokens start at 1 + 4930, three bytes each, high byte first, with 0x79 added to
            // every byte: 0x123456 becomes 8B AD CF and 42 becomes 79 79 A3; the byte after them
            // is 0x78.
            Assert.Equal(new byte[] { 0x12 + 0x79, 0x34 + 0x79, 0x56 + 0x79, 0x79, 0x79, 42 + 0x79, 0x78 }, data.Skip(1 + 4930).Take(7));

            // Saved over a longer file, and loaded back with its labels, whose names are short.
            File.WriteAllBytes(file, new byte[9000]);
            Assert.True(inter.SaveToFile(Sample(), file));
            Bloc bloc;
            Assert.True(inter.LoadFromFile(out bloc, file));
            Assert.Equal(new[] { "1 Smith", "12 Brown" }, bloc.Locs.Select(l => l.Apt + " " + l.Name));
            Assert.Equal(new uint[] { 0x123456, 42 }, bloc.Tokens.Select(t => t.Value));
        }

        [Fact]
        public void LegacyMssLoaded()
        {
            // The layout LoadMssFile reads: a 5-byte header, then blocks of 32 bytes each followed by
            // 2 bytes it drops; labels from 0x145 (count at 9), tokens from 0x1347 (size at 0x1345).
            byte[] logical = new byte[0x1347 + 6 + 200];
            logical[1] = 0xF2;
            logical[9] = 1;
            string[] names = { "Smith", "Brown Jr" };
            for (int i = 0; i < 2; i++)
            {
                // Each label takes 18 bytes: the apartment at offset 1 and a 16-byte name padded
                // with spaces at offset 2.
                int at = 0x145 + 18 * i;
                logical[at + 1] = (byte)(7 + i);
                names[i].PadRight(16).ToBytes().CopyTo(logical, at + 2);
            }
            // The token size is 4930 + 6 = 4936 = 0x1348, stored low byte first as 0x48 then 0x13.
            logical[0x1345] = (4930 + 6) & 0xFF;
            logical[0x1346] = (4930 + 6) >> 8;
            // Unlike the .mss file saved by the previous test, these tokens are plain three-byte
            // values, high byte first.
            new byte[] { 0x12, 0x34, 0x56, 0, 0, 42 }.CopyTo(logical, 0x1347);
            // The first 37 bytes (header plus the first block) are copied as they are, and every
            // later piece of up to 32 bytes is preceded by two 0xEE bytes, the ones the loader
            // drops. The logical data is 5141 bytes, so the last piece holds 5141 − 37 − 159 × 32
            // = 16 bytes.
            var file = new List<byte>(logical.Take(37));
            for (int p = 37; p < logical.Length; p += 32)
                file.AddRange(new byte[] { 0xEE, 0xEE }.Concat(logical.Skip(p).Take(32)));
            string path = Path.Combine(dir, "legacy.mss");
            File.WriteAllBytes(path, file.ToArray());

            Bloc bloc;
            Assert.True(inter.LoadFromFile(out bloc, path));
            // Apartments 7 and 8 come from the bytes at offset 1, and the names come back without
            // their padding.
            Assert.Equal(new[] { "7 Smith", "8 Brown Jr" }, bloc.Locs.Select(l => l.Apt + " " + l.Name));
            Assert.Equal(new uint[] { 0x123456, 42 }, bloc.Tokens.Select(t => t.Value));
        }

        [Fact]
        public void HexAndEfwLoaded()
        {
            byte[] code = Enumerable.Range(1, 100).Select(i => (byte)i).ToArray();
            string text = Images.Hex(0x80, code);
            File.WriteAllText(Path.Combine(dir, "fw.hex"), text);
            // The .efw file is the same hex text passed through EncryptString, and LoadHex must
            // give the same result for both files.
            File.WriteAllBytes(Path.Combine(dir, "fw.efw"), inter.EncryptString(text));
            foreach (string name in new[] { "fw.hex", "fw.efw" })
            {
                var hex = inter.LoadHex(Path.Combine(dir, name));
                Assert.NotNull(hex);
                // HwId comes from the ";AppId: 0x0101" line that Images.Hex writes, as the
                // replacement below shows.
                Assert.Equal(0x101, hex.HwId);
                Assert.Equal(0x80, hex.Code.StartAddr);
                Assert.Equal(code, hex.Code.Flash.Skip(0x80).Take(100));
            }
            // A ";HwId:" line in its place is read as well.
            File.WriteAllText(Path.Combine(dir, "hwid.hex"), text.Replace(";AppId: 0x0101", ";HwId: 0x1101"));
            Assert.Equal(0x1101, inter.LoadHex(Path.Combine(dir, "hwid.hex")).HwId);
        }

        [Fact]
        public void ChecksumsAreTheStandardOnes()
        {
            // The unit checks these on every frame: CRC-8 (0x07), CRC-8/MAXIM and CRC-16/CCITT-FALSE.
            byte[] check = "123456789".ToBytes();
            Assert.Equal(0xF4, check.Crc8t(9));
            Assert.Equal(0xA1, check.Crc8(9));
            Assert.Equal(0x29B1, check.Crc16(9));
            // The two-argument form starts at the given offset, so skipping the leading zero byte
            // gives the same check value.
            Assert.Equal(0x29B1, new byte[] { 0 }.Concat(check).ToArray().Crc16(1, 9));
        }

        [Theory]
        [InlineData(";PIC99X99", ":0400800001020304F2")]
        [InlineData(";PIC18F46K22", ":0400800001020304F")]
        [InlineData(";PIC18F46K22", ":0800800001020304F2")]
        [InlineData(";Date: \"05-Mar-2019\"\n;PIC18F46K22", ":0400800001020304F2")]
        public void BadFirmwareRefused(string device, string record)
        {
            string file = Path.Combine(dir, "bad.hex");
            // Each case puts one device line and one data record between an AppId line and the
            // end-of-file record :00000001FF, so only the theory's inputs vary.
            File.WriteAllText(file, ";AppId: 0x0101\n" + device + "\n" + record + "\n:00000001FF\n");
            Shared.Notes.Clear();
            // Every bad case loads as null and leaves exactly one message.
            Assert.Null(inter.LoadHex(file));
            Assert.Equal(new[] { "Invalid firmware format." }, Shared.Notes.Messages);
        }

        [Fact]
        public void AudioImageCompiled()
        {
            // 4000 unsigned 8-bit samples swing around the midpoint 128.
            byte[] pcm8 = Enumerable.Range(0, 4000).Select(i => (byte)(128 + 100 * Math.Sin(i / 5.0))).ToArray();
            string wav8 = Path.Combine(dir, "ring.wav"), wav16 = Path.Combine(dir, "bell.wav");
            using (var w = new WaveFileWriter(wav8, new WaveFormat(16000, 8, 1)))
                w.Write(pcm8, 0, pcm8.Length);
            // 44100 samples written to a stereo file make 22050 frames, half a second at 44.1 kHz.
            using (var w = new WaveFileWriter(wav16, new WaveFormat(44100, 16, 2)))
                for (int i = 0; i < 2 * 22050; i++)
                    w.WriteSample((float)(0.5 * Math.Sin(i / 7.0)));
            var list = new List<AudioEntry>
            {
                new AudioEntry { path = wav8, index = 0, type = 5, typeStr = "Ring" },
                new AudioEntry { path = wav16, index = 1, type = 7, typeStr = "DoorBell", loop_count = 3, loop_delay = 500 },
            };
            string error = "", eai = "";
            // Compile runs with the temp directory as the current directory, and eai receives the
            // path of the image it wrote.
            Directory.SetCurrentDirectory(dir);
            Assert.True(inter.Compile(list, ref error, ref eai), error);

            byte[] img = File.ReadAllBytes(eai);
            // The second sound starts after the 4096-byte header area and the 4000 bytes of the
            // first.
            long count2 = Record(img, 1, 7, 3, 500, 4096 + pcm8.Length);
            // The first entry, which sets no loop values, gets loop count 1 and delay 2000, and
            // its 4000 samples are stored unchanged.
            Assert.Equal(pcm8.Length, Record(img, 0, 5, 1, 2000, 4096));
            Assert.Equal(pcm8, img.Skip(4096).Take(pcm8.Length));
            // The half-second sound must come out between 7900 and 8100 samples, around 0.5 ×
            // 16000, the rate of the first file, which is stored unchanged.
            Assert.InRange(count2, 7900, 8100);
            // The image ends right after the samples, at one byte per sample.
            Assert.Equal(4096 + pcm8.Length + count2, img.Length);

            // An unreadable file is reported, and the image it stopped is not left open.
            string bad = Path.Combine(dir, "bad.wav");
            File.WriteAllText(bad, "not audio");
            list.Add(new AudioEntry { path = bad, index = 2, type = 5, typeStr = "Ring" });
            // The third file cannot be read, so Compile fails and names that file in error.
            Assert.False(inter.Compile(list, ref error, ref eai));
            Assert.Equal("Cannot convert '" + bad + "'", error);
            // Opening with FileShare.None throws if Compile left the image open.
            File.Open(eai, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
        }

        /// <summary>
        /// Checks the 14-byte header record i and returns its sample count.
        /// </summary>
        static long Record(byte[] img, int i, int type, int loops, int delay, long start)
        {
            // Record i is the 14 bytes at offset 14 × i.
            byte[] r = img.Skip(14 * i).Take(14).ToArray();
            // Byte 0 holds the record length 14, byte 2 the type and byte 3 the loop count; the
            // delay is a 16-bit value at offset 4 and the start a 32-bit value at offset 6.
            Assert.Equal(new[] { 14, type, loops }, new int[] { r[0], r[2], r[3] });
            Assert.Equal(delay, BitConverter.ToUInt16(r, 4));
            Assert.Equal(start, BitConverter.ToUInt32(r, 6));
            // The CRC at byte 1 is computed with that byte zeroed, so it is cleared before the 14
            // bytes are checked again.
            byte crc = r[1];
            r[1] = 0;
            Assert.Equal(crc, r.Crc8t(14));
            // The sample count is the 32-bit value at offset 10.
            return BitConverter.ToUInt32(r, 10);
        }
    }
}
