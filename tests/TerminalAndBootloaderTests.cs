/*
 * Runs audio upload and firmware updates through the shared InterProg against Device.exe on a
 * fresh Cable per test, then checks the files that program wrote into the cable's directory and
 * what Notes recorded. Notes is cleared just before the step under test, so messages from
 * connecting do not match.
 */
using System;
using System.IO;
using System.Linq;
using DraneVo.Implementation;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Terminal audio upload and firmware update over the serial bootloader, against the stand-in.
    /// </summary>
    public class TerminalAndBootloaderTests
    {
        readonly InterProg inter = Shared.Inter;

        [Fact]
        public void AudioImageUploaded()
        {
            using (var cable = new Cable("--terminal"))
            {
                bool supported = false;
                // GetInfo fills supported by reference, but only its return value is checked.
                Assert.True(inter.Connect(cable.Program, 115200) && inter.GetInfo(ref supported));
                // 5000 bytes with i * 7 wrapping at 256, reported below as eleven chunks.
                byte[] image = Enumerable.Range(0, 5000).Select(i => (byte)(i * 7)).ToArray();
                string file = Path.Combine(cable.Dir, "image.eai");
                File.WriteAllBytes(file, image);
                Shared.Notes.Clear();
                string error = "";
                Assert.True(inter.SendAudioImage(file, ref error), error);
                Assert.Equal(image, File.ReadAllBytes(Path.Combine(cable.Dir, "audio.eai")));
                Assert.Contains("sending data 11 / 11", Shared.Notes.Progress);
            }
        }

        [Fact]
        public void AudioUploadRefusedWithoutTerminal()
        {
            string error = "";
            // The shared InterProg may still be connected from another test, so the first refusal
            // needs an explicit disconnect.
            inter.Disconnect();
            Assert.False(inter.SendAudioImage("none.eai", ref error));
            Assert.Equal("Device is not connected.", error);
            // This Cable starts Device.exe without --terminal, so connecting succeeds but audio
            // upload is refused.
            using (var cable = new Cable())
            {
                Assert.True(inter.Connect(cable.Program, 115200));
                Assert.False(inter.SendAudioImage("none.eai", ref error));
                Assert.Equal("Device does not support this functionality.", error);
            }
        }

        static byte[] Code(int length)
        {
            // Values run 1 to 200 and never reach 0xFF, so code bytes cannot pass for erased
            // flash.
            return Enumerable.Range(0, length).Select(i => (byte)(i % 200 + 1)).ToArray();
        }

        [Fact]
        public void FirmwareFromHexAndEfwFlashed()
        {
            using (var cable = new Cable())
            {
                byte[] code = Code(300);
                string text = Images.Hex(0x100, code);
                string hex = Path.Combine(cable.Dir, "fw.hex"), efw = Path.Combine(cable.Dir, "fw.efw");
                File.WriteAllText(hex, text);
                // The efw file is the same HEX text encrypted; the last OpenForUpdate argument
                // says which form is given.
                File.WriteAllBytes(efw, inter.EncryptString(text));
                string flash = Path.Combine(cable.Dir, "flash.bin");
                foreach (string file in new[] { hex, efw })
                {
                    // Deleting flash.bin before each pass makes the second pass prove its own
                    // write.
                    File.Delete(flash);
                    Assert.True(inter.OpenForUpdate(cable.Program, 115200, file, file == efw));
                    byte[] image = File.ReadAllBytes(flash);
                    Assert.Equal(code, image.Skip(0x100).Take(code.Length));
                    // Everything below the start address 0x100 must stay erased at 0xFF.
                    Assert.All(image.Take(0x100), b => Assert.Equal(0xFF, b));
                }
            }
        }

        [Fact]
        public void FirmwareRefusedOnWrongHwIdOrCrc()
        {
            using (var cable = new Cable())
            {
                string file = Path.Combine(cable.Dir, "fw.hex");
                // AppId 0202 differs from the 0101 the other images carry, so the update must be
                // refused before anything is flashed.
                File.WriteAllText(file, Images.Hex(0x100, Code(64), "0202"));
                Shared.Notes.Clear();
                Assert.False(inter.OpenForUpdate(cable.Program, 115200, file, false));
                // Single demands exactly one message, the refusal.
                Assert.StartsWith("This firmware is not compatibile", Shared.Notes.Messages.Single());
                Assert.False(File.Exists(Path.Combine(cable.Dir, "flash.bin")));

                // A trailing 0xFF is in the image's CRC but not in the one the bootloader takes.
                File.WriteAllText(file, Images.Hex(0x100, Code(63).Concat(new byte[] { 0xFF }).ToArray()));
                Shared.Notes.Clear();
                Assert.False(inter.OpenForUpdate(cable.Program, 115200, file, false));
                Assert.Contains("CRC missmatch. Try again...", Shared.Notes.Messages);
            }
        }
    }
}
