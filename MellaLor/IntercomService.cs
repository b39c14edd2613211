using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading;
using DalviLin.Serial;
using DalviLin.Data;

namespace MellaLor
{
    public class IntercomService
    {
		public const Byte FrameStart = 0x7E;
		public const Byte EscapeChar = 0x7D;
		public const int MaxRecvMsgSize = 8192;
		public const int MaxMsgSize = 1500;

		protected const int CanCmdTimeout = 500;		// For CAN commands. ms
		protected const int FastCmdTimeout = 1000;		// For configurations, readings, status requests, etc. ms
		protected const int SlowCmdTimeout = 1000;		// For other things, such as resets, bootloading, timestamp synchronization, etc. ms
		protected const int CmdRetryCount = 3;		// Number of repeats when sending message and waiting for an answer fails.
		

		private Thread readthrd;
		private bool closing;


		protected readonly Dictionary<MessageType, Type> msgTypes = new Dictionary<MessageType, Type>();
		private readonly MemoryStream readstr = new MemoryStream(1024 * 4);
		private readonly List<MessageHeader> msgRecvList = new List<MessageHeader>();
		private readonly object readLock = new object();
		private readonly object writeLock = new object();
		private readonly object sendLock = new object();

		private VirtualSerialPort serialPort = new VirtualSerialPort();

		////////////////////////////////////////////////////////////////////////
		/// Constructor for the offline virtual service
		protected IntercomService()
		{ }

		////////////////////////////////////////////////////////////////////////
		/// Opens the serial port and starts the reading thread.
		protected bool InitEngine(string com, int baud)
		{
			// Stops the reader of an earlier InitEngine, which would otherwise reopen the port.
			CloseEngine();

			VirtualSerialPort.SerialConfig portCfg = new VirtualSerialPort.SerialConfig()
			{
				Baud = baud,
			};
			this.serialPort.SetConfig(portCfg);

			if (!serialPort.Open(com))
				return false;

			// Create a background reading thread
			closing = false;
			readthrd = new Thread(ThreadRead) { IsBackground = true };
			readthrd.Start();

			return true;
		}

		protected void CloseEngine()
		{
			// closing has to be set before the port is closed, so that the read thread sees it and
			// exits rather than reopening the port.
			closing = true;

			if (serialPort != null && serialPort.IsOpen())
				serialPort.Close();

			if (readthrd != null && readthrd.IsAlive)
				readthrd.Join();
		}

		public bool IsOpen()
		{
			return serialPort.IsOpen();
		}

		////////////////////////////////////////////////////////////////////////
		/// A background thread that continuously reads portData and looks for complete messages.
		private void ThreadRead()
		{
			Byte[] data = new Byte[1024];
			byte escapeChar = 0;

			while (true)
			{
				// Port is not open, try opening it again.
				if (!serialPort.IsOpen())
				{
					if (closing)
						break;

					if (!serialPort.Open(null))
					{
						Thread.Sleep(CanCmdTimeout);
						continue;
					}
				}

				Int32 actuallyRead = serialPort.ReadData(data, data.Length);
				// Port has been disconnected, close it and retry connection
				if (actuallyRead < 0)
				{
					if (closing)
						break;

					serialPort.Close();
					continue;
				}

				// The thread is closing, exit immediately
				if (closing)
					break;

				if (actuallyRead == 0)
					continue;

				// Do NOT remove lock, since this thread is supposed to read data and
				// store it in internal storage, while runtime end checks for messages.
				lock (readLock)
				{
					for (UInt32 i = 0; i < actuallyRead; i++)
					{
						// Bytes before the first frame start are dropped, so a partial frame left
						// by a port reopen is discarded until the next 0x7E.
						if ((readstr.Position == 0) && (data[i] != FrameStart))
							continue;

						// If start char encountered, 
						// check if we have a valid message and
						// reset the stream to beginning
						if ((data[i] == FrameStart) && (readstr.Position != 0))
						{
							CheckForMessage();
							readstr.Position = 0; // Clear the input buffer
							escapeChar = 0;
						}

						// The byte after an escape is restored by XOR 0x20, e.g. 0x5E becomes 0x7E
						// and 0x5D becomes 0x7D. The escape state carries across reads, so a pair
						// split between two reads still decodes.
						if (escapeChar != 0)
						{
							escapeChar = 0;
							data[i] ^= 0x20;
						}
						else if (data[i] == EscapeChar)
						{
							escapeChar = EscapeChar;
							continue;
						}

						readstr.WriteByte(data[i]);
					}
					// Parsing after every read lets a frame be delivered as soon as its body CRC
					// arrives, without waiting for the next start byte.
					CheckForMessage();
				}
			}
		}

