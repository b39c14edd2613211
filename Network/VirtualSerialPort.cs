/*
 * Wraps a System.IO.Ports.SerialPort so that failures come back as return values rather than
 * exceptions. Open and ReadData trace errors and return false or -1, and WriteData returns -1 or 0
 * when it cannot send. SetConfig copies a SerialConfig onto the port, and EnumDevices lists port
 * names in a numeric-looking order. NetworkService reads through ReadData on its reader thread and
 * writes through WriteData from callers.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.Win32.SafeHandles;
using System.IO.Ports;
using System.Threading;

// Uart communications library for serial devices
namespace Network
{
    public class VirtualSerialPort
    {
        SerialPort port = new SerialPort();

        public VirtualSerialPort()
        {
            port.BaudRate = 115200;
        }

        /// <summary>
        /// The name is cut at its first space, so "COM3 (USB)" opens COM3. The port is closed first
        /// because SerialPort refuses a new PortName while open. Called with no name, it reopens
        /// the last configured port.
        /// </summary>
        public bool Open(string name = null)
        {
            if (!String.IsNullOrEmpty(name))
            {
                var pidx = name.IndexOf(' ');

                if (pidx > 0)
                {
                    name = name.Substring(0, pidx);
                }

                if (port.IsOpen) port.Close();
                port.PortName = name;
            }

            try
            {
                if (port.IsOpen) port.Close();
                port.Open();
            }
            catch (Exception ex)
            {
                Trace.TraceError("[VirtualSerialPort.Open] - " + ex.Message);
                return false;
            }

            return true;
        }

        public bool OpenFirstAvailable()
        {
            var ports = EnumDevices();

            foreach (var p in ports)
            {
                if (Open(p))
                    break;
            }

            return port.IsOpen;
        }

        public void Close()
        {
            if (port.IsOpen)
            {
                port.Close();
            }
        }

        /// <summary>
        /// Waits up to about 2000 polls of 1 ms for earlier output to drain. It returns 0 if bytes
        /// are still pending, otherwise it writes the whole buffer and returns its length.
        /// </summary>
        public int WriteData(byte[] data)
        {
            if (!port.IsOpen) return -1;
            var retry = 2000;
            while (retry-- > 0)
            {
                if (port.BytesToWrite <= 0) break;
                Thread.Sleep(1);
            }
            if (port.BytesToWrite > 0)
                return 0;

            port.Write(data, 0, data.Length);
            return data.Length;
        }

        /// <summary>
        /// Returns the number of bytes read, 0 on a read timeout, or -1 after an I/O error has
        /// closed the port, which is the signal the reader thread uses to try reopening. A closed
        /// port is opened first.
        /// </summary>
        public int ReadData(byte[] data, int count)
        {
            int rcount = 0;

            try
            {
                if (!port.IsOpen)
                    port.Open();
                rcount = port.Read(data, 0, count);
            }
            catch (TimeoutException)
            {
                Trace.TraceWarning("[VirtualSerialPort.ReadData] - Timeout");
            }
            catch (IOException ex)
            {
                Trace.TraceError("[VirtualSerialPort.ReadData] - IOException: " + ex.Message);
                try
                {
                    port.Close();
                    rcount = -1;
                }
                catch (Exception ex2)
                {
                    Trace.TraceError("[VirtualSerialPort.ReadData] - Exception: " + ex2.Message);
                }
            }

            return rcount;
        }

        public int AvailableToRead()
        {
            if (!port.IsOpen) return -1;

            return port.BytesToRead;
        }

        /// <summary>
        /// Groups names by length before sorting so that numbering reads naturally. COM2 (4
        /// characters) comes before COM10 (5 characters), the reverse of a plain string sort, and
        /// names of other lengths follow.
        /// </summary>
        public static string[] EnumDevices()
        {
            var portNames = SerialPort.GetPortNames();

            var txaPorts = portNames.Where(x => x.Length == 4).ToArray();
            var otherPorts = portNames.Where(x => x.Length == 5).ToArray();
            var misc = portNames.Where(x => (x.Length < 4 || x.Length > 5)).ToArray();

            Array.Sort(txaPorts);
            Array.Sort(otherPorts);
            Array.Sort(misc);

            var combined = new string[txaPorts.Length + otherPorts.Length + misc.Length];
            txaPorts.CopyTo(combined, 0);
            otherPorts.CopyTo(combined, txaPorts.Length);
            misc.CopyTo(combined, txaPorts.Length + otherPorts.Length);

            return combined;
        }

        public bool IsOpen()
        {
            return port.IsOpen;
        }

        /// <summary>
        /// DTR is always turned off, whatever the config holds.
        /// </summary>
        public void SetConfig(SerialConfig config)
        {
            port.BaudRate = config.Baud;
            port.DataBits = config.DataBits;
            port.StopBits = config.StopBits;
            port.Parity = config.Parity;
            port.Handshake = config.Handshake;
            port.ReadTimeout = config.ReadTimeout;
            port.DtrEnable = false;
        }

        public class SerialConfig
        {
            public int Baud { get; set; }
            public int DataBits { get; set; }
            public StopBits StopBits { get; set; }
            public Parity Parity { get; set; }
            public Handshake Handshake { get; set; }
            /// <summary>
            /// SetConfig applies ReadTimeout; Latency and WriteTimeout are stored but never applied
            /// to the port.
            /// </summary>
            public byte Latency { get; set; }
            public int WriteTimeout { get; set; }
            public int ReadTimeout { get; set; }

            /// <summary>
            /// Defaults give 115200 baud, 8 data bits, one stop bit, no parity and no handshake,
            /// with a 5 ms read timeout.
            /// </summary>
            public SerialConfig()
            {
                Baud = 115200;
                DataBits = 8;
                StopBits = StopBits.One;
                Parity = System.IO.Ports.Parity.None;
                ReadTimeout = 5;  // mS default timeout on serial read
                WriteTimeout = 5; // mS default timeout on serial write
                Latency = 200;
                Handshake = Handshake.None;
            }
        }
    }
}
