/*
 * Drives a firmware update over the serial link. UpdateFirmware opens the port and keeps pinging,
 * optionally preceded by a reset sequence, until the device answers with an info frame. It then
 * stores that info, checks the hardware id against the image and calls PushFirmware. PushFirmware
 * sends an Update control carrying the image CRC, streams the code in batches of whole sectors as
 * data frames that each need an Ack, and finally sends Jump. DeviceInfo is the state shared
 * between the two steps.
 */
using SynoTro.Message;
using SynoTro.Prototype;
using System;
using System.Diagnostics;
using System.Threading;

namespace SynoTro
{
    public class SerialUpdateManager : SerialUpdateService
    {
        /// <summary>
        /// Keeps the ping loop in UpdateFirmware running; Close clears it to end the loop.
        /// </summary>
        private bool Connecting = false;
        public DeviceInfoType DeviceInfo = new DeviceInfoType();

        public SerialUpdateManager(IUpdateNotification statusReport)
            : base(statusReport)
        {
            // Only these reply types are decoded. ReceiveMessage drops any other type, so it is
            // never returned to SendMessageAndWaitReply.
            MessageTypes.Add(MessageType.Ack, typeof(MessageHeader));
            MessageTypes.Add(MessageType.Nack, typeof(MessageHeader));
            MessageTypes.Add(MessageType.Info, typeof(MessageInfo));
        }

        public bool UpdateFirmware(string com, int baud, HexUpdate hex, byte[] reset_msg)
        {
            if (!InitEngine(com, baud))
            {
                serialNotification.MessageBox(true, "Cannot open serial port " + com);
                return false;
            }

            Connecting = true;
            DeviceInfo.Clear();
            serialNotification.StartWait();
            MessageHeader msg_ping = new MessageHeader(MessageType.Ping);

            bool gotAck = false;
            // Loops until a matching info reply arrives or Close is called. There is no attempt
            // limit, so without a device it keeps retrying until Close.
            while (Connecting)
            {
                if (reset_msg != null)
                {
                    // When given, this is sent before every ping, escaped like a frame but with no
                    // header or CRC added.
                    SendEscData(reset_msg);
                    Thread.Sleep(10);
                }

                // A null reply means all tries timed out; the loop pauses and pings again.
                var msg_ack = SendMessageAndWaitReply(msg_ping, FastCmdTimeout);

                if (msg_ack == null)
                {
                    Thread.Sleep(50);
                    continue;
                }

                // Any decoded reply other than Info, such as an Ack or Nack, is logged and the
                // ping is repeated.
                if (msg_ack.Type != MessageType.Info)
                {
                    Trace.TraceError("Connect: device returned with invalid message type (" + msg_ack.Type + "). Ignoring.");
                    Thread.Sleep(50);
                    continue;
                }

                if (msg_ack.Type == MessageType.Info)
                {
                    var msg_info = (MessageInfo)msg_ack;
                    DeviceInfo.BootVersion = msg_info.BootVersion;
                    DeviceInfo.RxBuffSize = msg_info.RxBuffSize;
                    DeviceInfo.SectorSize = msg_info.SectorSize;
                    DeviceInfo.HwId = msg_info.AppId;
                }

                serialNotification.StopWait();
                serialNotification.SetDeviceInfo(DeviceInfo);
                Thread.Sleep(100);

                // The HwId in the image must equal the AppId the device reported. On a mismatch
                // the port is closed and nothing is written.
                if (hex.HwId != DeviceInfo.HwId)
                {
                    serialNotification.MessageBox(true, "This firmware is not compatibile with connected device.\n" +
                                                            "(" + hex.HwId.ToString("X") + ", but req " + DeviceInfo.HwId.ToString("X") + ")");
                    this.Close();
                    return false;
                }

                gotAck = true;
                break;
            }

            // Reached with false only when Close stopped the loop before a valid reply arrived.
            if (!gotAck)
            {
                return false;
            }

            return this.PushFirmware(hex, DeviceInfo.HwId);
        }

        /// <summary>
        /// Clearing Connecting makes a concurrent UpdateFirmware leave its ping loop and return
        /// false.
        /// </summary>
        public void Close()
        {
            Connecting = false;
            CloseEngine();
        }

