/*
 * Wraps one System.IO.Ports.SerialPort so callers can open a port by name, or the first one that
 * opens, and then write and read raw bytes. Failures are reported mostly as return values (-1 or
 * 0) together with trace messages. The constructor sets 115200 baud and a 200 ms read timeout, and
 * SetConfig can later replace the line settings. Writes wait until earlier output has drained,
 * reads reopen a closed port, and an I/O error during a read closes the port. EnumDevices sets the
 * order in which OpenFirstAvailable tries ports.
 */
using System;
using System.Threading;
using System.Diagnostics;
using System.Linq;
using System.IO.Ports;

namespace DalviLin.Serial
{
    public class VirtualSerialPort
    {
        private SerialPort port = new SerialPort();
        public VirtualSerialPort()
        {
            port.BaudRate = 115200;
            // Under Mono, Close() does not end a Read that has no timeout.
            port.ReadTimeout = 200;
        }
        /// <summary>
        /// A null or empty name reopens the port under its current name. The port is closed before
        /// opening, so calling Open twice does not fail for being already open. Returns false and
        /// traces the error if opening throws, for example because the port is missing or busy.
        /// </summary>
        public bool Open(string name = null)
        {
            if (!string.IsNullOrEmpty(name))
            {
                // check if a space is on the name, it is echoed by virtual serial port 
                int space_pos = name.IndexOf(' ');
                if (space_pos > 0)
                {
                    name = name.Substring(0, space_pos);
                }
                // PortName cannot be changed while the port is open, so the port is closed first.
                if (port.IsOpen) port.Close();
                port.PortName = name;
            }
            try
            {
                if (port.IsOpen) port.Close();
                port.Open();
            }
            catch (Exception e)
            {
                Trace.TraceError("[VirtualSerialPort.Open] - " + e.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Tries names in EnumDevices order and stops at the first one that opens. Returns false if
        /// the list is empty or no port opens.
        /// </summary>
        public bool OpenFirstAvailable()
        {
            string[] ports = EnumDevices();
            foreach (string port_name in ports)
                if (Open(port_name)) break;
            return port.IsOpen;
        }
        public void Close()
        {
            try
            {
                if (port.IsOpen) port.Close();
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Returns -1 if the port is closed or writing throws, and 0 if earlier bytes are still
        /// queued after the wait. Otherwise returns data.Length once the bytes are handed to the
        /// port.
        /// </summary>
        public int WriteData(byte[] data)
        {
            try
            {
                if (!port.IsOpen) return -1;
                int to = 2000;
                // Waiting for the send buffer to empty keeps writes from piling up. Sleep(1)
                // usually lasts longer than 1 ms, so the 2000 polls take at least two seconds.
                while (to-- > 0 && port.BytesToWrite > 0)
                {
                    Thread.Sleep(1);
                }
                if (port.BytesToWrite > 0) return 0;
                port.Write(data, 0, data.Length);
            }
            catch (Exception)
            {
                return -1;
            }
            return data.Length;
        }

        /// <summary>
        /// Reads up to count bytes into data from index 0 and returns how many arrived. A timeout
        /// returns 0 with a warning. An IOException closes the port and returns -1, but returns 0
        /// if the close itself throws. No other exception type is caught here.
        /// </summary>
        public int ReadData(byte[] data, int count)
        {
            int ret_val = 0;
            try
            {
                // Unlike WriteData, this reopens a closed port, so the next read after an I/O
                // error retries the same port name.
                if (!port.IsOpen) port.Open();
                ret_val = port.Read(data, 0, count);
            }
            catch (TimeoutException)
            {
                Trace.TraceWarning("[VirtualSerialPort.ReadData] - Timeout");
            }
            catch (System.IO.IOException e)
            {
                Trace.TraceError("[VirtualSerialPort.ReadData] - IOException: " + e.Message);
                try
                {
                    port.Close();
                    ret_val = -1;
                }
                catch (Exception e1)
                {
                    Trace.TraceError("[VirtualSerialPort.ReadData] - Exception: " + e1.Message);
                }
            }
            return ret_val;
        }

        public int AvailableToRead()
        {
            if (!port.IsOpen) return -1;
            return port.BytesToRead;
        }

        /// <summary>
        /// Groups names by length (4, 5, any other) and sorts each group, so numbered names keep
        /// numeric order: {"COM10", "COM2", "COM1"} becomes COM1, COM2, COM10, while one plain sort
        /// would put COM10 before COM2.
        /// </summary>
        public static string[] EnumDevices()
        {
            string[] all = SerialPort.GetPortNames();
            string[] com = all.Where(x => x.Length == 4).ToArray();
            string[] com2 = all.Where(x => x.Length == 5).ToArray();
            string[] com3 = all.Where(x => x.Length < 4 || x.Length > 5).ToArray();
            Array.Sort(com);
            Array.Sort(com2);
            Array.Sort(com3);
            var l = new string[com.Length + com2.Length + com3.Length];
            com.CopyTo(l, 0);
            com2.CopyTo(l, com.Length);
            com3.CopyTo(l, com.Length + com2.Length);
            return l;
        }
        public bool IsOpen()
        {
            return port.IsOpen;
        }

        public void SetRts(bool on)
        {
            port.RtsEnable = on;
        }

        /// <summary>
        /// Copies baud, data bits, stop bits, parity and handshake from config, and always turns
        /// DTR off.
        /// </summary>
        public void SetConfig(SerialConfig config)
        {
            port.BaudRate = config.Baud;
            port.DataBits = config.DataBits;
            port.StopBits = config.StopBits;
            port.Parity = config.Parity;
            port.Handshake = config.Handshake;
            port.DtrEnable = false;
        }
        /// <summary>
        /// A new instance describes 115200 baud, 8 data bits, no parity, one stop bit and no
        /// handshake.
        /// </summary>
        public class SerialConfig
        {
            public int Baud { get; set; }
            public int DataBits { get; set; }
            public StopBits StopBits { get; set; }
            public Parity Parity { get; set; }
            public Handshake Handshake { get; set; }
            public byte Latency { get; set; }
            public int WriteTimeout { get; set; }
            public int ReadTimeout { get; set; }
            public SerialConfig()
            {
                Baud = 115200;
                DataBits = 8;
                StopBits = StopBits.One;
                Parity = Parity.None;
                ReadTimeout = 5;
                WriteTimeout = 5;
                Latency = 200;
                Handshake = Handshake.None;
            }
        }
    }
}