		////////////////////////////////////////////////////////////////////////
		/// A function for sending a message with CRC to the satellite.
		protected bool SendMessage(MessageHeader msg)
		{
			lock (writeLock)
			{
				MemoryStream sendStream = msg.Serialize();
				byte[] bytes = sendStream.ToArray();

				MemoryStream stuffedStream = new MemoryStream(1024 * 4);
				// The first byte is the frame start and is sent unstuffed. Every later 0x7E or
				// 0x7D is sent as 0x7D followed by the byte XOR 0x20.
				stuffedStream.WriteByte(bytes[0]);
				for (int i = 1; i < bytes.Length; i++)
				{
					byte uc = bytes[i];
					if ((uc == FrameStart) || (uc == EscapeChar))
					{
						stuffedStream.WriteByte(EscapeChar);
						stuffedStream.WriteByte((byte)(uc ^ 0x20));
					}
					else
					{
						stuffedStream.WriteByte(uc);
					}
				}
				bytes = stuffedStream.ToArray();

				Int32 actuallySent = serialPort.WriteData(bytes);

				if (actuallySent < bytes.Length)
					return false;
				else
					return true;
			}
		}

		////////////////////////////////////////////////////////////////////////
		/// Check if there are any messages present in the buffer - DOES NOT CLEAR THE BUFFER!
		protected bool HaveMessage()
		{
			lock (readLock)
			{
				return msgRecvList.Count > 0;
			}
		}

		////////////////////////////////////////////////////////////////////////
		/// Clear all messages in the buffer - if you want to send a command and wait for its response.
		protected void ClearRecvMessages()
		{
			lock (readLock)
			{
				msgRecvList.Clear();
			}
		}

		////////////////////////////////////////////////////////////////////////
		/// Get a message from the buffer and remove it from the buffer.
		protected MessageHeader GetMessage()
		{
			lock (readLock)
			{
				if (msgRecvList.Count == 0)
					return null;

				MessageHeader mh = msgRecvList[0];
				msgRecvList.RemoveAt(0);
				return mh;
			}
		}

		////////////////////////////////////////////////////////////////////////
		/// Extract all complete messages from the buffer and store them into the msgRecvList;
		protected void CheckForMessage()
		{
			// Fewer than nine bytes cannot yet hold a full header, so parsing waits for more data.
			if (readstr.Position < 9)
				return;

			// GetBuffer returns the whole backing array, which may be longer than Position. Stale
			// bytes beyond Position are read here, so the size check below is what keeps the body
			// check within received data.
			byte[] buffer = readstr.GetBuffer();
			if(buffer[0] != FrameStart) {
				readstr.Position = 0;
				return;
			}

			// Decode header and check it's CRC
			MessageHeader mhdr = new MessageHeader();
			MemoryStream str = new MemoryStream(buffer);
			mhdr.Deserialize(str);
			// The header CRC covers the first six bytes of the frame, start byte included.
			byte hdrcrc = buffer.Crc8t(6);
			if (hdrcrc != mhdr.Crc)
			{
				Console.WriteLine("[CheckForMessage] Header CRC mismatch.");
				readstr.Position = 0;
				return;
			}

			// A size below 7 or above MaxRecvMsgSize can only come from a corrupt header, and the
			// buffer is reset rather than left waiting for data that may never arrive.
			if (mhdr.Size > MaxRecvMsgSize || mhdr.Size < 7)
			{
				Console.WriteLine("[CheckForMessage] Header size out of range for msg " + mhdr.Type + "(" + mhdr.Size + ")");
				readstr.Position = 0;
				return;
			}

			// Size counts the bytes before the two-byte body CRC, so a frame is complete at Size +
			// 2 bytes. For example, Size 20 needs 22 bytes, with the CRC in bytes 20 and 21, low
			// byte first.
			if (readstr.Position >= (mhdr.Size + 2))
			{
				// Check CRC
				ushort bodycrc = (ushort)(buffer[mhdr.Size] + (buffer[mhdr.Size + 1] << 8));
				// The body CRC is computed from offset 0, so it covers the start byte and header
				// as well as the payload.
				ushort calculatedcrc = buffer.Crc16(0, (int)mhdr.Size);
				if (bodycrc != calculatedcrc)
				{
					Console.WriteLine("[CheckForMessage] Message CRC mismatch for msg " + mhdr.Type);
				}
				else
				{
                    // Header CRC and message CRC are ok
                    ReceiveMessage(mhdr.Type, str);
				}

				// DONE. Reset the position
				readstr.Position = 0;
			}
		}