        public bool PushFirmware(HexUpdate hex, ushort app_id)
        {
            // Zero means no info reply has been stored. This check also keeps the sector divisions
            // below from dividing by zero.
            if (DeviceInfo.RxBuffSize == 0 || DeviceInfo.SectorSize == 0)
            {
                Trace.TraceError("UpdateFirmware: device must be connected first.");
                return false;
            }

            // Send the code sectors
            bool retVal = true;
            // The sector count is rounded up, then the sectors below the start address are
            // skipped. Example: Size 10000, SectorSize 256 and StartAddr 1024 give 40 - 4 = 36
            // sectors to send.
            int totalSectors = (hex.Code.Size + DeviceInfo.SectorSize - 1) / DeviceInfo.SectorSize;
            int offsetSectors = hex.Code.StartAddr / DeviceInfo.SectorSize;
            totalSectors -= offsetSectors;

            serialNotification.StartOperation();
            serialNotification.SetProgress(100, 0, "sending metadata...");

            var msg_code = new MessageControl(MessageControl.CtrlType.Update);
            // The device receives the CRC of the whole image up front. A Nack to the later Jump is
            // reported as a CRC mismatch.
            msg_code.Crc = hex.Code.Crc();

            var msg_code_reply = SendMessageAndWaitReply(msg_code, FastCmdTimeout);
            // A failure here only clears retVal, so the data loop and the Jump are skipped but
            // CloseEngine still runs.
            if (msg_code_reply == null)
            {
                Trace.TraceError("UpdateFirmware: device is not responding. Firmware update failed.");
                serialNotification.StopOperation("Device is not responding. Firmware update failed.", true);
                retVal = false;
            }
            else if(msg_code_reply.Type != MessageType.Ack)
            {
                Trace.TraceError("UpdateFirmware: device returned with invalid message type (" + msg_code_reply.Type + "). Firmware update failed.");
                serialNotification.StopOperation("Device returned with invalid message type (" + msg_code_reply.Type + "). Firmware update failed.", true);
                retVal = false;
            }

            // push actual firmware
            int currCodeSector = 0;
            while (retVal && (currCodeSector < totalSectors))
            {
                serialNotification.SetProgress(totalSectors, currCodeSector, "sending data " + currCodeSector + " / " + totalSectors);

                // Batches as many whole sectors as fit in the device buffer after the 7 frame
                // bytes. Example: RxBuffSize 1024 and SectorSize 256 give 1017 / 256 = 3 sectors,
                // or 768 bytes per frame.
                int sectorsToPush = (DeviceInfo.RxBuffSize - MessageData.MinDataMsgSize) / DeviceInfo.SectorSize;
                if (sectorsToPush > totalSectors - currCodeSector)
                {
                    sectorsToPush = totalSectors - currCodeSector;
                }

                int sectorDataSize = sectorsToPush * (int)DeviceInfo.SectorSize;

                var tempData = new byte[sectorDataSize];
                // Flash is read at the absolute sector address. With 4 skipped sectors of 256
                // bytes, the first batch starts at 1024.
                int offset = (offsetSectors + currCodeSector) * (int)DeviceInfo.SectorSize;
                Array.Copy(hex.Code.Flash, offset, tempData, 0, sectorDataSize);

                var msg_data = new MessageData(MessageData.DataType.kDataTypeCode);
                // The sector number sent is the absolute index of the batch's first sector.
                msg_data.SetData(offsetSectors + currCodeSector, tempData);

                // Data frames wait with SlowCmdTimeout, 400 ms per try instead of 200.
                var msg_data_reply = SendMessageAndWaitReply(msg_data, SlowCmdTimeout);
                if (msg_data_reply == null)
                {
                    Trace.TraceError("UpdateFirmware: device is not responding. Firmware update failed.");
                    serialNotification.StopOperation("Device is not responding. Firmware update failed.", true);
                    retVal = false;
                    break;
                }

                if(msg_data_reply.Type == MessageType.Nack)
                {
                    Trace.TraceError("UpdateFirmware: device returned Nack. Firmware update failed.");
                    serialNotification.StopOperation("Device returned with Nack. Firmware update failed.", true);
                    retVal = false;
                    break;
                }

                if(msg_data_reply.Type != MessageType.Ack)
                {
                    Trace.TraceError("UpdateFirmware: device returned with invalid message type (" + msg_data_reply.Type + "). Firmware update failed.");
                    serialNotification.StopOperation("Device returned with invalid message type (" + msg_data_reply.Type + "). Firmware update failed.", true);
                    retVal = false;
                    break;
                }

                // Advances by the batch size. The last batch is clamped above, so the count ends
                // exactly at totalSectors.
                currCodeSector += sectorsToPush;
            }

            // init new firmware
            if(retVal)
            {
                // Sent only after every batch was acknowledged.
                var msg_jump = new MessageControl(MessageControl.CtrlType.Jump);

                var msg_jump_reply = SendMessageAndWaitReply(msg_jump, FastCmdTimeout);
                if (msg_jump_reply == null)
                {
                    Trace.TraceError("UpdateFirmware: device is not responding. Firmware update failed.");
                    serialNotification.StopOperation("Device is not responding. Firmware update failed.", true);
                    retVal = false;
                }
                else if(msg_jump_reply.Type == MessageType.Nack)
                {
                    Trace.TraceError("UpdateFirmware: CRC missmatch. Firmware update failed.");
                    serialNotification.StopOperation("CRC missmatch. Try again...", true);
                    retVal = false;
                }
                else if (msg_jump_reply.Type != MessageType.Ack)
                {
                    Trace.TraceError("UpdateFirmware: device returned with invalid message type (" + msg_jump_reply.Type + "). Firmware update failed.");
                    serialNotification.StopOperation("Device returned with invalid message type (" + msg_jump_reply.Type + "). Firmware update failed.", true);
                    retVal = false;
                }

                serialNotification.SetProgress(totalSectors, totalSectors, "sending data " + totalSectors + " / " + totalSectors);
                serialNotification.StopOperation(null, false);
            }

            // Closes the port after every attempt that passed the connection check, successful or
            // not, so another update needs a new UpdateFirmware call.
            CloseEngine();
            return retVal;
        }

    } // SerialUpdateManager
} // SynoTro
