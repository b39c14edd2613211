/*
 * Runs a framed, byte-stuffed serial protocol. SendMessage serializes a message, escapes it and
 * writes it, while a background thread reads bytes, unescapes them into readstr, validates frames
 * in CheckForMessage and queues the decoded messages. SendMessageAndWaitReply joins the two sides:
 * it clears the queue, sends, and polls for a matching reply, retrying as needed. readLock guards
 * readstr and the receive queue, which the reader thread and callers share; writeLock keeps
 * outgoing frames from interleaving. InitEngine must run before sending, and CloseEngine stops the
 * reader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.IO.Ports;
using System.IO;

namespace Network
{
    public class NetworkService
    {
        // Constants
        public const byte FrameStart = 0x7E;
        public const byte EscapeChar = 0x7D;

        public const int MaxRecvMsgSize = 8192;
        public const int MaxMsgSize = 1500;

        protected const int FastCmdTimeout = 1000; // mS (first and subsequent replies)
        protected const int SlowCmdTimeout = 1000; // mS (first reply)
        protected const int CmdRetryCount = 3;

        /// <summary>
        /// Maps each receivable type to the class that ReceiveMessage instantiates. Subclasses fill
        /// it, and each class needs a public parameterless constructor for
        /// Activator.CreateInstance.
        /// </summary>
        protected readonly Dictionary<MessageType, Type> msgTypes = new Dictionary<MessageType, Type>();

        /// <summary>
        /// Holds the unescaped bytes of the frame being received. Position is its fill level and is
        /// reset to 0 rather than truncated, so bytes past Position are stale.
        /// </summary>
        readonly MemoryStream readstr = new MemoryStream(4096);
        readonly List<MessageHeader> msgRecvList = new List<MessageHeader>();

        readonly object readLock = new object();
        readonly object writeLock = new object();

        VirtualSerialPort serialPort = new VirtualSerialPort();
        Thread readthrd;
        bool closing;

        protected NetworkService()
        {
        }

        /// <summary>
        /// Only the baud rate comes from the caller; every other setting keeps its SerialConfig
        /// default. That includes the 5 ms read timeout, which keeps ReadData from blocking so the
        /// reader can notice closing.
        /// </summary>
        protected bool InitEngine(string com, int baud)
        {
            // Stops and joins the reader of an earlier InitEngine, which would otherwise reopen the
            // port.
            CloseEngine();

            var cfg = new VirtualSerialPort.SerialConfig() { Baud = baud };
            serialPort.SetConfig(cfg);

            if (!serialPort.Open(com))
            {
                return false;
            }

            // Cleared only after a successful open, so a failed InitEngine leaves closing set by
            // CloseEngine.
            closing = false;

            // A background thread does not keep the process alive if CloseEngine is never called.
            readthrd = new Thread(ThreadRead) { IsBackground = true };
            readthrd.Start();

            return true;
        }

        /// <summary>
        /// closing is set before the port is closed. The reader, on finding the port closed or a
        /// read failing, then exits instead of reopening it, and Join waits for it to finish.
        /// </summary>
        protected void CloseEngine()
        {
            closing = true;

            if ((serialPort != null) && (serialPort.IsOpen()))
            {
                serialPort.Close();
            }

            if ((readthrd != null) && (readthrd.IsAlive))
                readthrd.Join();
        }

        void ThreadRead()
        {
            var rdata = new byte[1024];
            byte prev = 0;

            while (true)
            {
                // A port closed by a read error is reopened every 500 ms until that succeeds or
                // closing is set.
                if (!serialPort.IsOpen())
                {
                    if (closing)
                    {
                        return;
                    }
                    else
                    {
                        if (!serialPort.Open())
                        {
                            Thread.Sleep(500);
                            continue;
                        }
                    }
                }

                int rcount = serialPort.ReadData(rdata, rdata.Length);

                // A negative count comes from ReadData after an I/O error, and the port is closed
                // so the next pass tries to reopen it. A count of 0 is a read timeout and just
                // loops.
                if (rcount < 0)
                {
                    if (closing)
                    {
                        break;
                    }
                    serialPort.Close();
                }
                else
                {
                    if (closing)
                    {
                        return;
                    }
                    if (rcount != 0)
                    {
                        lock (readLock)
                        {
                            // Logic to check for end-of-block (frame start with non-zero read buffer position)
                            for (uint i=0; i<rcount; i++)
                            {
                                // While the buffer is empty, bytes are discarded until a frame
                                // start arrives, so noise between frames is skipped.
                                if ((readstr.Position == 0) && (rdata[i] != NetworkService.FrameStart))
                                    continue;

                                // The sender never escapes the leading frame start, so a raw 0x7E
                                // while data is buffered ends the current frame. The test runs
                                // before unescaping, because an escaped 0x7E arrives as 0x7D 0x5E.
                                if ((rdata[i] == NetworkService.FrameStart) && (readstr.Position != 0))
                                {
                                    // End of block
                                    CheckForMessage();
                                    readstr.Position = 0;
                                }

                                // prev carries the escape state across reads, so an escape byte at
                                // the end of one chunk still applies to the first byte of the
                                // next.
                                if (prev == NetworkService.EscapeChar)
                                {
                                    prev = 0;
                                    rdata[i] ^= 0x20;
                                }

                                else if (rdata[i] == NetworkService.EscapeChar)
                                {
                                    prev = NetworkService.EscapeChar;
                                    continue;
                                }

                                readstr.WriteByte(rdata[i]);
                            }

                            // Checking after each chunk delivers a complete frame without waiting
                            // for the next frame start. Once a frame is delivered, Position is 0
                            // and the following bytes are ignored until a new 0x7E.
                            CheckForMessage();
                        }
                    }
                }
            }
        }

        protected bool SendMessage(MessageHeader msg)
        {
            lock (writeLock)
            {
                var mstm = msg.Serialize();
                var txbuf = mstm.ToArray();
                var rmstm = new MemoryStream(4096);

                Console.WriteLine("[SendMessage] sending message {0} size {1}", msg.Type, mstm.Position);
                // The leading frame start goes out raw. Every later 0x7E or 0x7D becomes 0x7D
                // followed by the byte XOR 0x20, so 0x7E becomes 0x7D 0x5E and 0x7D becomes 0x7D
                // 0x5D.
                rmstm.WriteByte(txbuf[0]);

                for (int i=1; i<txbuf.Length; i++)
                {
                    var b = txbuf[i];
                    if ((b == NetworkService.FrameStart) || (b == NetworkService.EscapeChar))
                    {
                        rmstm.WriteByte(NetworkService.EscapeChar);
                        rmstm.WriteByte((byte)(b ^ 0x20));
                    }
                    else
                    {
                        rmstm.WriteByte(b);
                    }
                }

                var tbuf = rmstm.ToArray();

                var nsent = serialPort.WriteData(tbuf);
                // WriteData returns 0 when the port's output buffer did not drain and -1 when the
                // port is closed; both count as failure.
                if (nsent < tbuf.Length)
                {
                    Console.WriteLine("[SendMessage] Unable to send message " + msg.GetType());
                    return false;
                }
            }
            return true;
        }

        protected bool HaveMessage()
        {
            bool b;
            lock (readLock)
            {
                b = msgRecvList.Count > 0;
            }
            return b;
        }

        protected void ClearRecvMessages()
        {
            lock (readLock)
            {
                if (msgRecvList.Any())
                {
                    msgRecvList.Clear();
                }
            }
        }

        protected MessageHeader GetMessage()
        {
            MessageHeader msg;

            lock (readLock)
            {
                if (msgRecvList.Count == 0)
                    return null;

                msg = msgRecvList[0];
                msgRecvList.RemoveAt(0);
            }

            return msg;
        }

        /// <summary>
        /// Runs with readLock held and needs at least MinMsgSize (9) bytes before decoding the
        /// header; any header error drops the buffered bytes. The size field excludes the trailing
        /// CRC-16. A frame with Size 20 is complete at 22 bytes, and its CRC is read little-endian
        /// from offsets 20 and 21 and compared with Crc16 over bytes 0 to 19. A valid but
        /// incomplete frame stays buffered until more bytes arrive.
        /// </summary>
        protected void CheckForMessage()
        {
            if (readstr.Position >= MessageHeader.MinMsgSize)
            {
                var buf = readstr.GetBuffer();

                // Make sure we have the start of a frame
                if (buf[0] != NetworkService.FrameStart)
                {
                    readstr.Position = 0;
                    return;
                }

                var hdr = new MessageHeader();
                // The stream wraps the whole buffer, stale bytes past the frame included, and is
                // reused by ReceiveMessage for the typed decode.
                var hdrstm = new MemoryStream(buf);

                hdr.Deserialize(hdrstm);

                // Check the header CRC
                var crc8 = buf.Crc8t(6);
                if (crc8 != hdr.Crc)
                {
                    Console.WriteLine("[CheckForMessage] Header CRC mismatch.");
                    readstr.Position = 0;
                    return;
                }

                if ((hdr.Size > MaxRecvMsgSize) || (hdr.Size < 7))
                {
                    Console.WriteLine("[CheckForMessage] Header size out of range for msg {0}({1})",
                        hdr.Type, hdr.Size);
                    readstr.Position = 0L;
                    return;
                }

                // No header error, check if we have a full message
                if (readstr.Position >= hdr.Size + 2)
                {
                    var crc16 = (ushort)(buf[hdr.Size] + (buf[hdr.Size + 1] << 8));

                    // full message so compute CRC over the stream
                    var cmpCRC = buf.Crc16(0, (int)hdr.Size);

                    if (crc16 == cmpCRC)
                    {
                        ReceiveMessage(hdr.Type, hdrstm);
                    }
                    else
                    {
                        Console.WriteLine("[CheckForMessage] Message CRC mismatch for msg " + hdr.Type);
                    }

                    readstr.Position = 0;
                }
            }
        }

        protected void ReceiveMessage(MessageType type, MemoryStream mstream)
        {
            if (!msgTypes.ContainsKey(type))
            {
                Console.WriteLine("[ReceiveMessage] Unknown message type " + type);
                return;
            }

            // Each type is decoded by its registered class. The message then joins the queue that
            // GetMessage drains in arrival order.
            var msg = (MessageHeader)Activator.CreateInstance(msgTypes[type]);

            msg.Deserialize(mstream);

            msgRecvList.Add(msg);
        }

        /// <summary>
        /// Makes up to CmdRetryCount (3) attempts. Each attempt clears the queue so stale replies
        /// are not matched, resends the same message, and polls every 1 ms for up to timeout ms.
        /// Replies of other types are dequeued and dropped, and a replyType whose byte value is 0
        /// accepts any reply. A send failure returns null at once. Otherwise null comes after the
        /// last attempt, about 3 × (1000 + 100) ms with the default timeout.
        /// </summary>
        protected MessageHeader SendMessageAndWaitReply(MessageHeader msg,
            MessageType replyType = MessageType.Ack, uint timeout = 1000)
        {
            int failed = 0;

            // loop for retries
            while (failed < CmdRetryCount)
            {
                failed++;
                ClearRecvMessages();

                if (!SendMessage(msg))
                {
                    Console.WriteLine("[SendMessageAndWaitReply] Unable to send " + msg.Type +
                        " message.");
                    return null;
                }

                var startTicks = Environment.TickCount;

                // loop until we get a reply
                while (true)
                {
                    var reply = GetMessage();

                    if (reply != null)
                    {
                        if (replyType == reply.Type || (byte)replyType == 0)
                        {
                            startTicks = Environment.TickCount - startTicks;
                            return reply;
                        }

                    }

                    // Match not found (or no reply) yet, check if we've timed out
                    if ((Environment.TickCount - startTicks) >= timeout)
                    {
                        Console.WriteLine("[ReceiveMessage] message timeout.");
                        break;
                    }

                    Thread.Sleep(1);
                }

                Thread.Sleep(100); // delay between retry attempts
            }

            Console.WriteLine("[SendMessageAndWaitReply] Target is not responding...");

            // Timed out or badly-formed reply
            return null;
        }
    }
}