		////////////////////////////////////////////////////////////////////////
		/// Called when a full message body is received (header and body match)
		protected void ReceiveMessage(MessageType type, MemoryStream mstream)
		{
			// Types with no entry in msgTypes are dropped without any notice, so a subclass must
			// register every reply type it expects.
			if (!msgTypes.ContainsKey(type))
				return;

			MessageHeader mh = (MessageHeader)Activator.CreateInstance(msgTypes[type]);
			mh.Deserialize(mstream);

			// This runs only under readLock, taken in ThreadRead, so calling it from elsewhere
			// would race with GetMessage.
			msgRecvList.Add(mh);
		}

        ////////////////////////////////////////////////////////////////////////
        /// Sends a message, waits for a reply and returns it.
        protected MessageHeader SendMessageAndWaitReply(MessageHeader msg, MessageType replyType = MessageType.AnyOrInvalid, uint timeout = FastCmdTimeout)
        {
            lock (sendLock)
            {
                int tries = CmdRetryCount;
                while (tries > 0)
                {
                    tries--;

                    // Old messages are cleared before each send, so a reply left over from an
                    // earlier command cannot be mistaken for this one.
                    ClearRecvMessages();

                    if (!SendMessage(msg))
                    {
                        return null;
                    }

                    int initTime = Environment.TickCount;
                    while (true)
                    {
                        MessageHeader mh = GetMessage();
                        // Messages of any other type are taken from the queue and lost while
                        // waiting.
                        if (mh != null && (mh.Type == replyType || replyType == MessageType.AnyOrInvalid))
                        {
                            return mh;
                        }

                        // TickCount differences are computed in int, so they stay correct when the
                        // counter wraps.
                        if (Environment.TickCount - initTime >= timeout)
                        {
                            break;
                        }
                        else
                        {
                            Thread.Sleep(1);
                        }
                    }

                    // This pause sits between retries, so the worst case is about 3 × (timeout +
                    // 100) ms.
                    Thread.Sleep(100);
                }

                return null;
            }
        }



        ////////////////////////////////////////////////////////////////////////
        /// Receive a message only.
        protected MessageHeader WaitMessage(MessageType replyType = MessageType.AnyOrInvalid, uint timeout = FastCmdTimeout)
        {
            int initTime = Environment.TickCount;

            while (true)
            {
                MessageHeader mh = GetMessage();
                if (mh != null && (mh.Type == replyType || replyType == MessageType.AnyOrInvalid))
                {
                    return mh;
                }

                // The log text names SendMessageAndWaitReply even though it is printed from this
                // method.
                if (Environment.TickCount - initTime >= timeout)
                {
                    Console.WriteLine("[SendMessageAndWaitReply] message reply timeout.");
                    break;
                }
                else
                {
                    Thread.Sleep(1);
                }
            }

            return null;
        }
        

        ////////////////////////////////////////////////////////////////////////
        /// Sends a message, waits for an Acknowledge, sends it until Acknowledge is received, 
		/// waits for a second reply and returns it.
		protected MessageHeader SendAckedMessageAndWaitReply(MessageHeader msg, MessageType replyType, uint timeout)
		{
			lock (sendLock)
			{
				int tries = CmdRetryCount;
				while (tries > 0)
				{
					tries--;

					ClearRecvMessages();

					if (!SendMessage(msg)) {
						Console.WriteLine("[SendAckedMessageAndWaitReply] Unable to send " + msg.Type + " message.");
						return null;
					}

					int initTime = Environment.TickCount;
					bool receivedAck = false;
					while (true)
					{
						MessageHeader mh = GetMessage();

						if (mh != null)
						{
							// Until the Ack arrives, every other message is thrown away, including
							// an early reply of replyType.
							if (!receivedAck)
							{
								if (mh.Type == MessageType.Ack)
								{
									initTime = Environment.TickCount;
									// The Ack restarts the clock, so the full timeout counts from
									// the Ack and not from the send.
									receivedAck = true;
								}
							}
							else if (mh.Type == replyType || (replyType == MessageType.AnyOrInvalid))
							{
								return mh;
							}
						}

						if (!receivedAck)
						{
							// The Ack has to arrive within 200 ms, or the command is sent again.
							// This limit does not depend on timeout.
							if (Environment.TickCount - initTime >= 200) {
								break;
							}
						}
						else if(Environment.TickCount - initTime >= timeout)
						{
							// Once the command has been acknowledged, a missing reply is not
							// retried, since resending would repeat a command the target has
							// already accepted.
							return null;
						}

						Thread.Sleep(1);
					}
				}

				Console.WriteLine("[SendAckedMessageAndWaitReply] Target is not responding...");
				return null;
			}
		}
        
    }
}
