/*
 * Gives the rest of the program a single device API on top of NetworkService. Each public method
 * builds a request message, sends it with SendMessageAndWaitReply and turns the queued reply into
 * results. The constructor fills msgTypes so the reader thread knows which class to decode each
 * incoming type into. Info and advert queries answer a PIN challenge by raising GetDevicePin,
 * sending the PIN and resending the request. Labels and tokens move in fixed-size pages. Open must
 * succeed before any request, because every request travels over the serial link that InitEngine
 * starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Network
{
    public class NetworkManager : NetworkService
    {
        private static volatile NetworkManager instance;
        private static object syncRoot = new Object();

        public MessageInfo.FirmwareVersion Version;
        public delegate string GetDevicePinDelegate();

        VirtualSerialPort serialPort = new VirtualSerialPort();

        /// <summary>
        /// A received type missing from this table is logged and dropped by ReceiveMessage, so a
        /// reply can only be awaited if its type is registered here. Ack and PinReq carry no body
        /// and decode as a bare header.
        /// </summary>
        protected NetworkManager()
        {
            // Register message types and associated handlers
            msgTypes.Add(MessageType.Ack, typeof(MessageHeader));
            msgTypes.Add(MessageType.Info, typeof(MessageInfo));
            msgTypes.Add(MessageType.Labels, typeof(MessageLabels));
            msgTypes.Add(MessageType.Tokens, typeof(MessageTokens));
            msgTypes.Add(MessageType.Advert, typeof(MessageAdvert));
            msgTypes.Add(MessageType.PinReq, typeof(MessageHeader));
        }

        public List<string> EnumDevices()
        {
            return VirtualSerialPort.EnumDevices().ToList();
        }

        /// <summary>
        /// Double-checked locking: the volatile field lets later callers skip the lock. The second
        /// null test under the lock stops two first callers that race each other from building two
        /// instances.
        /// </summary>
        public static NetworkManager Instance()
        {
            if (instance == null)
            {
                lock (syncRoot)
                {
                    if (instance == null)
                    {
                        instance = new NetworkManager();
                    }
                }
            }

            return instance;
        }

        public event GetDevicePinDelegate GetDevicePin;

        /// <summary>
        /// Returns false when no handler is attached, when the handler returns null or empty, or
        /// when no reply arrives after the retries. A PIN of any length other than 4 is replaced by
        /// "----" before sending, so "12345" goes out as "----". With several subscribers, invoking
        /// the event yields only the last handler's return value.
        /// </summary>
        private bool GetPin()
        {
            var proc = GetDevicePin;
            if (proc != null)
            {
                var pin = proc();
                if (String.IsNullOrEmpty(pin))
                    return false;

                if ((pin.Length < 4) || (pin.Length > 4))
                    pin = "----";

                var msg = new MessagePin();

                msg.Pin = pin.ToBytes();

                var res = SendMessageAndWaitReply(msg, MessageType.AnyOrInvalid);

                if (res == null)
                    return false;

                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Get device info from device and return it to the caller
        /// </summary>
        /// <returns>Message info, or null on failure</returns>
        public MessageInfo GetInfo()
        {
            // The same message object is resent after a PIN login, so the retry carries the
            // sequence number assigned when it was constructed.
            var msg = new MessageHeader(MessageType.InfoReq);

            while (true)
            {
                var rply = SendMessageAndWaitReply(msg, MessageType.AnyOrInvalid);

                if (rply == null)
                    break;

                if (rply.Type == MessageType.Info)
                {
                    var nfo = rply as MessageInfo;
                    Version = nfo.Version;

                    return nfo;
                }

                // Any reply other than Info or PinReq ends the loop with null. A PinReq repeats
                // the request only if GetPin reports success, so the loop runs for as long as the
                // device keeps asking and the handler keeps supplying a PIN.
                if (rply.Type != MessageType.PinReq)
                    break;

                if (!GetPin())
                    break;

                // Login ok, resend the request
            }

            return null;
        }

        /// <summary>
        /// Follows the same PIN-retry pattern as GetInfo. The ref arguments are written only when
        /// an Advert reply arrives, so on false they keep the caller's values.
        /// </summary>
        public bool GetAdvert(ref bool use_main, ref bool use_page, ref string[] advert)
        {
            var msg = new MessageHeader(MessageType.AdvertReq);

            while (true)
            {
                var rply = SendMessageAndWaitReply(msg, MessageType.AnyOrInvalid);

                if (rply == null)
                    break;

                if (rply.Type == MessageType.Advert)
                {
                    var adv = rply as MessageAdvert;
                    use_main = adv.UseAdvertMain;
                    use_page = adv.UseAdvertPage;
                    advert = adv.Advert;
                    return true;
                }

                if (rply.Type != MessageType.PinReq)
                    break;

                if (!GetPin())
                    break;

                // Login ok, resend the request
            }

            return false;
        }

        public bool SetAdvert(bool use_main, bool use_page, string[] advert)
        {
            var msg = new MessageAdvert();

            msg.UseAdvertMain = use_main;
            msg.UseAdvertPage = use_page;
            msg.Advert = advert;

            // Uses the default reply type, so success means an Ack arrived within the retries.
            var res = SendMessageAndWaitReply(msg);
            return (res != null);

        }

        /// <summary>
        /// Reads LabelsAvailable from a fresh Info reply, then requests labels in pages of at most
        /// 1000 from index, advancing by the count actually returned. For 2500 labels with full
        /// replies the requests are (0,1000), (1000,1000) and (2000,500). A missing reply returns
        /// null and discards pages already read. An empty page stops early and returns what was
        /// gathered.
        /// </summary>
        public List<Label> GetLabels()
        {
            List<Label> labels = null;

            var getInfo = new MessageHeader(MessageType.InfoReq);

            var info = (MessageInfo)SendMessageAndWaitReply(getInfo, MessageType.Info);
            if (info == null)
                return null;

            // Get labels
            labels = new List<Label>();
            ushort index = 0;

            var labelCount = info.LabelsAvailable;
            var hasMore = labelCount > 0;

            while (hasMore)
            {
                var count = labelCount;
                if (count > 1000)
                    count = 1000;

                var getlbls = new MessageObjectReq(MessageType.LabelReq, index, count);
                var gotlbls = (MessageLabels)SendMessageAndWaitReply(getlbls, MessageType.Labels);
                if (gotlbls == null)
                    return null;

                if (gotlbls.Count == 0)
                    break;

                labels.AddRange(gotlbls.Labels);
                labelCount -= gotlbls.Count;
                index += gotlbls.Count;
                hasMore = labelCount != 0;
            }

            return labels;
        }

        /// <summary>
        /// Pages the same way as GetLabels. A page whose Tokens is null adds nothing but still
        /// advances the index and reduces the remaining count by its Count().
        /// </summary>
        public List<Token> GetTokens()
        {
            List<Token> tokens = null;

            // Query device
            var msg = new MessageHeader(MessageType.InfoReq);

            var info = (MessageInfo)SendMessageAndWaitReply(msg, MessageType.Info);
            if (info == null)
                return null;

            // Get tokens
            tokens = new List<Token>();
            ushort idx = 0;
            var lcount = info.TokensAvailable;
            var more = lcount > 0;

            while (more)
            {
                var count = lcount;
                if (count > 1000)
                    count = 1000;

                var diftoks = new MessageObjectReq(MessageType.TokenReq, idx, count);
                var moretoks = (MessageTokens)SendMessageAndWaitReply(diftoks, MessageType.Tokens);
                if (moretoks == null)
                    return null;

                if (moretoks.Count() == 0)
                    break;

                if (moretoks.Tokens != null)
                {
                    tokens.AddRange(moretoks.Tokens);
                }

                lcount -= moretoks.Count();
                idx += moretoks.Count();
                more = lcount != 0;
            }

            return tokens;
        }

        /// <summary>
        /// Clears the device and waits for an Ack. It then sends labels in chunks of 82 and tokens
        /// in chunks of 496, and each chunk needs its own Ack; 200 labels go as 82, 82, 36. A
        /// failure after the clear returns false and leaves the device holding only the chunks
        /// already acknowledged. Both lists must be non-null.
        /// </summary>
        public bool SetAll(List<Label> labels, List<Token> tokens)
        {
            // Clear existing setup
            var msg = new MessageHeader(MessageType.Clear);

            var info = SendMessageAndWaitReply(msg, MessageType.Ack);
            if (info == null)
                return false;

            // Send set labels

            int lcount = labels.Count;
            int lcind = 0;

            while (lcount > 0)
            {
                int count = lcount;
                if (count > 82)
                    count = 82;

                var setlbls = new MessageLabels();
                for (var i = 0; i < count; i++)
                    setlbls.Add(labels[lcind++]);
                var lblrply = SendMessageAndWaitReply(setlbls, MessageType.Ack);
                if (lblrply == null)
                    return false;

                lcount -= count;
            }

            // Send set tokens
            int tcount = tokens.Count;
            int tcind = 0;

            while (tcount > 0)
            {
                var count = tcount;
                if (count > 496)
                    count = 496;

                var toks = new MessageTokens();

                for (var i = 0; i < count; i++)
                    toks.Add(tokens[tcind++]);

                var tokrply = SendMessageAndWaitReply(toks, MessageType.Ack);
                if (tokrply == null)
                    return false;

                tcount -= count;
            }

            return true;
        }

        /// <summary>
        /// Passes straight to InitEngine, which also stops any earlier session. devid may be an
        /// entry from EnumDevices, because the port name is cut at its first space.
        /// </summary>
        public bool Open(string devid, int baud)
        {
            return InitEngine(devid, baud);
        }

        public void Close()
        {
            CloseEngine();
        }
    }
}
