/*
 * Bridges the application to an intercom device. It reads and writes the device's label list,
 * token list and optional advert text as a Bloc, and it stores a Bloc either as XML or in a binary
 * .mss layout. It also opens firmware from plain .hex or AES-encrypted .efw files, and it forwards
 * audio and diagnostic calls. Device traffic goes through IntercomManager, while flashing goes
 * through SerialUpdateManager after the intercom link is closed. DeviceInfo is filled by GetInfo
 * after Connect and cleared by Disconnect; through HaveAdvert it decides whether Read and Write
 * touch the advert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using MellaLor;
using System.Security.Cryptography;
using SynoTro;
using SynoTro.Prototype;
using DalviLin.Data;
using System.Xml.Serialization;
using DalviLin.Tools;
using TorlaNo;

namespace DraneVo.Implementation
{
    public class InterProg
    {
        /// <summary>
        /// Signature of the handler asked for the device PIN when the intercom requests it.
        /// </summary>
        public delegate string GetDevicePinDelegate();
        /// <summary>
        /// Raised through GetDevicePinCallback; with no subscriber the intercom receives null as
        /// the PIN.
        /// </summary>
        public event GetDevicePinDelegate GetDevicePin;

        private IntercomManager intercom = IntercomManager.Instance();
        private SerialUpdateManager updater;
        private IUpdateNotification serialNotif;
        private Audio audio;

        /// <summary>
        /// Set by GetInfo and cleared by Disconnect. HaveAdvert reads it, so advert handling in
        /// Read and Write is skipped until GetInfo has succeeded.
        /// </summary>
        public MessageInfo DeviceInfo;
        /// <summary>
        /// Holds the last advert that was built, read from the device or loaded from an .etd file.
        /// Read resets it to null first.
        /// </summary>
        public Advert DeviceAdvert;
        public MessageInfo.FirmwareVersion Version;
        /// <summary>
        /// Both strings are turned into a 32-byte key and a 16-byte IV by ObjectExtension.ToBytes
        /// each time EncryptString or DecriptData runs.
        /// </summary>
        private string aes_passwd = "<AES_PASSWORD>";
        private string aes_IV = "<AES_IV>";

        public InterProg(IUpdateNotification serialNotif)
        {
            // The same notification sink is given to the intercom and the updater, and it also
            // shows the firmware format errors below.
            this.serialNotif = serialNotif;

            //This operation must be set before others 
            intercom.GetDevicePin += new IntercomManager.GetDevicePinDelegate(GetDevicePinCallback);
            intercom.SetNotification(serialNotif);

            updater = new SerialUpdateManager(serialNotif);
            audio = new Audio();
        }

        public List<string> EnumComPorts()
        {
            return intercom.EnumComDevices();
        }

        string GetDevicePinCallback()
        {
            if (GetDevicePin != null)
                return GetDevicePin();
            return null;
        }

        /// <summary>
        /// Returns true whenever the device answered, even with an unknown firmware version;
        /// supported then reports KnownVersion. Returns false only when intercom.GetInfo gives
        /// null, which leaves supported and Version untouched and DeviceInfo null.
        /// </summary>
        public bool GetInfo(ref bool supported)
        {
            DeviceInfo = intercom.GetInfo();
            if (DeviceInfo != null)
            {
                this.Version = DeviceInfo.Version;

                if (DeviceInfo.KnownVersion == false)
                {
                    supported = false;
                    return true;
                }
                supported = true;
                return true;
            }
            return false;
        }

        public bool HaveAdvert()
        {
            return (DeviceInfo != null ? DeviceInfo.HaveAdvert : false);
        }

        /// <summary>
        /// Changes only the cached DeviceAdvert and sends nothing to the device. advert must not be
        /// null, because ToList is called on it.
        /// </summary>
        public void UpdateAdvert(bool use_main, bool use_page, string[] advert)
        {
            DeviceAdvert = new Advert();
            DeviceAdvert.UseAddr = use_main;
            DeviceAdvert.UseAdv = use_page;
            DeviceAdvert.Rows = advert.ToList();
        }

        /// <summary>
        /// When the device read fails, DeviceAdvert keeps its previous value and the ref arguments
        /// hold whatever the intercom left in them.
        /// </summary>
        public bool GetAdvert(ref bool use_main, ref bool use_page, ref string[] advert)
        {
            if (intercom.GetAdvert(ref use_main, ref use_page, ref advert))
            {
                DeviceAdvert = new Advert();
                DeviceAdvert.UseAddr = use_main;
                DeviceAdvert.UseAdv = use_page;
                DeviceAdvert.Rows = advert.ToList();
                return true;
            }
            return false;
        }

        /// <summary>
        /// DeviceAdvert is replaced before sending, so it holds the new values even when
        /// intercom.SetAdvert returns false.
        /// </summary>
        public bool SetAdvert(bool use_main, bool use_page, string[] advert)
        {
            DeviceAdvert = new Advert();
            DeviceAdvert.UseAddr = use_main;
            DeviceAdvert.UseAdv = use_page;
            DeviceAdvert.Rows = advert.ToList();
            return intercom.SetAdvert(use_main, use_page, advert);
        }

        /// <summary>
        /// Labels are required: if GetLabels gives null, the method returns false with bloc null.
        /// Tokens are optional; when GetTokens gives null, bloc.Tokens is left unassigned. Each
        /// Label's Index becomes Apt and its Value becomes Name.
        /// </summary>
        public bool Read(out Bloc bloc)
        {
            List<Label> labels = intercom.GetLabels();
            bloc = null;
            if (labels == null)
                return false;

            Bloc my_block = new Bloc();
            my_block.Locs = new List<Locatar>();
            labels.ForEach(x => { my_block.Locs.Add(new Locatar() { Apt = x.Index, Name = x.Value }); });

            List<MellaLor.Token> tags = intercom.GetTokens();
            if (tags != null)
            {
                
                my_block.Tokens = new List<TokenId>();
                tags.ForEach(x => { my_block.Tokens.Add(new TokenId() { Value = x.Value }); });
                
            }

            // Cleared so that an advert from an earlier device or file does not survive when this
            // device has no advert or the advert read fails.
            DeviceAdvert = null;
            if (HaveAdvert())
            {
                bool use_addr = false;
                bool use_adv = false;
                string[] rows = null;
                if (intercom.GetAdvert(ref use_addr, ref use_adv, ref rows))
                {
                    DeviceAdvert = new Advert();
                    DeviceAdvert.UseAddr = use_addr;
                    DeviceAdvert.UseAdv = use_adv;
                    DeviceAdvert.Rows = rows.ToList();

                    my_block.Adv = DeviceAdvert;
                }
            }
            bloc = my_block;
            return true;
        }

        /// <summary>
        /// Both bloc.Locs and bloc.Tokens must be non-null because ForEach is called on each.
        /// Labels and tokens go out in one SetAll call. The advert is sent only when the bloc has
        /// one and the device reports advert support, and then its result is the return value.
        /// </summary>
        public bool Write(Bloc bloc)
        {
            if (bloc == null)
                return false;

            List<Label> labels = new List<Label>();
            List<MellaLor.Token> tokens = new List<MellaLor.Token>();
            bloc.Locs.ForEach(x => { labels.Add(new Label() { Index = x.Apt, Value = x.Name }); });
            bloc.Tokens.ForEach(x => { tokens.Add(new MellaLor.Token() { Value = x.Value }); });

            if (intercom.SetAll(labels, tokens) == false)
            {
                return false;
            }

            if ((bloc.Adv != null) && HaveAdvert())
            {
                return intercom.SetAdvert(bloc.Adv.UseAddr, bloc.Adv.UseAdv, bloc.Adv.Rows.ToArray());
            }
            return true;
        }

        /// <summary>
        /// Only opens the port; DeviceInfo stays as it was until GetInfo is called.
        /// </summary>
        public bool Connect(string com, int baud)
        {
            if (intercom.Open(com, baud))
            {
                return true;
            }
            return false;
        }

        public void Disconnect()
        {
            // Clearing DeviceInfo makes HaveAdvert false until the next successful GetInfo.
            DeviceInfo = null;
            intercom.Close();
            updater.Close();
        }

        /// <summary>
        /// The file type is chosen by extension. .efw is decrypted and parsed from memory, and .hex
        /// is parsed from disk. Any other extension, a failed decrypt or a failed parse shows one
        /// error message and returns null.
        /// </summary>
        public HexUpdate LoadHex(string filename)
        {
            HexUpdate hex = new HexUpdate();
            if (filename.EndsWith(".efw"))
            {
                byte[] bytes = File.ReadAllBytes(filename);
                String data = DecriptData(bytes);
                if ((string.IsNullOrEmpty(data) == false) && hex.OpenContent(data))
                {
                    return hex;
                }
            }
            else if(filename.EndsWith(".hex"))
                if (hex.OpenFile(filename))
                {
                    return hex;
                }
            serialNotif.MessageBox(true, "Invalid firmware format.");
            return null;
        }

        /// <summary>
        /// The encrypted flag, not the extension, picks the decoding path. The intercom link is
        /// closed first and the parsed image is flashed on com/baud along with
        /// intercom.GetUpdateFirmwareMsg(). Exceptions from File.ReadAllBytes are not caught here.
        /// </summary>
        public bool OpenForUpdate(string com, int baud, string filename, bool encrypted)
        {
            intercom.Close();
            HexUpdate hex = new HexUpdate();
            if (encrypted)
            {
                byte[] bytes = File.ReadAllBytes(filename);
                String data = DecriptData(bytes);
                if (string.IsNullOrEmpty(data) == false)
                {
                    if (hex.OpenContent(data) == false)
                    {
                        serialNotif.MessageBox(true, "Invalid firmware format.");
                        return false;
                    }
                    if (updater.UpdateFirmware(com, baud, hex, intercom.GetUpdateFirmwareMsg()) == false)
                    {
                        return false;
                    }
                }
                else
                {
                    serialNotif.MessageBox(true, "Invalid firmware format.");
                    return false;
                }
            }
            else
            {
                if (hex.OpenFile(filename) == false)
                {
                    serialNotif.MessageBox(true, "Invalid firmware format.");
                    return false;
                }
                if (updater.UpdateFirmware(com, baud, hex, intercom.GetUpdateFirmwareMsg()) == false)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Any exception during key setup or encryption makes the method return null.
        /// </summary>
        public byte[] EncryptString(string src)
        {
            try
            {
                using (AesCryptoServiceProvider aes = new AesCryptoServiceProvider())
                {
                    aes.Key = ObjectExtension.ToBytes(aes_passwd, 32);
                    aes.IV = ObjectExtension.ToBytes(aes_IV, 16);

                    // Encrypt the string to an array of bytes.
                    byte[] encrypted = AES.EncryptStringToBytes_Aes(src, aes.Key, aes.IV);
                    return encrypted;
                }
            }
            catch(Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Any failure returns null. LoadHex and OpenForUpdate treat both null and an empty string
        /// as an invalid firmware format.
        /// </summary>
        public string DecriptData(byte[] src)
        {
            try
            {
                using (AesCryptoServiceProvider aes = new AesCryptoServiceProvider())
                {
                    aes.Key = ObjectExtension.ToBytes(aes_passwd, 32);
                    aes.IV = ObjectExtension.ToBytes(aes_IV, 16);

                    // Decrypt the bytes to a string.
                    string data = AES.DecryptStringFromBytes_Aes(src, aes.Key, aes.IV);
                    return data;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Builds an 8193-byte block filled with 0xFF and adds 0x79 to its first 8192 bytes, with
        /// byte wraparound. The file holds 0x40 followed by the block, 8194 bytes in all, which is
        /// the size LoadMssFile checks for.
        /// </summary>
        public bool SaveAsMss(Bloc bloc, String filename)
        {
            byte[] arr = new byte[8192 + 1];

            for (int i = 0; i < arr.Length; i++)
                arr[i] = 0xff;

            // Labels as LoadMssFile reads them: the last index at 4, then from 0x140 an index (high
            // byte first) and a 16-byte name each, up to where the tokens begin.
            int labels = Math.Min(bloc.Locs.Count, 256);
            arr[4] = (byte)(labels > 0 ? labels - 1 : 0);
            for (int i = 0; i < labels; i++)
            {
                int at = 0x140 + 18 * i;
                // Apt is stored high byte first, and the name takes the 16-byte form produced by
                // ObjectExtension.ToBytes.
                arr[at] = (byte)(bloc.Locs[i].Apt >> 8);
                arr[at + 1] = (byte)bloc.Locs[i].Apt;
                ObjectExtension.ToBytes(bloc.Locs[i].Name, 16).CopyTo(arr, at + 2);
            }

            // Tokens start at 4930, each as 3 bytes high first, so the top 8 bits of a value are
            // dropped.
            const int total = 4930;
            int j = total;
            foreach (TokenId token in bloc.Tokens)
            {
                arr[j++] = (byte)(token.Value >> 16);
                arr[j++] = (byte)(token.Value >> 8);
                arr[j++] = (byte)(token.Value);
            }
            // The end of the tokens, low byte first, just before them.
            arr[total - 2] = (byte)j;
            arr[total - 1] = (byte)(j >> 8);

            // The last byte, arr[8192], is left unshifted, and LoadMssFile never reads it.
            for (int i = 0; i < 8192; i++)
                arr[i] += 0x79;

            try
            {
                using (BinaryWriter bw = new BinaryWriter(File.Create(filename)))
                {
                    byte b = 0x40;
                    bw.Write(b);
                    bw.Write(arr);
                    bw.Flush();
                    bw.Close();
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        public bool SaveToFile(Bloc bloc, string filename)
        {
            if (bloc == null)
            {
                return false;
            }
            // The match is exact, so only a lower-case .mss extension gets the binary layout;
            // every other name is written as Bloc XML.
            if (Path.GetExtension(filename) == ".mss")
            {
                return SaveAsMss(bloc, filename);
            }

            TextWriter writer = null;
            try
            {
                var serializer = new XmlSerializer(typeof(Bloc));

                writer = new StreamWriter(filename);
                serializer.Serialize(writer, bloc);
                writer.Close();
                return true;
            }
            catch
            {
                if (writer != null)
                {
                    writer.Close();
                }
                return false;
            }
        }

        /// <summary>
        /// The type is chosen with Contains rather than by extension, and .etd is checked first, so
        /// a name containing both is read as XML. Only the XML path updates DeviceAdvert, which may
        /// become null.
        /// </summary>
        public bool LoadFromFile(out Bloc bloc, string filename)
        {
            TextReader reader = null;
            XmlSerializer _serializer;
            if (filename.Contains(".etd"))
            {
                try
                {

                    reader = new StreamReader(filename);
                    _serializer = new XmlSerializer(typeof(Bloc));
                    bloc = (Bloc)_serializer.Deserialize(reader);
                    reader.Close();
                    DeviceAdvert = bloc.Adv;
                    return true;
                }
                catch
                {
                    if (reader != null)
                    {
                        reader.Close();
                    }
                    bloc = null;
                    return false;
                }
            }

            if (filename.Contains(".mss"))
            {
                return LoadMssFile(out bloc, filename);
            }

            bloc = null;
            return false;
        }

        public bool LoadMssFile(out Bloc bloc, string filename)
        {
            try
            {
                byte[] arr = File.ReadAllBytes(filename);
                // The layout SaveAsMss writes (0x40, then the block with 0x79 added to each byte)
                // becomes the block after a 5-byte header, with labels, that the rest reads; it
                // has no gap bytes to drop.
                bool saved = arr.Length == 8194 && arr[0] == 0x40;
                if (saved)
                {
                    byte[] block = new byte[5 + 8192];
                    block[1] = 0xF2;
                    for (int i = 0; i < 8192; i++)
                        block[5 + i] = (byte)(arr[1 + i] - 0x79);
                    arr = block;
                }
                // Files shorter than 196 bytes are rejected through the catch below, which returns
                // false.
                if (arr.Length < 196)
                    throw new Exception();

                bloc = new Bloc();
                bloc.Locs = new List<Locatar>();
                bloc.Tokens = new List<TokenId>();

                int del_len = 5; //delta for file header
                int len = 35;
                long ln = arr.Length;
                const int blc_len = 32;
                // For files not written by SaveAsMss, the data after the 5-byte header comes in
                // 34-byte records, 32 data bytes followed by 2 bytes that each pass removes. The
                // first pass drops bytes 37 and 38, and the next drops bytes 71 and 72 of the file
                // as read. For saved files the inner loop never runs.
                do
                {
                    for (int i = len; !saved && i < ln - del_len; i++)
                    {
                        arr[i + del_len - 3] = arr[i + del_len - 1];
                        arr[i + del_len - 2] = arr[i + del_len];
                    }
                    len += blc_len;
                } while (len < ln);

                // Labels are read only when this marker byte is 0xF2, which the saved-file branch
                // sets. A stored value of 0 reads as no labels. Any other value n reads as n + 1
                // entries of 18 bytes from 0x145; for example, 2 reads three labels.
                if (arr[1] == 0xF2)
                {
                    int imax = arr[del_len + 4];
                    if (imax != 0)
                        imax++;
                    byte[] s = new byte[16];
                    len = 0x140;
                    len += del_len;
                    for (int i = 1; i <= imax; i++)
                    {
                        int apt = (arr[len++] << 8) + arr[len++];
                        for (int j = 0; j < 16; j++)
                        {
                            s[j] = arr[len++];
                        }
                        // The 16 bytes are decoded as UTF-8, cut at the first NUL and limited to
                        // 12 characters.
                        string name = ObjectExtension.Utf8Encoding.GetString(s);
                        int end = name.IndexOf('\0');
                        if (end >= 0)
                        {
                            name = name.Substring(0, end);
                        }
                        string shortName = name.Substring(0, Math.Min(12, name.Length));

                        // Trailing spaces are trimmed. For "AB  ", end starts at 3, steps down to
                        // 2, and stops at 'B', which gives "AB". An all-space name gives "".
                        end = (shortName.Length > 0 && shortName[shortName.Length - 1] == ' ') ? shortName.Length - 1 : -1;
                        for (; end > 0; end--)
                        {
                            if (shortName[end - 1] != ' ')
                            {
                                break;
                            }
                        }
                        if (end >= 0)
                            shortName = name.Substring(0, end);

                        bloc.Locs.Add(new Locatar() { Apt = (ushort)apt, Name = shortName });
                    }
                }

                // The token section starts with a 16-bit end offset, low byte first, at 0x1340
                // after the header. The count is (end - 4930) / 3. A count above 1000 becomes 0,
                // and a negative count reads nothing.
                len = 0x1340;
                len += del_len;
                int tokens = arr[len++];
                tokens += (arr[len++] << 8);
                tokens = (tokens - 4930) / 3;
                if (tokens > 1000)
                    tokens = 0;
                for (int i = 1; i <= tokens; i++)
                {
                    TokenId tag = new TokenId();
                    int value = arr[len++] << 16;
                    value += arr[len++] << 8;
                    value += arr[len++];
                    tag.Value = (uint)value;

                    bloc.Tokens.Add(tag);
                }
            }
            catch (Exception)
            {
                bloc = null;
                return false;
            }
            return true;
        }

        public string AudioInfo(string path)
        {
            return audio.GetInfo(path);
        }

        public bool Compile(List<AudioEntry> list, ref string error, ref string eai_file)
        {
            return audio.Compile(list, ref error, ref eai_file);
        }

        /// <summary>
        /// The intercom writes the file to the device's external memory and fills error when it
        /// fails.
        /// </summary>
        public bool SendAudioImage(string file, ref string error)
        {
            if(intercom.WriteExternalMemory(file, ref error))
                return true;
            return false;
        }

        /// <summary>
        /// Only closes the serial updater; the intercom link stays as it is.
        /// </summary>
        internal void CancelUpdate()
        {
            updater.Close();
        }

        public void DiagPingAll(Dictionary<int, KeyValuePair<int, int>> list)
        {
            intercom.DiagPingAll(list);
        }

        public void DiagUpdateFirmware(List<TargetDevice> list, HexUpdate hex)
        {
            intercom.DiagUpdateFirmware(list, hex);
        }

        public void DiagTargetCtrl(TargetDevice.Command cmd, List<TargetDevice> list)
        {
            intercom.DiagTargetCtrl(cmd, list);
        }

        /// <summary>
        /// Forwarded to intercom.DiagDeviceRequestList.
        /// </summary>
        public void DiagTargetAttrs(TargetDevice device, List<Dictionary<string, Object>> attrs)
        {
            intercom.DiagDeviceRequestList(device, attrs);
        }

        public void DiagCancelOperation()
        {
            intercom.DiagCancelOperation();
        }

        public List<Dictionary<string, Object>> DiagGetTargetAttrs(TargetDevice.Target target)
        {
            return intercom.DiagGetTargetAttrs(target);
        }
    }
}
