/*
 * Drives an intercom device over a serial link from one shared instance. It reads and writes the
 * device's labels, tokens, advert settings and external memory, and it scans, reboots, flashes and
 * queries devices on a CAN bus reached through that link. Almost every operation builds a message,
 * hands it to the inherited SendMessageAndWaitReply or SendAckedMessageAndWaitReply, and treats a
 * null reply as failure. Open must succeed before messages go out. SetNotification must be called
 * first, because progress, status and errors are reported through that interface without a null
 * check. The diagnostic methods share two flags: diagCancel stops scans, and diagRunning turns
 * away a DiagDeviceRequest that arrives while another one runs.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using DalviLin.Data;
using DalviLin.Serial;

using SynoTro;
using SynoTro.Prototype;

namespace MellaLor
{
    /// <summary>
    /// Singleton: the constructor is protected and callers get the object through Instance, so
    /// every caller shares one connection, one notification target and the diagnostic flags.
    /// </summary>
    public class IntercomManager : IntercomService
    {
        /// <summary>
        /// Signature of GetDevicePin handlers: takes no arguments and returns the PIN the device
        /// asks for, or null or empty to give up.
        /// </summary>
        public delegate string GetDevicePinDelegate();
        /// <summary>
        /// Volatile so that the unlocked null check in Instance reads the field with acquire
        /// semantics and never sees a reference before the constructor's writes.
        /// </summary>
        private static volatile IntercomManager instance;

        private VirtualSerialPort serialPort = new VirtualSerialPort();
        /// <summary>
        /// Receives every progress, status, dialog and diagnostic update. It is set through
        /// SetNotification and used without a null check, so it must be set before any method that
        /// reports.
        /// </summary>
        protected IUpdateNotification serialNotification;

        /// <summary>
        /// Lock object used only by Instance while the singleton is created.
        /// </summary>
        private static object syncRoot = new Object();
        
        /// <summary>
        /// Cancellation flag. DiagCancelOperation sets it, DiagPingAll clears it at the start, and
        /// it is polled between pings in DiagPingTargetRange and DiagPingAll and in the endless
        /// loop of DiagBroadcastBoot.
        /// </summary>
        private bool diagCancel;
        /// <summary>
        /// True while DiagDeviceRequest is working; a second call that arrives meanwhile returns
        /// false at once instead of sending.
        /// </summary>
        private bool diagRunning;

        /// <summary>
        /// Firmware version from the latest Info reply received through GetInfo. It keeps its
        /// previous value when GetInfo fails, and the Info requests inside GetLabels and GetTokens
        /// do not update it.
        /// </summary>
        public MessageInfo.FirmwareVersion Version;

        protected IntercomManager ()
        {
            // Pairs each reply type with the message class that carries it. Replies are later cast
            // to these classes, so Info must stay MessageInfo, Labels MessageLabels, and so on.
            // Ack and PinReq are held by the plain MessageHeader.
            msgTypes.Add(MessageType.Ack, typeof(MessageHeader));
            msgTypes.Add(MessageType.Info, typeof(MessageInfo));
            msgTypes.Add(MessageType.Labels, typeof(MessageLabels));
            msgTypes.Add(MessageType.Tokens, typeof(MessageTokens));
            msgTypes.Add(MessageType.Advert, typeof(MessageAdvert));
            msgTypes.Add(MessageType.PinReq, typeof(MessageHeader));
            msgTypes.Add(MessageType.BulkData, typeof(MessageBulkData));
            msgTypes.Add(MessageType.Diag, typeof(MessageDiag));
        }

        /**
         * @arg serialNotification notification interface for communication, progress bar, messagebox and other diagnostics updates
         */
        public void SetNotification(IUpdateNotification serialNotification)
        {
            this.serialNotification = serialNotification;
        }

        public List<string> EnumComDevices()
        {
            // Copies the port names from VirtualSerialPort into a new list.
            return VirtualSerialPort.EnumDevices().ToList<string>();
        }

        public static IntercomManager Instance()
        {
            // Double-checked locking: the outer check skips the lock once the instance exists, and
            // the inner check stops two threads that both saw null from each building an instance.
            if (instance == null)
            {
                lock (syncRoot)
                {
                    if (instance == null)
                        instance = new IntercomManager ();
                }
            }

            return instance;
        }

        /**
         * @remarks returns pin as string
         */
        public event GetDevicePinDelegate GetDevicePin;


        /// <summary>
        /// Answers a PinReq from the device. It returns false without sending when no handler is
        /// attached or the handler returns null or empty. Otherwise it sends the PIN and returns
        /// true once any reply arrives, whatever its type. GetInfo and GetAdvert use a true result
        /// to resend their request.
        /// </summary>
        private bool GetPin()
        {
            if (GetDevicePin != null)
            {
                string pin = GetDevicePin();

                if (string.IsNullOrEmpty(pin))
                    return false;

                // A PIN of any length other than four is replaced by "----", so the message always
                // carries four characters; for example, "12345" is sent as "----".
                if (pin.Length < 4 || pin.Length > 4)
                    pin = "----";

                MessagePin m_pin = new MessagePin();
                m_pin.Pin = pin.ToBytes();
               
                // AnyOrInvalid accepts whatever comes back, so here only a missing reply counts as
                // failure.
                MessageHeader rsp_pin = SendMessageAndWaitReply (m_pin, MessageType.AnyOrInvalid);

                if (rsp_pin == null)
                    return false;

                return true;
            }

            return false;
        }

        /**
         * @brief Get database size and firmware version.
         */
        public MessageInfo GetInfo()
        {
            // Sends InfoReq and returns the MessageInfo reply, also storing its version in
            // Version. Returns null if no reply comes or the reply is neither Info nor PinReq.
            MessageHeader msg = new MessageHeader (MessageType.InfoReq);

            MessageHeader rsp;
            
            // The loop repeats only while the device answers with PinReq and GetPin manages to
            // send a PIN. For example, PinReq, then a PIN sent, then Info on the second pass
            // returns the info. If GetPin returns false, the loop ends and null is returned.
            do
            {
                rsp = SendMessageAndWaitReply (msg);

                if (rsp == null)
                    break;

                if (rsp.Type == MessageType.Info)
                {
                    MessageInfo rsp_obj = rsp as MessageInfo;
                    Version = rsp_obj.Version;
                    
                    return rsp_obj;
                }

            }while (rsp.Type == MessageType.PinReq && GetPin());

            return null;
        }

        public bool GetAdvert(ref bool use_main, ref bool use_page, ref string[] advert)
        {
            // Reads the advert settings into the three ref arguments and returns true; the
            // arguments are left untouched when false is returned. Follows the same PIN retry loop
            // as GetInfo.
            MessageHeader msg = new MessageHeader (MessageType.AdvertReq);

            MessageHeader rsp;
            
            do
            {
                rsp = SendMessageAndWaitReply (msg);

                if (rsp == null)
                    break;

                if (rsp.Type == MessageType.Advert)
                {
                    MessageAdvert rsp_adv = rsp as MessageAdvert;

                    // The caller's values are overwritten only on an Advert reply.
                    use_main = rsp_adv.UseAdvertMain;
                    use_page = rsp_adv.UseAdvertPage;
                    advert = rsp_adv.Advert;
                    
                    return true;
                }
                
            }while (rsp.Type == MessageType.PinReq && GetPin());
            
            return false;
        }

        public bool SetAdvert(bool use_main, bool use_page, string[] advert)
        {
            // Sends the advert settings and returns true only when an Ack reply arrives. Unlike
            // GetAdvert, a PinReq here is not answered.
            MessageAdvert adv = new MessageAdvert();

            adv.UseAdvertMain = use_main;
            adv.UseAdvertPage = use_page;
            adv.Advert = advert;

            MessageHeader rsp = SendMessageAndWaitReply (adv, MessageType.Ack);

            if (rsp == null)
                return false;

            return true;
        }


        public List<Label> GetLabels()
        {
            // Reads all labels in chunks of at most 1000. Returns null if the Info reply or any
            // chunk reply is missing, which discards whatever was already read; an empty list
            // means the device reported no labels.
            List<Label> all_labels = null;
            
            MessageHeader msg = new MessageHeader (MessageType.InfoReq);
            
            // The reply is cast directly to MessageInfo. The Info argument names the awaited reply
            // type, and the cast relies on the result being of that class or null.
            MessageInfo info_rsp = (MessageInfo)SendMessageAndWaitReply (msg, MessageType.Info);
            
            if (info_rsp == null)
                return null;
            
            all_labels = new List<Label> ();

            UInt16 start = 0;
            UInt16 remaining = info_rsp.LabelsAvailable;
            
            // Example: LabelsAvailable of 2500 requests 1000 from 0, 1000 from 1000 and 500 from
            // 2000, assuming each reply holds as many labels as asked. start and remaining advance
            // by the count actually returned.
            while (remaining > 0)
            {
                UInt16 avail = remaining;
                
                if (avail > 1000)
                    avail = 1000;
                
                MessageObjectReq req_labels = new MessageObjectReq (MessageType.LabelReq, start, avail);
                
                MessageLabels rsp = (MessageLabels)SendMessageAndWaitReply (req_labels, MessageType.Labels);
                
                if (rsp == null)
                    return null;

                // An empty reply ends the loop early and returns the labels gathered so far, so a
                // device that returns nothing cannot keep the loop going.
                if (rsp.Count == 0)
                    break;

                all_labels.AddRange (rsp.Labels);
                
                remaining -= rsp.Count;
                start += rsp.Count;
            }

            return all_labels;
        }

        public byte[] GetUpdateFirmwareMsg()
        {
            // Builds the serialized UpdateFirmware message and returns its bytes without sending
            // them; the caller transmits them itself.
            MessageHeader update = new MessageHeader (MessageType.UpdateFirmware);

            return update.Serialize ().ToArray ();
        }

        public List<Token> GetTokens()
        {
            // Reads all tokens in chunks of at most 1000, with the same null and early-end rules
            // as GetLabels.
            List<Token> all_tokens = null;
            
            MessageHeader msg = new MessageHeader (MessageType.InfoReq);

            // get information about the database
            MessageInfo info_rsp = (MessageInfo)SendMessageAndWaitReply (msg, MessageType.Info);
            
            if (info_rsp == null)
                return null;
            
            all_tokens = new List<Token> ();

            UInt16 start = 0;
            UInt16 remaining = info_rsp.TokensAvailable;
            
            while (remaining > 0)
            {
                UInt16 avail = remaining;
                
                if (avail > 1000)
                    avail = 1000;
                
                MessageObjectReq req_tokens = new MessageObjectReq (MessageType.TokenReq, start, avail);
                MessageTokens rsp = (MessageTokens)SendMessageAndWaitReply (req_tokens, MessageType.Tokens);
                
                if (rsp == null)
                    return null;

                if (rsp.Count() == 0)
                    break;

                // A reply whose Tokens is null adds nothing, but its Count still advances start
                // and remaining.
                if (rsp.Tokens != null)
                    all_tokens.AddRange (rsp.Tokens);

                remaining -= rsp.Count();
                start += rsp.Count();
            }

            return all_tokens;
        }

        public bool SetAll(List<Label> labels, List<Token> tokens)
        {
            // Replaces the device's database. It sends Clear first, then labels in batches of up
            // to 82, then tokens in batches of up to 496, and each message needs an Ack. Returns
            // false at the first missing Ack, leaving the device cleared or partly written.
            // Neither list may be null.
            MessageHeader clear = new MessageHeader (MessageType.Clear);

            MessageHeader rsp_clear = SendMessageAndWaitReply (clear, MessageType.Ack);
            
            if (rsp_clear == null)
                return false;

            int labels_count = labels.Count;
            int label_idx = 0;

            // Example: 200 labels go out as 82, 82 and 36. label_idx runs on across batches, so
            // each label is sent once and in order.
            while (labels_count > 0)
            {
                int t_count = labels_count;

                if (t_count > 82)
                    t_count = 82;

                MessageLabels l_labels = new MessageLabels();

                for (int i = 0; i < t_count; ++i)
                    l_labels.Add(labels[label_idx++]);

                MessageHeader rsp_labels = SendMessageAndWaitReply (l_labels, MessageType.Ack);

                if (rsp_labels == null)
                    return false;

                labels_count -= t_count;
            }

            int tokens_count = tokens.Count;
            int token_idx = 0;

            // Example: 1000 tokens go out as 496, 496 and 8.
            while (tokens_count > 0)
            {
                int t_count = tokens_count;

                if (t_count > 496)
                    t_count = 496;

                MessageTokens t_tokens = new MessageTokens();
                
                for (int i = 0; i < t_count; ++i)
                    t_tokens.Add(tokens[token_idx++]);

                MessageHeader rsp_tokens = SendMessageAndWaitReply (t_tokens, MessageType.Ack);

                if (rsp_tokens == null)
                    return false;

                tokens_count -= t_count;
            }

            return true;
        }

        /**
         * @arg devid Serial port identifier
         * @arg baud Comm connection bitrate
         */
        public bool Open(string devid, int baud)
        {
            // Returns the result of InitEngine for the given port and bitrate.
            return InitEngine(devid, baud);
        }

        public void Close()
        {
            CloseEngine();
        }

        /**
         * @arg src Path to file with data
         */
        public bool WriteExternalMemory(string src, ref string error)
        {
            // Copies a file into the device's external memory. The steps run in order: check the
            // link, read Info (with PIN handling through GetInfo), require firmware kVersion202,
            // clear the external memory, send the file in blocks, then send ExtDone. Each failure
            // sets error, reports it and returns false. Failures before the transfer use a message
            // box; later ones end the progress operation.
            if (!IsOpen())
            {
                error = "Device is not connected.";
                serialNotification.MessageBox(true, error);
                return false;
            }

            MessageInfo info_rsp = GetInfo ();
            
            if (info_rsp == null)
            {
                error = "Device is not responding.";
                serialNotification.MessageBox(true, error);
                return false;
            }
            
            if (info_rsp.Version != MessageInfo.FirmwareVersion.kVersion202)
            {
                error = "Device does not support this functionality.";
                serialNotification.MessageBox(true, error);
                return false;
            }

            int buff_size = info_rsp.BuffSize;

            // A BuffSize of 0 from the device means the inherited MaxMsgSize is used instead.
            if(buff_size == 0)
                buff_size = MaxMsgSize;

            // The clear request must be answered by a MessageBulkData carrying ExtDone; any other
            // reply class or control value is reported as the operation being unsupported.
            MessageBulkData msg_ctrl_report = new MessageBulkData(MessageBulkData.BulkDataType.kBulkDataExtClear);
            
            MessageHeader rsp_report = SendMessageAndWaitReply (msg_ctrl_report);
            
            if (rsp_report == null)
            {
                error = "Device is not responding.";
                serialNotification.MessageBox(true, error);
                return false;
            }
            
            if (rsp_report is MessageBulkData)
            {
                MessageBulkData rsp_report_obj = rsp_report as MessageBulkData;
                
                if (rsp_report_obj.ctrl != MessageBulkData.BulkDataType.kBulkDataExtDone)
                {
                    error = "Device does not support this operation.";
                    serialNotification.MessageBox(true, error);
                    return false;
                }
            }
            else
            {
                error = "Device does not support this operation.";
                serialNotification.MessageBox(true, error);
                return false;
            }

            byte[] data = null;

            try
            {
                // The whole file is loaded into memory before anything is sent. An empty file
                // sends no data blocks and goes straight to ExtDone.
                data = System.IO.File.ReadAllBytes (src);
            }
            catch(Exception e)
            {
                error = "Cannot open file. " + e.Message;
                serialNotification.MessageBox(true, error);
                return false;
            }

            int start = 0;
            int remaining = data.Length;
            
            // some devices may not support sending data of their buff size - reduce message size to be sure everything will be fine
            int send_buff_size = MessageBulkData.ComputeMaxDataSize (buff_size);
            // One buffer is reused and refilled for every block.
            byte[] send_buff = new byte[send_buff_size];
            
            int i = 0;
            
            // Rounds up: for example, 1000 bytes with a block size of 240 give 4 full blocks plus
            // one of 40, so 5 blocks.
            int blocks = remaining / send_buff_size;
            
            if((remaining % send_buff_size) != 0)
                blocks++;

            serialNotification.StartOperation();
            // Progress starts at 0 of blocks and advances once per acknowledged block.
            serialNotification.SetProgress(blocks, i, "sending data...");

            // send data
            while (remaining > 0)
            {
                // The last block holds only what is left, such as the 40 bytes in the example
                // above.
                int send_size = remaining > send_buff_size ? send_buff_size : remaining;
                
                Array.Copy (data, start, send_buff, 0, send_size);
                
                MessageBulkData msg_data = new MessageBulkData(MessageBulkData.BulkDataType.kBulkDataExtWrite);
                msg_data.Assign(send_buff, start, send_size);
                
                msg_ctrl_report = msg_data;

                rsp_report = SendMessageAndWaitReply (msg_ctrl_report);
                
                if (rsp_report == null)
                {
                    error = "Device is not responding.";
                    serialNotification.StopOperation(error, true);

                    return false;
                }

                if (!(rsp_report is MessageBulkData))
                {
                    error = "Problems communicating with the device.";
                    serialNotification.StopOperation(error, true);
                    
                    return false;
                }
                
                msg_data = rsp_report as MessageBulkData;
                
                // A control value of 0 is reported separately from other non-Ack values, as the
                // operation being unsupported.
                if ((byte)msg_data.ctrl == 0)
                {
                    error = "The device does not support this operation.";
                    serialNotification.StopOperation(error, true);

                    return false;
                }
                
                if (msg_data.ctrl != MessageBulkData.BulkDataType.kBulkDataAck)
                {
                    error = "The device has encountered a problem while writing data to externam memory.";
                    serialNotification.StopOperation(error, true);

                    return false;
                }

                // Both counters move only after the block's Ack, so start always points at the
                // first byte not yet confirmed.
                remaining -= send_size;
                start += send_size;

                i++;

                serialNotification.SetProgress(blocks, i, "sending data " + i + " / " + blocks);
            }

            // The closing ExtDone must be answered with an Ack. A null reply fails the is-test and
            // lands in the same error branch.
            MessageBulkData msg_ctrl_finish = new MessageBulkData(MessageBulkData.BulkDataType.kBulkDataExtDone);
            
            rsp_report = SendMessageAndWaitReply (msg_ctrl_finish);

            if (!(rsp_report is MessageBulkData) ||
                (rsp_report as MessageBulkData).ctrl != MessageBulkData.BulkDataType.kBulkDataAck)
            {
                error = "The device has encountered a problem while writing data.";
                serialNotification.StopOperation(error, true);
                return false;
            }

            // error still holds whatever the caller passed in, and the operation ends with that
            // text.
            serialNotification.StopOperation(error);
            
            return true;
        }

        /**
         * @arg id CAN id of the device
         * @arg target Targeted operational system designator FIRMWARE or BOOTLOADER
         * @arg device_target Reference to the target device class. It'll be filled with the information read
         */
        private bool DiagPingTarget(int id, TargetDevice.Target target, TargetDevice device_target)
        {
            // Probes one CAN address for a target. It first sends a debug ping, which a device
            // running firmware answers. Only when that gets no reply does it send a flash ping,
            // which a device in its bootloader answers. With a device_target it updates that entry
            // in place; without one it reports search progress and adds a new entry on success
            // only. Returns true when either ping gets the matching ping reply.
            if (device_target != null)
            {
                // Shown as failed while the ping is in progress. A reply replaces this status.
                device_target.status = TargetDevice.Status.kStatusFailed;
                serialNotification.DiagUpdateTarget(device_target);
            }
            else
                serialNotification.DiagStatus("searching " + TargetDevice.GetTargetStr(target) + " " + id + "...");

            DebugData debug = new DebugData ();
            FlashData flash = new FlashData ();

            MessageDiag msg = new MessageDiag (MessageDiag.DiagType.RawCan);

            // A reply counts only if it is a debug Ack for the ping. Any other debug reply skips
            // the flash ping and ends as failure.
            msg.SetRawCan (id, DebugData.BuildMsg(target, DebugData.Type.kDebugTypeGet, DebugData.Ctrl.kDebugCtrlPing, 0, null));
            MessageDiag rsp = (MessageDiag)SendAckedMessageAndWaitReply (msg, MessageType.Diag, CanCmdTimeout);

            if (rsp != null)
            {
                debug.Update (rsp.GetData ());

                if (debug.type == DebugData.Type.kDebugTypeAck && debug.ctrl == DebugData.Ctrl.kDebugCtrlPing)
                {
                    bool new_device = false;

                    if (device_target == null)
                    {
                        device_target = new TargetDevice();
                        new_device = true;
                    }

                    device_target.addr = rsp.GetAddr();
                    device_target.boot_version = debug.ping.boot_version;
                    device_target.fw_date = debug.ping.fw_date;
                    device_target.fw_date_raw = debug.ping.fw_date_raw;
                    device_target.hw_id = debug.ping.hw_id;
                    // Runing marks a device answering from its firmware; the flash branch below
                    // sets Boot instead.
                    device_target.status = TargetDevice.Status.kStatusRuning;
                    device_target.target = rsp.can_target;

                    if (new_device)
                        serialNotification.DiagAddTarget(device_target);
                    else
                        serialNotification.DiagUpdateTarget(device_target);

                    return true;
                }
            }
            else
            {
                // Reached only when the debug ping got no reply at all, so the device is tried
                // again through its bootloader.
                MessageDiag msg_flash = new MessageDiag (MessageDiag.DiagType.RawCan);
                
                msg_flash.SetRawCan (id, FlashData.MakePing((int)target));
                
                MessageDiag rsp_flash = (MessageDiag)SendAckedMessageAndWaitReply (msg_flash, MessageType.Diag, CanCmdTimeout);
                
                if (rsp_flash != null)
                {
                    flash.Update (rsp_flash.GetData ());
                    
                    if (flash.ctrl == FlashData.Ctrl.kFlashCtrlPingReply)
                    {
                        bool new_device = false;

                        if (device_target == null)
                        {
                            device_target = new TargetDevice();
                            new_device = true;
                        }
                        
                        device_target.addr = rsp_flash.GetAddr();
                        device_target.boot_version = flash.ping.boot_version;
                        device_target.fw_date = flash.ping.fw_date;
                        device_target.fw_date_raw = flash.ping.fw_date_raw;
                        device_target.hw_id = flash.ping.hw_id;
                        device_target.status = TargetDevice.Status.kStatusBoot;
                        device_target.target = rsp_flash.can_target;

                        if (new_device)
                            serialNotification.DiagAddTarget(device_target);
                        else
                            serialNotification.DiagUpdateTarget(device_target);

                        return true;
                    }
                }
            }

            // A failure leaves an existing entry at Failed. A new search that found nothing
            // reports nothing.
            if (device_target != null)
            {
                device_target.status = TargetDevice.Status.kStatusFailed;
                serialNotification.DiagUpdateTarget(device_target);
            }

            return false;
        }

        public void DiagBroadcastBoot()
        {
            // Repeatedly sends a boot command to address 0 and reports each answering device
            // through DiagUpdateTarget. The loop's only exit is diagCancel becoming true, so it
            // runs until DiagCancelOperation is called from elsewhere. The check comes after each
            // send, so at least one command always goes out.
            FlashData flash = new FlashData ();
            
            serialNotification.DiagStatus("resetting all devices... ");

            do
            {
                MessageDiag msg_flash = new MessageDiag (MessageDiag.DiagType.RawCan);
                
                // Uses address 0 and MakeBoot(0), unlike DiagRebootDevice, which passes the
                // device's own address and target.
                msg_flash.SetRawCan (0, FlashData.MakeBoot(0));

                MessageDiag rsp_flash = (MessageDiag)SendAckedMessageAndWaitReply (msg_flash, MessageType.Diag, CanCmdTimeout);
                
                if (rsp_flash != null)
                {
                    flash.Update (rsp_flash.GetData ());
                    
                    if (flash.ctrl == FlashData.Ctrl.kFlashCtrlPingReply)
                    {
                        TargetDevice device = new TargetDevice();
                        
                        device.addr = rsp_flash.GetAddr();
                        device.boot_version = flash.ping.boot_version;
                        device.fw_date = flash.ping.fw_date;
                        device.fw_date_raw = flash.ping.fw_date_raw;
                        device.hw_id = flash.ping.hw_id;
                        device.status = TargetDevice.Status.kStatusBoot;
                        device.target = rsp_flash.can_target;
                        
                        serialNotification.DiagUpdateTarget(device);
                    }
                }
            }
            while (!diagCancel);
        }

        public void DiagPingTargetRange(int start, int stop, TargetDevice.Target target)
        {
            // Pings every address from start to stop, both included; for example, 1 to 3 pings 1,
            // 2 and 3. Cancellation is checked after each ping, and a start greater than stop
            // pings nothing.
            for (int i = start; i <= stop; ++i)
            {
                DiagPingTarget (i, target, null);

                if (diagCancel)
                    return;
            }
        }

        /**
         * @arg list A dictionary of CAN devices to be scanned. Each device is assigned to key=TargetDevice.Target, value.key=start, value.value=stop
         * @remark if list is null, then reset all connected devices
         */
        public void DiagPingAll(Dictionary<int, KeyValuePair<int, int>> list)
        {
            // Cleared here so that a cancel left over from an earlier run does not stop this one
            // at once.
            diagCancel = false;

            serialNotification.DiagStartScan();

            // A null list switches from scanning ranges to the endless reset broadcast, which
            // returns only after a cancel.
            if (list != null)
            {
                foreach (KeyValuePair<int, KeyValuePair<int, int>> range in list)
                {
                    // Each key is a target value, narrowed to a byte before the cast; the value
                    // pair holds the first and last address.
                    DiagPingTargetRange(range.Value.Key, range.Value.Value, (TargetDevice.Target)(byte)range.Key);
                    
                    if (diagCancel)
                        break;
                }
            }
            else
                DiagBroadcastBoot();

            // DiagStopScan is reported after either path, including after a cancel.
            serialNotification.DiagStopScan();
        }

        public void DiagUpdateFirmware(List<TargetDevice> list, HexUpdate hex)
        {
            // Flashes one image into every listed device in phases. It reboots each device into
            // its bootloader, tells each to accept an update, streams the image, has each device
            // check its CRC, then starts the devices that passed and pings them again. A failure
            // in the first two phases or in streaming ends the whole run with
            // DiagStopUpdate(false). From the check onwards, failed devices are dropped and the
            // rest carry on.
            serialNotification.StartOperation();

            int i = 0;
            // The first two phases take one progress step per device each, numbered by the shared
            // counter i; for example, 3 devices give 6 steps.
            int total_steps = list.Count * 2;
            
            FlashData flash = new FlashData ();
            
            serialNotification.DiagStartUpdate ();

            foreach (TargetDevice device in list)
            {
                serialNotification.SetProgress(total_steps, i++, "restarting " + TargetDevice.GetTargetStr(device.target) + " " + device.addr + " ...");

                // Every device must be in its bootloader before any update command goes out. One
                // that stays silent through the retries in DiagRebootDevice stops the run.
                if (!DiagRebootDevice (device))
                {
                    serialNotification.StopOperation(TargetDevice.GetTargetStr(device.target) + " " + device.addr + " is not responding on reboot call...", true);
                    serialNotification.DiagStopUpdate(false);

                    return;
                }
            }

            foreach (TargetDevice device in list)
            {
                serialNotification.SetProgress(total_steps, i++, "starting update for " + TargetDevice.GetTargetStr(device.target) + " " + device.addr + " ...");

                MessageDiag msg_update = new MessageDiag (MessageDiag.DiagType.RawCan);
                msg_update.SetRawCan (device.addr, FlashData.MakeUpdate((int)device.target, hex.HwId));
                
                MessageDiag rsp_update = (MessageDiag)SendAckedMessageAndWaitReply (msg_update, MessageType.Diag, CanCmdTimeout);
                
                if (rsp_update != null)
                {
                    flash.Update (rsp_update.GetData ());
                    
                    if (flash.ctrl == FlashData.Ctrl.kFlashCtrlAck)
                    {
                        device.status = TargetDevice.Status.kStatusFlashing;
                        serialNotification.DiagUpdateTarget(device);
                        continue;
                    }
                }

                // A device that refuses the update ends the run after the others may already be in
                // flashing state.
                serialNotification.StopOperation(TargetDevice.GetTargetStr(device.target) + " " + device.addr + " is not responding for update...", true);
                serialNotification.DiagStopUpdate(false);

                return;
            }

            // Sector count of Size rounded up, less the sectors before StartAddr. Example with a
            // sector size of 64, Size 1000 and StartAddr 128: 16 sectors and flash_sector 2, so 14
            // packets to send.
            int remaining_packets = (hex.Code.Size + HexUpdate.DefaultSectorSize - 1) / HexUpdate.DefaultSectorSize;
            int flash_sector = hex.Code.StartAddr / HexUpdate.DefaultSectorSize;
            remaining_packets -= flash_sector;

            int restarts = 0;

            byte[] temp_buff = new byte[192];      // 3 x 64 bytes - 64 bytes being the size of a FLASH sector
            int flash_packets = 0;

            // restarts counts consecutive failed sends. An accepted reply resets it to 0, so the
            // loop gives up after 10 failures in a row, and it ends normally once flash_packets
            // reaches remaining_packets.
            while (restarts < 10 && flash_packets < remaining_packets)
            {
                if (restarts == 0)
                    serialNotification.SetProgress(remaining_packets, flash_packets, "sending data " + flash_packets + " / " + remaining_packets);
                else
                    serialNotification.SetProgress(remaining_packets, flash_packets, "sending data " + flash_packets + " / " + remaining_packets + ", retry " + restarts);

                // At most three sectors go into each message, which is the size of temp_buff; the
                // 14 packets in the example go out as 3, 3, 3, 3 and 2.
                int send_packets = remaining_packets - flash_packets;

                if (send_packets > 3)
                    send_packets = 3;

                int offset = (flash_sector + flash_packets) * HexUpdate.DefaultSectorSize;

                // copy memory sector to temporary buffer
                Array.Copy (hex.Code.Flash, offset, temp_buff, 0, send_packets * HexUpdate.DefaultSectorSize);

                // add a data message
                MessageDiag msg_data = new MessageDiag (MessageDiag.DiagType.RawCan);
                // The message carries the first sector number and the byte count. flash_packets
                // does not move on a failure, so a resend repeats the same sectors.
                msg_data.SetFlashSector(0, flash_sector + flash_packets, send_packets * HexUpdate.DefaultSectorSize, temp_buff);
                
                // This send waits 2000 instead of CanCmdTimeout.
                MessageDiag rsp_data = (MessageDiag)SendAckedMessageAndWaitReply(msg_data, MessageType.Diag, 2000);
                
                if (rsp_data != null)
                {
                    flash.Update (rsp_data.GetData ());
                    
                    // Only a reply whose control is kFlashCtrlTimeout moves the transfer forward.
                    // Any other reply counts as a failed attempt, just like no reply, and the same
                    // sectors are sent again.
                    if (flash.ctrl == FlashData.Ctrl.kFlashCtrlTimeout)
                    {
                        restarts = 0;
                        flash_packets += send_packets;
                        continue;
                    }

                    restarts++;
                    
                    rsp_data.GetAddr();
                    
                    continue;
                }
                
                restarts++;
            }

            // A finished transfer always leaves restarts at 0, because its last send reset it. A
            // nonzero value means the loop stopped after 10 failures.
            if (restarts > 0)
            {
                serialNotification.StopOperation("Communication problems. Check lines and try again.", true);
                serialNotification.DiagStopUpdate(false);
                return;
            }

            // The CRC covers exactly the bytes that were streamed: it starts at the first sector
            // sent and runs for remaining_packets sectors. Each device is asked to check its flash
            // against this value.
            UInt16 i_crc = hex.Code.Flash.Crc16 (flash_sector * HexUpdate.DefaultSectorSize, remaining_packets * HexUpdate.DefaultSectorSize);
            
            // Progress restarts for the check and start phases, again with two steps per device,
            // and i is shared across both loops.
            i = 0;
            total_steps = list.Count * 2;

            // Collects the devices that confirmed the CRC; only these are started and verified.
            List<TargetDevice> remaining = new List<TargetDevice> ();

            foreach (TargetDevice device in list)
            {
                
                serialNotification.SetProgress(total_steps, i++, "checking " + TargetDevice.GetTargetStr(device.target) + " " + device.addr + " ...");

                MessageDiag msg_check = new MessageDiag (MessageDiag.DiagType.RawCan);
                msg_check.SetRawCan (device.addr, FlashData.MakeCheck((int)device.target, i_crc));
                
                // Failed is the status when no reply comes. Any reply replaces it with Success or
                // CrcFail.
                device.status = TargetDevice.Status.kStatusFailed;

                MessageDiag rsp_check = (MessageDiag)SendAckedMessageAndWaitReply (msg_check, MessageType.Diag, CanCmdTimeout);
                
                if (rsp_check != null)
                {
                    flash.Update (rsp_check.GetData ());
                    
                    if (flash.ctrl == FlashData.Ctrl.kFlashCtrlAck)
                    {
                        remaining.Add (device);
                        device.status = TargetDevice.Status.kStatusSuccess;
                    }
                    else
                        device.status = TargetDevice.Status.kStatusCrcFail;
                }

                serialNotification.DiagUpdateTarget(device);
            }

            // If no device confirmed the CRC, the run ends as failed without starting any device.
            if (remaining.Count == 0)
            {
                serialNotification.StopOperation("Flashing failed for all devices.", true);
                serialNotification.DiagStopUpdate(false);
                return;
            }

            foreach (TargetDevice device in remaining)
            {
                serialNotification.SetProgress(total_steps, i++, "starting " + TargetDevice.GetTargetStr(device.target) + " " + device.addr + " ...");
                DiagStartDevice (device);
            }

            // The verify phase has its own progress of one step per listed device, though only the
            // devices in remaining are pinged.
            total_steps = list.Count;
            i = 0;

            serialNotification.SetProgress(total_steps, i, "waiting for reboot...");
            // Gives the started devices time to boot their firmware before the verification pings.
            Thread.Sleep (2000);

            foreach (TargetDevice device in remaining)
            {
                serialNotification.SetProgress(total_steps, i++, "verifying " + TargetDevice.GetTargetStr(device.target) + " " + device.addr + " ...");
                // The ping updates each entry to Runing or Boot, or to Failed when the device does
                // not answer.
                DiagPingTarget(device.addr, device.target, device);
            }

            // A partial success still ends with DiagStopUpdate(true); only the message tells it
            // apart from full success.
            if (remaining.Count == list.Count)
                serialNotification.StopOperation("");
            else
                serialNotification.StopOperation("Not all devices were successfully updated.");

            serialNotification.DiagStopUpdate(true);
        }
        
        /**
         * @brief instruct device to go to hold state by restarting it into bootloader
         * @return returns true if device is in hold state
         */
        public bool DiagRebootDevice(TargetDevice device)
        {
            // Marks the device Restarting, then sends the boot command up to three times in total
            // while no reply arrives. Success needs a flash ping reply, meaning the device
            // answered from its bootloader; the device then ends at Boot, otherwise at Failed.
            device.status = TargetDevice.Status.kStatusRestarting;
            serialNotification.DiagUpdateTarget(device);

            MessageDiag msg_flash = new MessageDiag (MessageDiag.DiagType.RawCan);
            msg_flash.SetRawCan (device.addr, FlashData.MakeBoot((int)device.target));
            
            MessageDiag rsp_flash = (MessageDiag)SendAckedMessageAndWaitReply (msg_flash, MessageType.Diag, CanCmdTimeout);
            
            // retry 2-times if no response
            if (rsp_flash == null)
            {
                // NextSeq is called on the same message before each resend.
                msg_flash.NextSeq();
                rsp_flash = (MessageDiag)SendAckedMessageAndWaitReply (msg_flash, MessageType.Diag, CanCmdTimeout);
            }
            
            if (rsp_flash == null)
            {
                msg_flash.NextSeq();
                rsp_flash = (MessageDiag)SendAckedMessageAndWaitReply (msg_flash, MessageType.Diag, CanCmdTimeout);
            }

            FlashData flash = new FlashData ();
            
            if (rsp_flash != null)
            {
                flash.Update (rsp_flash.GetData ());
                
                if (flash.ctrl == FlashData.Ctrl.kFlashCtrlPingReply)
                {
                    device.status = TargetDevice.Status.kStatusBoot;
                    serialNotification.DiagUpdateTarget(device);
                    return true;
                }
            }

            device.status = TargetDevice.Status.kStatusFailed;
            serialNotification.DiagUpdateTarget(device);

            return false;
        }

        /**
         * @brief instruct device to start its firmware
         * \remark device must be in hold state (may be achieved by calling DiagRebootDevice earlier)
         * @return returns true if device started its firmware
         */
        public bool DiagStartDevice(TargetDevice device)
        {
            // Sends the run command to the device's address and target. The result reflects only
            // the device's Ack; DiagPingTarget can later show what the device actually reports.
            MessageDiag msg_flash = new MessageDiag (MessageDiag.DiagType.RawCan);
            
            msg_flash.SetRawCan (device.addr, FlashData.MakeRun((int)device.target));
            
            FlashData flash = new FlashData ();

            // Failed stays as the status unless the device acknowledges the run command.
            device.status = TargetDevice.Status.kStatusFailed;
            serialNotification.DiagUpdateTarget(device);

            MessageDiag rsp_flash = (MessageDiag)SendAckedMessageAndWaitReply (msg_flash, MessageType.Diag, CanCmdTimeout);
            
            if (rsp_flash != null)
            {
                flash.Update (rsp_flash.GetData ());
                
                if (flash.ctrl == FlashData.Ctrl.kFlashCtrlAck)
                {
                    device.status = TargetDevice.Status.kStatusStartup;
                    serialNotification.DiagUpdateTarget(device);
                }
            }
            
            // True only when the Ack above set the status to Startup.
            return device.status == TargetDevice.Status.kStatusStartup;
        }

        public void DiagDeviceRequestList(TargetDevice device, List<Dictionary<string, object>> attrs)
        {
            // Runs DiagDeviceRequest for each attribute dictionary in order, and each call fills
            // its dictionary in place. The individual results are ignored.
            attrs.ForEach(x => DiagDeviceRequest(device, x));
        }

        private void DiagReadAttr(Dictionary<string, object> attrs, byte[] payload)
        {
            // Decodes an attribute value from the reply payload and stores it as text under
            // "value". Only dictionaries whose "type" is "attr" are decoded. A null payload, as
            // left when no Ack came for a get, leaves the dictionary unchanged.
            if (payload == null)
                return;

            // transaction@invoke, type@cmd
            // have no any result to process

            if ((string)attrs["type"] == "attr")
            {
                // The value starts at index 1 of the payload, or at index 2 when "reqctrlex" is
                // present.
                int val_offset = 1;

                if (attrs.ContainsKey("reqctrlex"))
                    val_offset++;

                int res = 0;

                // Decodes little-endian by "valtype": for ushort, bytes 0x34 and 0x12 at the value
                // offset give 0x1234, which is 4660. Any other valtype leaves res at 0, and a uint
                // with its top bit set becomes a negative int.
                if (attrs["valtype"] == typeof (byte))
                    res = payload[val_offset + 0];
                else if (attrs["valtype"] == typeof (ushort))
                    res = payload[val_offset + 0] | (payload[val_offset + 1] << 8);
                else if (attrs["valtype"] == typeof (uint))
                    res = payload[val_offset + 0] | (payload[val_offset + 1] << 8) | (payload[val_offset + 2] << 16) | (payload[val_offset + 3] << 24);

                string s_res = res.ToString ();

                // valfloat scales the raw number, so 4660 with 0.1 gives about 466. The mapping
                // below looks up this scaled text.
                if (attrs.ContainsKey ("valfloat"))
                {
                    float coef = (float) attrs["valfloat"];
                    s_res = (res * coef).ToString ();
                }

                // The text forms are alternatives tried in this order: valmap, then valcall, then
                // valhex, and only the first key present applies. A valmap with no matching "val:"
                // entry keeps the number; for example, 3 is looked up as "val:3".
                if (attrs.ContainsKey("valmap"))
                {
                    string key = "val:" + s_res;

                    if (attrs.ContainsKey(key))
                        s_res = (string)attrs[key];
                }
                else if (attrs.ContainsKey("valcall"))
                {
                    DebugData.IntToStrCallback callback = (DebugData.IntToStrCallback)attrs["valcall"];
                    s_res = callback(res);
                }
                else if (attrs.ContainsKey("valhex"))
                    s_res = res.ToString ((string)attrs["valhex"]);

                // The suffix is added after whichever conversion above applied.
                if (attrs.ContainsKey("valsufix"))
                    s_res = s_res + attrs["valsufix"];

                attrs["value"] = s_res;
            }
        }

        private void DiagWriteAttr(Dictionary<string, object> attrs, out byte[] payload)
        {
            // Encodes the string under "value" into a 5-byte little-endian payload according to
            // "valtype". When "reqctrlex" is present, the first byte is skipped and left zero. A
            // value that fails to parse, or an unknown valtype, leaves the payload all zero.
            // "value" must be a string for every listed type.
            payload = new byte[5];

            int new_val = 0;

            int next_off = 0;

            if (attrs.ContainsKey("reqctrlex"))
                next_off++;

            if (attrs["valtype"] == typeof (byte))
            {
                if (int.TryParse((string)attrs["value"], out new_val))
                    payload[next_off++] = (byte)new_val;
            }
            else if (attrs["valtype"] == typeof (ushort))
            {
                if (int.TryParse((string)attrs["value"], out new_val))
                {
                    // Example: "4660" gives 0x34 and then 0x12.
                    payload[next_off++] = (byte)(new_val & 0xFF);
                    payload[next_off++] = (byte)(new_val >> 8);
                }
            }
            else if (attrs["valtype"] == typeof (uint))
            {
                if (int.TryParse((string)attrs["value"], out new_val))
                {
                    payload[next_off++] = (byte)(new_val & 0xFF);
                    payload[next_off++] = (byte)(new_val >> 8);
                    payload[next_off++] = (byte)(new_val >> 16);
                    payload[next_off++] = (byte)(new_val >> 24);
                }
            }
            else if (attrs["valtype"] == typeof (char[]))
            {
                // For char[], at most four characters are taken and each is narrowed to a byte;
                // "AB" fills two bytes and leaves the rest zero.
                string val = (string)attrs["value"];

                if (val.Length > 4)
                    val = val.Substring(0, 4);

                while (val.Length > 0)
                {
                    payload[next_off++] = (byte)val[0];

                    val = val.Remove(0, 1);
                }
            }
        }

        /**
         * @arg device Destination device
         * @arg attrs optional dictionary of attributes, that are to be written/requested. Should not use ctrl and payload dictionary fields, using specialized fields as 'type', 'reqtype' and 'reqctrl' (or their set alternatives)
         * @arg type If attrs is null, the value is used instead as debug type to send
         * @arg ctrl If attrs is null, the value is used instead as debug ctrl to send
         * 
         * @return true if command is processed ok, false overwise
         */
        public bool DiagDeviceRequest(TargetDevice device, Dictionary<string, object> attrs, DebugData.Type type = DebugData.Type.kDebugTypeInvalid, DebugData.Ctrl ctrl = DebugData.Ctrl.kDebugCtrlUnknown)
        {
            // Sends one debug request to a device and reads the reply. With attrs, the control
            // comes from "reqctrl", and the type comes from "reqtype" or "reqset" depending on
            // "transaction" and "type". Without attrs, the type and ctrl arguments are sent as
            // given. Returns true only when the device acks the same control.
            if (diagRunning)
                return false;

            diagRunning = true;

            // The Requesting status is shown even for dictionaries that are rejected below without
            // sending.
            device.status = TargetDevice.Status.kStatusRequesting;
            serialNotification.DiagUpdateTarget(device);

            bool ret = false;

            DebugData debug = new DebugData ();

            byte[] payload = null;
            
            int ctrl_ex_offset = 0;

            if (attrs != null)
            {
                // Both "reqctrl" and "transaction" must be present whenever attrs is given,
                // because both are read with the indexer.
                ctrl = (DebugData.Ctrl)attrs["reqctrl"];

                if (attrs.ContainsKey("reqctrlex"))
                    ctrl_ex_offset = (int)attrs["reqctrlex"];

                // A get sends no payload, while set and cmd encode "value" with DiagWriteAttr. A
                // dictionary that is neither get, set nor of type cmd returns false without
                // sending anything.
                if ((string)attrs["transaction"] == "get")
                {
                    type = (DebugData.Type)attrs["reqtype"];
                }
                else if ((string)attrs["transaction"] == "set")
                {
                    type = (DebugData.Type)attrs["reqset"];
                    DiagWriteAttr(attrs, out payload);
                }
                else if ((string)attrs["type"] == "cmd")
                {
                    type = (DebugData.Type)attrs["reqtype"];
                    DiagWriteAttr(attrs, out payload);
                }
                else
                {
                    diagRunning = false;
                    return ret;
                }
            }
            
            // resp starts as Invalid so the caller can see that no reply came; a reply replaces it
            // with the received type.
            if (attrs != null)
                attrs["resp"] = DebugData.Type.kDebugTypeInvalid;

            MessageDiag msg_flash = new MessageDiag (MessageDiag.DiagType.RawCan);
           
            msg_flash.SetRawCan (device.addr, DebugData.BuildMsg(device.target, type, ctrl, ctrl_ex_offset, payload));

            MessageDiag rsp_flash = (MessageDiag)SendAckedMessageAndWaitReply (msg_flash, MessageType.Diag, CanCmdTimeout);
            
            if (rsp_flash != null)
            {
                debug.Update (rsp_flash.GetData ());

                if (attrs != null)
                    attrs["resp"] = debug.type;
                
                // An Ack for a different control is treated like an unknown reply.
                if (debug.type == DebugData.Type.kDebugTypeAck && debug.ctrl == ctrl)
                {
                    // On an Ack, the payload is replaced by six bytes of reply data starting at
                    // index 2, which DiagReadAttr decodes. For a get without an Ack, the payload
                    // stays null and nothing is decoded.
                    payload = new byte[6];

                    Array.Copy (rsp_flash.GetData (), 2, payload, 0, payload.Length);

                    device.status = TargetDevice.Status.kStatusRuning;
                    ret = true;
                }
                else if (debug.type == DebugData.Type.kDebugTypeUnsupported)
                    device.status = TargetDevice.Status.kStatusUnsupported;
                else
                    device.status = TargetDevice.Status.kStatusUnknown;
            }
            else
                device.status = TargetDevice.Status.kStatusFailed;

            // A status of Unsupported or Unknown is shown once and then reset to Runing, so the
            // device stays usable in the list.
            if (device.status != TargetDevice.Status.kStatusFailed &&
                device.status != TargetDevice.Status.kStatusRuning)
            {
                serialNotification.DiagUpdateTarget(device);
                device.status = TargetDevice.Status.kStatusRuning;
            }
            
            // Set transactions are not read back; get and cmd dictionaries are decoded and passed
            // to DiagUpdateAttr.
            if (attrs != null && (string)attrs["transaction"] != "set")
            {
                DiagReadAttr(attrs, payload);
                
                serialNotification.DiagUpdateAttr(attrs);
            }
            
            // The final status is reported and the flag is cleared before returning.
            serialNotification.DiagUpdateTarget(device);

            diagRunning = false;
            return ret;
        }

        /**
         * @arg cmd Command to be ordered on targeted devices
         * @arg list List of targeted devices
         */
        public void DiagTargetCtrl(TargetDevice.Command cmd, List<TargetDevice> list)
        {
            DebugData debug = new DebugData ();
            FlashData flash = new FlashData ();
            
            // Applies one command to each listed device in turn. The results of the individual
            // calls are not collected; the outcome shows only in the device statuses.
            switch (cmd)
            {
                case TargetDevice.Command.kCommandIdentify:
                {
                    // Identify sends an Invoke request without attrs, so no attribute is decoded.
                    foreach (TargetDevice device in list)
                        DiagDeviceRequest(device, null, DebugData.Type.kDebugTypeInvoke, DebugData.Ctrl.kDebugCtrlIdentify);
                    
                    break;
                }
                case TargetDevice.Command.kCommandStart:
                {
                    foreach (TargetDevice device in list)
                        DiagStartDevice(device);
                    
                    // Start runs all devices first and waits for them to boot. It then pings each
                    // one to replace Startup with the state the device actually reports.
                    Thread.Sleep (2000);
                    
                    foreach (TargetDevice device in list)
                        DiagPingTarget(device.addr, device.target, device);

                    break;
                }
                case TargetDevice.Command.kCommandReboot:
                {
                    foreach (TargetDevice device in list)
                        DiagRebootDevice(device);
                    
                    break;
                }
                
                case TargetDevice.Command.kCommandPing:
                {
                    foreach (TargetDevice device in list)
                        DiagPingTarget(device.addr, device.target, device);
                    
                    break;
                }
                
                // Any other command does nothing.
                default:
                    break;
                
            }
        }

        public void DiagCancelOperation()
        {
            // Only sets the flag. A running scan stops at its next check, after the ping or boot
            // command in progress finishes, and DiagUpdateFirmware never reads the flag.
            diagCancel = true;
        }

        public List<Dictionary<string, object>> DiagGetTargetAttrs(TargetDevice.Target target)
        {
            // Returns DebugData's attribute list for the target unchanged.
            return DebugData.GetTargetAttrs (target);
        }
    }
}
