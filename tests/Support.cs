/*
 * Supplies the fixtures the serial tests share: Notes records what the single InterProg reports,
 * Shared builds that InterProg once with PINs drawn from a queue, Cable starts a socat
 * pseudo-terminal pair and optionally Device.exe on its far end, and Images writes Intel HEX text.
 * Parallel tests are switched off because every test drives the same InterProg and Notes, and
 * disposing each Cable disconnects it for the next test.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.IO;
using System.Threading;
using DraneVo.Implementation;
using SynoTro.Prototype;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Records what the program reports; stands where MainForm's SerialUpdateNotification does.
    /// </summary>
    public class Notes : IUpdateNotification
    {
        /// <summary>
        /// Each list is appended under a lock on itself, so reports from several threads cannot
        /// corrupt it; Clear takes no lock, so call it only while nothing is reporting.
        /// </summary>
        public readonly List<string> Messages = new List<string>();
        public readonly List<string> Progress = new List<string>();
        public readonly List<TargetDevice> Targets = new List<TargetDevice>();
        public readonly List<Dictionary<string, object>> Attrs = new List<Dictionary<string, object>>();
        public bool? UpdateSuccess;

        public void StartOperation() { }
        public void SetProgress(int max, int pos, string text) { lock (Progress) Progress.Add(text); }
        public void StopOperation(string message, bool error = false) { lock (Messages) Messages.Add(message ?? ""); }
        public void SetDeviceInfo(DeviceInfoType info) { }
        public void StartWait() { }
        public void StopWait() { }
        public void MessageBox(bool error, string msg) { lock (Messages) Messages.Add(msg); }
        public void DiagStartScan() { }
        public void DiagStatus(string text) { }
        public void DiagAddTarget(TargetDevice dev) { lock (Targets) Targets.Add(dev); }
        public void DiagUpdateTarget(TargetDevice dev) { }
        public void DiagUpdateAttr(Dictionary<string, object> attrs) { lock (Attrs) Attrs.Add(attrs); }
        public void DiagStopScan() { }
        public void DiagStartUpdate() { }
        public void DiagStopUpdate(bool success) { UpdateSuccess = success; }

        public void Clear()
        {
            Messages.Clear();
            Progress.Clear();
            Targets.Clear();
            Attrs.Clear();
            UpdateSuccess = null;
        }
    }

    /// <summary>
    /// One InterProg for the whole run, as the program has one: IntercomManager is a singleton.
    /// </summary>
    public static class Shared
    {
        /// <summary>
        /// Static initializers run in textual order, so Notes and Pins exist before Make runs for
        /// Inter; moving Inter above them would hand InterProg a null Notes.
        /// </summary>
        public static readonly Notes Notes = new Notes();
        public static readonly Queue<string> Pins = new Queue<string>();
        public static readonly InterProg Inter = Make();

        static InterProg Make()
        {
            var inter = new InterProg(Notes);
            // Each PIN request takes the oldest queued entry, and an empty queue answers null.
            inter.GetDevicePin += () => Pins.Count > 0 ? Pins.Dequeue() : null;
            return inter;
        }

        public static string TempDir()
        {
            // The N format gives 32 hex digits without hyphens, so each call gets a new directory;
            // nothing here deletes it.
            string dir = Path.Combine(Path.GetTempPath(), "dranevo-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }

    /// <summary>
    /// The virtual cable (a socat pseudo-terminal pair) with, unless unitArgs is null, the stand-in
    /// unit on its far end. Program is the path the program opens; Dir holds what the unit writes.
    /// </summary>
    public class Cable : IDisposable
    {
        public readonly string Dir = Shared.TempDir();
        public string Program => Path.Combine(Dir, "a");
        public string Far => Path.Combine(Dir, "b");
        readonly List<Process> procs = new List<Process>();

        /// <summary>
        /// A null unitArgs gives the bare cable, while the default empty string still starts
        /// Device.exe with no extra options.
        /// </summary>
        public Cable(string unitArgs = "")
        {
            procs.Add(Start("socat", $"pty,raw,echo=0,link={Program} pty,raw,echo=0,link={Far}"));
            // Polls up to 50 times at 100 ms, about five seconds, for socat to create the far
            // link, then carries on whether or not it appeared.
            for (int i = 0; i < 50 && !File.Exists(Far); i++)
                Thread.Sleep(100);
            if (unitArgs == null)
                return;
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device.exe");
            Process unit = Start("mono", $"{exe} --port {Far} --out {Dir} {unitArgs}");
            procs.Add(unit);
            // Blocks until the device program prints its first line, so tests do not write to the
            // cable before it is ready.
            unit.StandardOutput.ReadLine();
            // Drains all later output so the redirected stdout pipe never fills and stalls the
            // device program; as a background thread it does not keep the run alive.
            new Thread(() => { while (unit.StandardOutput.ReadLine() != null) { } }) { IsBackground = true }.Start();
        }

        static Process Start(string file, string args)
        {
            var psi = new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true };
            // Children start without LD_PRELOAD, so a library preloaded into the test runner is
            // not loaded into socat or mono.
            psi.EnvironmentVariables.Remove("LD_PRELOAD");
            return Process.Start(psi);
        }

        public void Dispose()
        {
            // Kill throws for a process that has already exited; ignoring that lets every process
            // be killed and the disconnect still run.
            procs.ForEach(p => { try { p.Kill(); } catch (Exception) { } });
            Shared.Inter.Disconnect();
        }
    }
}

namespace Tests
{
    public static class Images
    {
        /// <summary>
        /// An Intel HEX image with the header lines HexUpdate reads, 16 bytes a record.
        /// </summary>
        public static string Hex(int addr, byte[] code, string appId = "0101", string device = "PIC18F46K22")
        {
            var sb = new System.Text.StringBuilder();
            sb.AppendLine(";Project: \"test\"");
            sb.AppendLine(";Date: \"05-mar-2019\"");
            sb.AppendLine(";AppId: 0x" + appId);
            sb.AppendLine(";" + device);
            for (int i = 0; i < code.Length; i += 16)
            {
                // For 300 bytes at 0x100 the last record has n = 12 at a = 0x220; only 16-bit
                // addresses are written, so addr plus the length must stay below 0x10000.
                int n = Math.Min(16, code.Length - i), a = addr + i;
                var rec = new List<byte> { (byte)n, (byte)(a >> 8), (byte)a, 0 };
                rec.AddRange(new ArraySegment<byte>(code, i, n));
                // The checksum is the low byte of the negated sum, so all record bytes including
                // it add to zero modulo 256.
                rec.Add((byte)-rec.Sum(b => b));
                sb.AppendLine(":" + string.Concat(rec.Select(b => b.ToString("X2"))));
            }
            sb.AppendLine(":00000001FF");
            return sb.ToString();
        }
    }
}
