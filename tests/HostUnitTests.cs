/*
 * Drives the host-unit jobs of the shared InterProg: each test opens its own Cable, connects at
 * 115200 and checks info, PIN, database and advert requests. A Cable built with null answers
 * nothing. The timeout test uses it as it is, and the CRC test answers on it itself through
 * AnswerInfo, on a background thread that writes to the cable's far end. PIN prompts are answered
 * from the Shared.Pins queue, so the PIN test empties it before use.
 */
extern alias device;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using DalviLin.Data;
using DraneVo.Implementation;
using MellaLor;
using Xunit;
using Frame = device::Device.Frame;

namespace Tests
{
    /// <summary>
    /// The host-unit jobs through InterProg against the stand-in unit over the virtual cable.
    /// </summary>
    public class HostUnitTests
    {
        readonly InterProg inter = Shared.Inter;

        bool Connect(Cable cable)
        {
            bool supported = false;
            // GetInfo runs only when the port opened, and the result also needs the unit to report
            // itself supported through the ref flag.
            return inter.Connect(cable.Program, 115200) && inter.GetInfo(ref supported) && supported;
        }

        [Fact]
        public void ConnectReadsInfoAndReconnects()
        {
            using (var cable = new Cable())
            {
                Assert.True(Connect(cable));
                Assert.Equal(MessageInfo.FirmwareVersion.kVersion201, inter.Version);
                Assert.Equal("Stand-in host", inter.DeviceInfo.Device);
                Assert.Equal("Simulated unit on the virtual cable", inter.DeviceInfo.Description);
                Assert.True(inter.HaveAdvert());
                // Disconnect must not wait on the port's reader; a second Connect works.
                Assert.True(System.Threading.Tasks.Task.Run(() => inter.Disconnect()).Wait(3000));
                Assert.True(Connect(cable));
            }
        }

        [Fact]
        public void PinAskedUntilRightOrCancelled()
        {
            using (var cable = new Cable("--pin 1234"))
            {
                Shared.Pins.Clear();
                bool supported = false;
                Assert.True(inter.Connect(cable.Program, 115200));
                // With the PIN queue empty the prompt gets no answer, so the info request fails.
                Assert.False(inter.GetInfo(ref supported));
                Shared.Pins.Enqueue("9999");
                Shared.Pins.Enqueue("1234");
                // The wrong PIN is tried first and the right one second; the empty queue
                // afterwards shows that both were asked for.
                Assert.True(inter.GetInfo(ref supported));
                Assert.Empty(Shared.Pins);
            }
        }

        [Fact]
        public void WrittenDatabaseReadBack()
        {
            using (var cable = new Cable())
            {
                Assert.True(Connect(cable));
                // 100 labels and 600 tokens take two batches each; names carry the frame start and
                // escape bytes 0x7E and 0x7D.
                var bloc = new Bloc
                {
                    Locs = Enumerable.Range(1, 100).Select(i => new Locatar { Apt = (ushort)(i * 3), Name = "Apt ~}" + i }).ToList(),
                    Tokens = Enumerable.Range(1, 600).Select(i => new TokenId { Value = (uint)(i * 0x7D7E % 0xFFFFFF) }).ToList(),
                };
                // The modulo keeps token values below 0x1000000; for i = 1 the value is 0x7D7E,
                // whose two bytes are also the escape and frame start bytes.
                Assert.True(inter.Write(bloc));
                Bloc read;
                Assert.True(inter.Read(out read));
                // Apartment and name are joined, so one comparison checks both fields and their
                // order.
                Assert.Equal(bloc.Locs.Select(l => l.Apt + l.Name), read.Locs.Select(l => l.Apt + l.Name));
                Assert.Equal(bloc.Tokens.Select(t => t.Value), read.Tokens.Select(t => t.Value));
            }
        }

        [Fact]
        public void AdvertWrittenAndReadBack()
        {
            using (var cable = new Cable())
            {
                Assert.True(Connect(cable));
                string[] rows = { "Main st 1", "Block B", "", "Sale", "", "Call 123" };
                Assert.True(inter.SetAdvert(true, false, rows));
                // Both flags start opposite to the expected results, so the asserts show that
                // GetAdvert overwrote them.
                bool main = false, page = true;
                string[] read = null;
                Assert.True(inter.GetAdvert(ref main, ref page, ref read));
                Assert.True(main);
                Assert.False(page);
                Assert.Equal(rows, read);
                // Fewer lines than the unit keeps: the rest go out empty.
                Assert.True(inter.SetAdvert(false, true, new[] { "Main st 1", "Block B" }));
                Assert.True(inter.GetAdvert(ref main, ref page, ref read));
                Assert.Equal(new[] { "Main st 1", "Block B", "", "", "", "" }, read);
            }
        }

        [Fact]
        public void SilentUnitGivesFailureInBoundedTime()
        {
            // Null gives a cable with no unit on it, so every request below can only end by timing
            // out.
            using (var cable = new Cable(null))
            {
                var watch = Stopwatch.StartNew();
                bool supported = false;
                Assert.True(inter.Connect(cable.Program, 115200));
                Assert.False(inter.GetInfo(ref supported));
                Bloc bloc;
                Assert.False(inter.Read(out bloc));
                Assert.False(inter.Write(new Bloc { Locs = new List<Locatar>(), Tokens = new List<TokenId>() }));
                inter.Disconnect();
                // The bound covers all three failed requests and the disconnect together.
                Assert.InRange(watch.ElapsedMilliseconds, 0, 20000);
            }
        }

        [Fact]
        public void FramesWithBadCrcDropped()
        {
            using (var cable = new Cable(null))
            {
                // The test answers the three tries of an info request: bad header CRC, bad body CRC,
                // then a good frame. Only the last may be taken.
                new Thread(() => AnswerInfo(cable.Far)) { IsBackground = true }.Start();
                bool supported = false;
                Assert.True(inter.Connect(cable.Program, 115200));
                Assert.True(inter.GetInfo(ref supported));
                Assert.Equal("good", inter.DeviceInfo.Device);
            }
        }

        /// <summary>
        /// Any exception, such as the cable closing under the thread, ends the thread silently.
        /// </summary>
        static void AnswerInfo(string far)
        {
            try
            {
                // The far end is opened once for reading and once for writing; FileShare.ReadWrite
                // lets both handles exist together.
                using (var rx = new FileStream(far, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1))
                using (var tx = new FileStream(far, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1))
                {
                    byte[] buf = new byte[256];
                    foreach (string name in new[] { "bad header", "bad body", "good" })
                    {
                        // Each round first waits for one request, so each answer lines up with one
                        // try of the client; the request's content is not examined.
                        rx.Read(buf, 0, buf.Length);
                        var body = new MemoryStream();
                        // The body is a 16-bit value, then the name in a 32-byte field, then 72
                        // more empty bytes.
                        body.Add(((ushort)0x0201).ToBytes());
                        body.Add(name.ToBytes(32));
                        body.Add("".ToBytes(64 + 8));
                        byte[] f = Frame.Intercom(3, body.ToArray());
                        // The bit is flipped after Frame.Intercom has built the frame, so the
                        // stored check no longer matches the changed byte.
                        if (name == "bad header")
                            f[6] ^= 1;
                        if (name == "bad body")
                            f[f.Length - 1] ^= 1;
                        tx.Write(f, 0, f.Length);
                        tx.Flush();
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
