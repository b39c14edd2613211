/*
 * Carries framed messages over a serial port in both directions. A background reader thread reads
 * raw bytes, undoes the escaping and collects one frame at a time in readstr. CheckForMessage then
 * checks length and CRC and turns complete frames into message objects through the MessageTypes
 * table, queueing them in msgRecvList. Senders serialize a message, escape it and write it under
 * writeLock. SendMessageAndWaitReply clears the queue, sends, and polls for the first reply,
 * retrying a few times. readLock guards readstr and the queue, which the reader thread and callers
 * share.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using DalviLin.Serial;
using DalviLin.Data;
using SynoTro.Message;
using SynoTro.Prototype;
using System.Threading;
using System.Diagnostics;

namespace SynoTro
{
    public class SerialUpdateService
    {
        /// <summary>
        /// The escaping rule is used both ways: a 0x7E or 0x7D after the first byte travels as 0x7D
        /// followed by the byte XOR 0x20, so 0x7E becomes 7D 5E and 0x7D becomes 7D 5D.
        /// </summary>
        public const byte EscapeChar    = 0x7D; // '}'

        protected const int FastCmdTimeout  = 200;
        protected const int SlowCmdTimeout  = 400;
        protected const int CmdRetryCount   = 3;

        public static int MaxMsgSendSize = 1024;
        public static int MaxMsgRcvSize = 10 * 1024;

        protected IUpdateNotification serialNotification;
        /// <summary>
        /// Filled by the subclass. It maps a received type to the class created for it, which needs
        /// a parameterless constructor for Activator.
        /// </summary>
        protected readonly Dictionary<MessageType, Type>    MessageTypes = new Dictionary<MessageType, Type>();

        private VirtualSerialPort   serialPort = new VirtualSerialPort();
        /// <summary>
        /// Holds the unescaped bytes of the frame being received, starting at the start byte; its
        /// Position is the number of bytes buffered.
        /// </summary>
        private readonly MemoryStream readstr = new MemoryStream(4096);
        private readonly List<MessageHeader> msgRecvList = new List<MessageHeader>();

        private Thread readthrd;
        private bool   closing;
        private readonly Object readLock = new Object();
        private readonly Object writeLock = new Object();

        protected SerialUpdateService(IUpdateNotification serialNotification)
        {
            this.serialNotification = serialNotification;
        }

        /// <summary>
        /// Stops the engine if it runs, reopens the port with the given baud rate and starts a new
        /// reader thread; returns false without starting the thread if the port cannot be opened.
        /// </summary>
        protected bool InitEngine(string com, int baud)
        {
            // Closes the port and stops the reader of an earlier InitEngine, which would otherwise
            // reopen the port.
            CloseEngine();
            // CloseEngine left closing set; without resetting it, the new reader thread would
            // return at once.
            closing = false;

            VirtualSerialPort.SerialConfig conf = new VirtualSerialPort.SerialConfig()
            {
                Baud = baud,
            };

            serialPort.SetConfig(conf);
            if (!serialPort.Open(com))
            {
                return false;
            }

            // Marked as background, so the reader thread does not keep the process alive.
            readthrd = new Thread(ThreadRead) { IsBackground = true };
            readthrd.Start();
            return true;
        }

        protected void CloseEngine()
        {
            // Set before the port is closed, so the reader treats the next failed read as shutdown
            // and exits instead of reopening the port.
            closing = true;

            if(serialPort != null)
            {
                serialPort.Close();
            }

            if (readthrd != null)
            {
                // Waits at most one second; the reference is dropped even if the thread has not
                // ended.
                readthrd.Join(1000);
                readthrd = null;
            }
        }

        private void ThreadRead()
        {
            byte[] readbfr = new byte[1024];
            // Declared outside the loop, so an escape byte at the end of one read still applies to
            // the first byte of the next read.
            byte escapeFlag = 0;

            while (true)
            {
                // After a read error closed the port, the reader retries opening it every 500 ms
                // until it succeeds or closing is set.
                while (!serialPort.IsOpen())
                {
                    if (closing)
                    {
                        return;
                    }

                    if (!serialPort.Open(null))
                    {
                        Thread.Sleep(500);
                    }
                }

                var size = serialPort.ReadData(readbfr, readbfr.Length);
                if (size < 0)
                {
                    if (closing)
                    {
                        break;
                    }

                    Trace.TraceError("[SerialUpdateService.ThreadRead] - Problems reading data from serial. Closing serial port...");
                    serialPort.Close();
                    continue;
                }

                if (closing)
                {
                    return;
                }

                if (size == 0)
                {
                    continue;
                }

                lock (readLock)
                {
                    for (int i = 0; i < size; i++)
                    {
                        if ((readstr.Position == 0) && (readbfr[i] != MessageHeader.FrameStart)) // drop all before frame starts
                        {
                            continue;
                        }

                        // Senders escape every 0x7E after the first byte, so a raw 0x7E always
                        // starts a new frame. Whatever was buffered is checked once more and then
                        // discarded.
                        if((readbfr[i] == MessageHeader.FrameStart) && (readstr.Position != 0))
                        {
                            CheckForMessage();
                            readstr.Position = 0;
                            escapeFlag = 0;
                        }

                        // Escape handling runs after the frame-start check, so an escaped 0x7E is
                        // stored as data and never splits a frame.
                        if(escapeFlag == EscapeChar)
                        {
                            escapeFlag = 0;
                            readbfr[i] = (byte)(readbfr[i] ^ 0x20);
                        }
                        else
                        {
                            if(readbfr[i] == EscapeChar)
                            {
                                escapeFlag = EscapeChar;
                                continue;
                            }
                        }

                        readstr.WriteByte(readbfr[i]);
                    }
                    // Checked after every chunk, so a frame is delivered as soon as its last byte
                    // arrives rather than when the next start byte appears.
                    CheckForMessage();
                }
            }
        }

        /// <summary>
        /// Serializes, escapes and writes one message; returns false if the port accepted fewer
        /// bytes than the escaped frame.
        /// </summary>
        protected bool SendMessage(MessageHeader msg)
        {
            lock (writeLock)
            {
                var mstream = msg.Serialize();
                byte[] writebfr = mstream.ToArray();

                MemoryStream escapeWritebfr = new MemoryStream(4096);

                // The first byte is the frame start and stays unescaped so the reader can find it.
                // Every later byte, including size and CRC, is escaped.
                escapeWritebfr.WriteByte(writebfr[0]);

                for (int i = 1; i < writebfr.Length; i++)
                {
                    var data = writebfr[i];
                    if (data == MessageHeader.FrameStart || data == EscapeChar)
                    {
                        escapeWritebfr.WriteByte(EscapeChar);
                        escapeWritebfr.WriteByte((byte)(data ^ 0x20));
                    }
                    else
                    {
                        escapeWritebfr.WriteByte(data);
                    }
                }

                byte[] writeWithEscapeBfr = escapeWritebfr.ToArray();

                Trace.TraceInformation("[SerialUpdateService.SendMessage] - Sent " + msg.GetType() + ", size " + writeWithEscapeBfr.Length);

                int size = serialPort.WriteData(writeWithEscapeBfr);
                if (size < writeWithEscapeBfr.Length)
                {
                    Trace.TraceError("[SerialUpdateService.SendMessage] - Unable to send message " + msg.GetType());
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Writes raw bytes with the same escaping as SendMessage but adds no header or CRC. The
        /// array must hold at least one byte, since bytes[0] is read unchecked.
        /// </summary>
        protected bool SendEscData(byte[] bytes)
        {
            lock (writeLock)
            {
                MemoryStream escapeWritebfr = new MemoryStream(4096);
                escapeWritebfr.WriteByte(bytes[0]);

                for (int i = 1; i < bytes.Length; i++)
                {
                    var data = bytes[i];
                    if (data == MessageHeader.FrameStart || data == EscapeChar)
                    {
                        escapeWritebfr.WriteByte(EscapeChar);
                        escapeWritebfr.WriteByte((byte)(data ^ 0x20));
                    }
                    else
                    {
                        escapeWritebfr.WriteByte(data);
                    }
                }

                byte[] writeWithEscapeBfr = escapeWritebfr.ToArray();

                int size = serialPort.WriteData(writeWithEscapeBfr);
                if (size < writeWithEscapeBfr.Length)
                {
                    Trace.TraceError("[SerialUpdateService.SendEscData] - Unable to send data. ");
                    return false;
                }
            }

            return true;
        }

        protected bool HaveMessage()
        {
            bool retval;
            lock (readLock)
            {
                retval = msgRecvList.Count > 0;
            }

            return retval;
        }

        protected void ClearRecvMessages()
        {
            lock (readLock)
            {
                if (msgRecvList.Count > 0)
                {
                    Trace.TraceInformation("SerialUpdateService: discarded " + msgRecvList.Count + " messages.");
                }
                msgRecvList.Clear();
            }
        }

        protected MessageHeader GetMessage()
        {
            lock (readLock)
            {
                MessageHeader retval;

                if (msgRecvList.Count == 0)
                {
                    return null;
                }

                retval = msgRecvList[0];
                msgRecvList.RemoveAt(0);
                return retval;
            }
        }

        protected void CheckForMessage()
        {
            // Needs more than the three header bytes before a size can be decoded. It loops so
            // that bytes left after a delivered frame are examined too.
            while (readstr.Position > MessageHeader.MinMsgSize)
            {
                // GetBuffer returns the underlying array without copying, so the header stream
                // below reads the live bytes and may be longer than what is buffered.
                byte[] buf = readstr.GetBuffer();

                // Leftover bytes after a delivered frame can start with something else; in that
                // case everything buffered is dropped.
                if (buf[0] != MessageHeader.FrameStart)
                {
                    // if it does not starts with FrameStart then reset stream.
                    readstr.Position = 0;
                    continue;
                }
                MessageHeader header = new MessageHeader();
                MemoryStream headerStream = new MemoryStream(buf);
                header.Deserialize(headerStream);

                // message size is too small or too big
                if ((header.Size > MaxMsgRcvSize) || (header.Size < MessageHeader.MinMsgSize))
                {
                    readstr.Position = 0;
                    continue;
                }

                // Size counts the bytes before the CRC, so the frame is complete once Size + 1
                // bytes are buffered. Example: Size 10 waits for 11 bytes, with the CRC at index
                // 10.
                if (readstr.Position < header.Size + 1)
                {
                    break;
                }

                // Verify the crc
                var rcv_crc = buf[header.Size];
                var comp_crc = buf.Crc8(header.Size);
                // On a mismatch the whole buffer is discarded; no attempt is made to resynchronise
                // inside it.
                if (rcv_crc != comp_crc)
                {
                    Trace.TraceError("[SerialUpdateService.CheckForMessage] - CRC failed for msg " + header.Type);
                    readstr.Position = 0;
                    continue;
                }

                // Must run before the Array.Copy below, since headerStream reads from the same
                // array; the subclass Deserialize rewinds it to offset 0.
                ReceiveMessage(header.Type, headerStream);

                // Shifts any bytes after the CRC to the front. Example: with 15 bytes buffered and
                // Size 10, the 4 bytes from index 11 move to index 0 and Position becomes 4.
                Array.Copy(buf, header.Size + 1, buf, 0, readstr.Position - header.Size - 1);
                readstr.Position -= header.Size + 1;
            }
        }

        /// <summary>
        /// Creates the registered class, lets it decode the frame and queues it; unregistered types
        /// are logged and dropped. It does not lock msgRecvList itself and relies on its caller
        /// holding readLock, as CheckForMessage does inside ThreadRead.
        /// </summary>
        protected void ReceiveMessage(MessageType type, MemoryStream mstream)
        {
            if(!MessageTypes.ContainsKey(type))
            {
                Trace.TraceInformation("[SerialUpdateService.ReceiveMessage] - Unknown message type " + type);
                return;
            }

            var msghdr = (MessageHeader)Activator.CreateInstance(MessageTypes[type]);
            msghdr.Deserialize(mstream);
            msgRecvList.Add(msghdr);
        }

        /// <summary>
        /// Sends msg and returns the first decoded message of any type that arrives, or null. It
        /// makes up to CmdRetryCount tries, each waiting timeout ms and polling every 5 ms, with a
        /// 100 ms pause after a timed-out try; with FastCmdTimeout the worst case is about 3 × (200
        /// + 100) = 900 ms. A send failure returns null at once without retrying.
        /// </summary>
        protected MessageHeader SendMessageAndWaitReply(MessageHeader msg, int timeout = FastCmdTimeout)
        {
            for(int i = CmdRetryCount; i > 0 ; i--)
            {
                // Drops replies left over from earlier exchanges, so a late answer to a previous
                // message is not taken as this one's reply.
                ClearRecvMessages();

                if (!SendMessage(msg))
                {
                    Trace.TraceError("[SerialUpdateService.SendMessageAndWaitReply] - Unable to send message.");
                    return null;
                }

                int startTick = Environment.TickCount;

                while (true)
                {
                    var header = GetMessage();
                    if (header != null)
                    {
                        // startTick is reused to hold the elapsed time for the log.
                        startTick = Environment.TickCount - startTick; // calculate reply time
                        Trace.TraceInformation("Got " + header.Type + " reply in " + startTick + " ms.");
                        return header;
                    }

                    // detect timeout
                    if(Environment.TickCount - startTick >= timeout)
                    {
                        Trace.TraceWarning("[SerialUpdateService.SendMessageAndWaitReply] - Message timeout.");
                        break;
                    }

                    Thread.Sleep(5);
                }

                Thread.Sleep(100);
            }

            return null; // no messages returned
        }
    } // SerialUpdateService
} // SynoTro
