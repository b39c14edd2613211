/*
 * Exercises CAN diagnostics end to end. Each test instance starts a Cable whose arguments describe
 * three simulated devices, connects the shared InterProg to it in the constructor, and disposes
 * the cable afterwards. Scan pings the devices and returns the targets gathered in Shared.Notes.
 * The tests take devices from that list by index, so they rely on it listing addresses 1, 2 and 3
 * in that order. The flashing test compares the file a device writes into the cable directory with
 * the loaded image.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DraneVo.Implementation;
using SynoTro.Prototype;
using Xunit;
using Status = SynoTro.Prototype.TargetDevice.Status;

namespace Tests
{
    /// <summary>
    /// CAN diagnostics through InterProg against the stand-in's simulated devices: panels at 1 and 2
    /// (firmware running, the second with a faulty flash) and a terminal at 3 in its bootloader.
    /// </summary>
    public class CanTests : IDisposable
    {
        readonly InterProg inter = Shared.Inter;
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own cable with the
        /// devices in their starting state, while the InterProg is shared and only reconnected.
        /// </summary>
        readonly Cable cable = new Cable("--can 1,1,0x101,2019-03-05,run,4=2,5=12500,x4=1 --can 1,2,0x101,2019-03-05,run|bad --can 4,3,0x200,-,boot");

        public CanTests()
        {
            Assert.True(inter.Connect(cable.Program, 115200));
        }

        public void Dispose()
        {
            cable.Dispose();
        }

        List<TargetDevice> Scan()
        {
            // Notes is shared by all tests, so it is cleared first and Targets then holds only
            // this scan's answers.
            Shared.Notes.Clear();
            // The keys 1 and 4 are the same values as the first field of the --can entries, so
            // both kinds of device on the cable are pinged.
            inter.DiagPingAll(new Dictionary<int, KeyValuePair<int, int>> { { 1, new KeyValuePair<int, int>(1, 2) }, { 4, new KeyValuePair<int, int>(2, 4) } });
            return Shared.Notes.Targets.ToList();
        }

        [Fact]
        public void ScanFindsTheDevices()
        {
            var found = Scan();
            // The terminal's raw date 0xFFFF is shown as "-", matching the "-" date in its cable
            // entry.
            Assert.Equal(new[] { "1 panel running 101 5/3/2019", "2 panel running 101 5/3/2019", "3 terminal bootloader 200 -" },
                found.Select(d => d.addr + " " + TargetDevice.GetTargetStr(d.target) + " " + TargetDevice.GetStatusStr(d.status) + " " +
                    d.hw_id.ToString("X") + " " + (d.fw_date_raw == 0xFFFF ? "-" : d.fw_date.ToString("d/M/yyyy"))));
            Assert.All(found, d => Assert.Equal(1, d.boot_version));
        }

        [Fact]
        public void UpdateOverCanFlashesAndReportsCrcFailure()
        {
            // Scan lists addresses in order, so the first two entries are the panels at 1 and 2.
            var panels = Scan().Take(2).ToList();
            // The byte cast wraps around: i = 100 gives 301, stored as 45, so the image has no
            // long runs of one value.
            byte[] code = Enumerable.Range(0, 300).Select(i => (byte)(i * 3 + 1)).ToArray();
            string file = Path.Combine(cable.Dir, "fw.hex");
            File.WriteAllText(file, Images.Hex(0x40, code));
            var hex = inter.LoadHex(file);
            Shared.Notes.Clear();
            inter.DiagUpdateFirmware(panels, hex);

            Assert.Equal(Status.kStatusRuning, panels[0].status);
            // 300 code bytes from 0x40 need five 64-byte blocks (300 / 64 = 4.7, rounded up), so
            // the written file holds 320 bytes: the code plus 20 bytes of flash after it.
            Assert.Equal(hex.Code.Flash.Skip(0x40).Take(5 * 64), File.ReadAllBytes(Path.Combine(cable.Dir, "can1.bin")));
            // The second panel's "bad" flag makes its check fail and the last message reports it,
            // yet UpdateSuccess stays true, unlike the case below where a device stops answering.
            Assert.Equal(Status.kStatusCrcFail, panels[1].status);
            Assert.Equal("Not all devices were successfully updated.", Shared.Notes.Messages.Last());
            Assert.True(Shared.Notes.UpdateSuccess);

            // The terminal refuses an image for another hw id: the update ends as failed.
            var terminal = Scan()[2];
            Shared.Notes.Clear();
            // panels[0] comes from the earlier scan and still works alongside the terminal from
            // the new one.
            inter.DiagUpdateFirmware(new List<TargetDevice> { panels[0], terminal }, hex);
            Assert.Equal("terminal 3 is not responding for update...", Shared.Notes.Messages.Last());
            Assert.False(Shared.Notes.UpdateSuccess);
        }

        [Fact]
        public void CommandsChangeStatus()
        {
            var devices = Scan();
            var panel = devices[0];
            var terminal = devices[2];
            // Reboot drops the panel to its bootloader and a ping leaves it there; start brings
            // both the panel and the terminal to running, and identify leaves the status as it is.
            inter.DiagTargetCtrl(TargetDevice.Command.kCommandReboot, new List<TargetDevice> { panel });
            Assert.Equal(Status.kStatusBoot, panel.status);
            inter.DiagTargetCtrl(TargetDevice.Command.kCommandPing, new List<TargetDevice> { panel });
            Assert.Equal(Status.kStatusBoot, panel.status);
            inter.DiagTargetCtrl(TargetDevice.Command.kCommandStart, new List<TargetDevice> { panel, terminal });
            Assert.Equal(Status.kStatusRuning, panel.status);
            Assert.Equal(Status.kStatusRuning, terminal.status);
            inter.DiagTargetCtrl(TargetDevice.Command.kCommandIdentify, new List<TargetDevice> { panel });
            Assert.Equal(Status.kStatusRuning, panel.status);
        }

        [Fact]
        public void AttributesGotSetAndUnsupported()
        {
            var panel = Scan()[0];
            // Each attribute is a string-keyed dictionary that DiagTargetAttrs fills in place with
            // "resp" and "value", which is why attrs is read again after the call.
            var attrs = inter.DiagGetTargetAttrs(panel.target).ToDictionary(a => (string)a["name"]);
            Shared.Notes.Clear();
            inter.DiagTargetAttrs(panel, new[] { "address", "state", "voltage", "hw_id", "firmware_date", "use_aux" }.Select(n => attrs[n]).ToList());
            // Only acknowledged attributes contribute a value; use_aux is answered as unsupported
            // and so gives an empty string.
            Assert.Equal(new[] { "1", "ring", "12.5 V", "101", "5/3/2019", "" }, Shared.Notes.Attrs.Select(a => a["resp"].Equals(MellaLor.DebugData.Type.kDebugTypeAck) ? a["value"] : ""));
            Assert.Equal(MellaLor.DebugData.Type.kDebugTypeUnsupported, attrs["use_aux"]["resp"]);

            // The same dictionary is reused, first to set "0" and then switched to get, so the
            // value read back replaces the one written.
            var pullup = attrs["pullup"];
            pullup["transaction"] = "set";
            pullup["value"] = "0";
            inter.DiagTargetAttrs(panel, new List<Dictionary<string, object>> { pullup });
            pullup["transaction"] = "get";
            inter.DiagTargetAttrs(panel, new List<Dictionary<string, object>> { pullup });
            Assert.Equal("0", pullup["value"]);
        }
    }
}
