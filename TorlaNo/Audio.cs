/*
 * Builds an audio image file from a list of MP3 or WAV sources, and reports the format of a single
 * file. Compile turns each source into a 16 kHz, 8-bit, mono WAV in a timestamped folder under the
 * current directory. It prefers an ACM format conversion and falls back to resampling through
 * SampleToWaveProvider8, which maps float samples to unsigned bytes. It appends each converted
 * file's raw sample bytes to the image, and AudioEntry.Serialize writes a 14-byte record per entry
 * into the zeroed 4096-byte region at the start. The first source that cannot be converted stops
 * the build with an error message.
 */
using System;
using System.Collections.Generic;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;
using NAudio.Utils;
using NAudio.Wave.Compression;
using System.IO;
using DalviLin.Data;
namespace TorlaNo
{
    public class Audio
    {
        /// <summary>
        /// Returns "bits, rate, channels, milliseconds", for example "8, 16000, 1, 1500" for a 1.5
        /// second 16 kHz mono 8-bit WAV. It returns "---" when no reader could be opened. The
        /// extension test is case-sensitive, so ".MP3" also gives "---".
        /// </summary>
        public string GetInfo(string path)
        {
            string info = "";

            WaveStream stream = null;
            // A failed open is swallowed and leaves stream null, which leads to the "---" result
            // below.
            try
            {
                if (Path.GetExtension(path) == ".mp3")
                    stream = new Mp3FileReader(path);

            }
            catch (Exception ) { }

            try
            {
                if (Path.GetExtension(path) == ".wav")
                    stream = new WaveFileReader(path);
            }
            catch (Exception ) { }

            if (stream!=null)
            using (stream)
            {
                info += stream.WaveFormat.BitsPerSample + ", ";
                info += stream.WaveFormat.SampleRate + ", ";
                info += stream.WaveFormat.Channels + ", ";
                info += stream.TotalTime.TotalMilliseconds;
            }
            else
            {
                info = "---";
            }

            return info;
        }

        /// <summary>
        /// Returns true with eai_file set to the finished image. On failure it returns false, sets
        /// error to the first unconvertible path, and leaves the partial image on disk. Entries are
        /// updated in place: index, sample_count and start_addr are overwritten.
        /// </summary>
        public bool Compile(List<AudioEntry> list, ref string error ,ref string eai_file)
        {
            string path = Directory.GetCurrentDirectory() + "\\compile";
            Directory.CreateDirectory(path);

            // DateTime.Now.ToString() is culture-formatted, so colons, spaces and slashes are
            // replaced to make one valid folder and file-name part.
            string file_name = DateTime.Now.ToString().Replace(':', '.').Replace(' ', '_').Replace('\\', '.').Replace('/', '.');
            path = path + "\\" + file_name;
            Directory.CreateDirectory(path);

            eai_file = path + "\\audio_image_" + file_name + ".eai";

            FileStream output = File.OpenWrite(eai_file);

            // This single buffer is reused, first to write the zeroed header and then as the copy
            // buffer for sample data.
            byte[] buffer = new byte[64896];

            int count = 0;

            for (int i = 0; i < 4 * 1024;i++)
			{
			    buffer[i] = 0;
			}

            // Reserves 4096 bytes at offset 0 for the entry records that Serialize writes later at
            // index * 14.
            output.Write(buffer, 0, 4 * 1024);

            foreach (AudioEntry entry in list)
            {
                WaveStream stream = null;
                try
                {
                    if (Path.GetExtension(entry.path) == ".mp3")
                        stream = new Mp3FileReader(entry.path);

                }
                catch (Exception ) { }

                try
                {
                    if (Path.GetExtension(entry.path) == ".wav")
                        stream = new WaveFileReader(entry.path);
                }
                catch (Exception ) { }

                // These names use the caller's index, before it is renumbered further down.
                string file1 = path + "\\Audio." + entry.index + "." + entry.typeStr + ".conv1.wav";
                string file2 = path + "\\Audio." + entry.index + "." + entry.typeStr + ".conv2.wav";

                bool copied = false;
                if (stream != null)
                {
                    using (stream)
                    {
                        // A source already in the target format is copied byte for byte, WAV
                        // header included, since it is read back with WaveFileReader.
                        if (stream.WaveFormat.SampleRate == 16000
                            && stream.WaveFormat.Channels == 1
                            && stream.WaveFormat.BitsPerSample == 8)
                        {
                            File.Copy(entry.path, file1, true);
                            copied = true;
                        }
                        else
                        {
                            try
                            {
                                // The ACM conversion can throw for format pairs it does not
                                // support. The error is swallowed so the resampling path below can
                                // still produce file2.
                                var f = new WaveFormat(16000, 8, 1);
                                using (var rd = new WaveFormatConversionStream(f, stream))
                                {
                                    WaveFileWriter.CreateWaveFile(file1, rd);
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }

                // This runs whenever the input was not already 16 kHz 8-bit mono. That includes a
                // failed first conversion and an unreadable or unknown extension, which this reader
                // refuses too, so neither file exists below.
                if (!copied)
                {
                    try
                    {
                        using (var rd = new AudioFileReader(entry.path))
                        {
                            if (rd.WaveFormat.SampleRate != 16000
                                || rd.WaveFormat.Channels != 1
                                || rd.WaveFormat.BitsPerSample != 8)
                            {
                                try
                                {
                                    var resampler = new WdlResamplingSampleProvider(rd, 16000);
                                    var s8 = new SampleToWaveProvider8(resampler);
                                    WaveFileWriter.CreateWaveFile(file2, s8);
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }
                    catch (Exception) { }
                }

                // The ACM or copied output is preferred, and file2 is used only when file1 does
                // not exist.
                string file_to_read = file1;
                if (!File.Exists(file_to_read))
                    file_to_read = file2;

                if (!File.Exists(file_to_read))
                {
                    error = "Cannot convert '" + entry.path + "'";
                    output.Close();
                    return false;
                }

                using (WaveFileReader rd = new WaveFileReader(file_to_read))
                {
                    // Entries are renumbered 0, 1, 2… in list order, so their records fill the
                    // header table without gaps.
                    entry.index = count++;
                    entry.sample_count = rd.SampleCount;
                    // Serialize seeks back into the header and then restores the position, so
                    // start_addr is the offset where this entry's sample bytes begin.
                    entry.start_addr = output.Position;

                    entry.Serialize(output);

                    int bytesRead;

                    // WaveFileReader.Read returns only the data-chunk bytes, so the image holds
                    // raw 8-bit samples with no WAV headers between entries.
                    do
                    {
                        bytesRead = rd.Read(buffer, 0, buffer.Length);
                        if (bytesRead <= 0)
                            break;
                        output.Write(buffer, 0, bytesRead);
                    }
                    while (true);
                }
            }
            output.Close();

            return true;
        }
    }

    public class AudioEntry
    {
        /// <summary>
        /// Byte layout: 0 size, 1 CRC, 2 type, 3 loop_count, 4–5 loop_delay, 6–9 start_addr, 10–13
        /// sample_count.
        /// </summary>
        public const int entry_size = 14;

        public string path;

        public int index;

        public int type = 0xff;

        public int loop_count = 1;

        public int loop_delay = 2000;

        public string typeStr;

        public long start_addr = 0;

        public long sample_count = 0;

        /// <summary>
        /// Writes the record at index * 14, for example offset 42 for index 3, then restores the
        /// stream position. The CRC is computed over all 14 bytes while byte 1 is still 0, then
        /// stored in byte 1.
        /// </summary>
        public void Serialize(FileStream stream)
        {
            var saved = stream.Position;

            var ofs = index * entry_size;

            stream.Position = ofs;

            byte[] data = new byte[entry_size];
            MemoryStream ms = new MemoryStream(data);

            ms.WriteByte(entry_size);

            ms.WriteByte(0);

            ms.WriteByte((byte)type);

            ms.WriteByte((byte)loop_count);    

            ms.Write(ObjectExtension.ToBytes((UInt16)loop_delay),0,2);

            ms.Write(ObjectExtension.ToBytes((UInt32)start_addr), 0, 4);

            ms.Write(ObjectExtension.ToBytes((UInt32) sample_count), 0, 4);

            ms.Position = 1;

            ms.WriteByte(ObjectExtension.Crc8t(data, entry_size)); 

            stream.Write(data, 0, data.Length);

            stream.Position = saved;
        }
    }

    /// <summary>
    /// Turns a float sample stream into unsigned 8-bit mono. Each value in [-1, 1] is shifted by 1
    /// and scaled by 127, so -1 becomes 0, silence becomes 127, and 1 becomes 254.
    /// </summary>
    internal class SampleToWaveProvider8 : IWaveProvider
    {

        private readonly ISampleProvider sourceProvider;
        private readonly WaveFormat waveFormat;
        /// <summary>
        /// Grown by BufferHelpers.Ensure and reused across reads.
        /// </summary>
        private float[] sourceBuffer;
        private bool need_to_mono;

        public SampleToWaveProvider8(ISampleProvider sourceProvider)
        {
            this.sourceProvider = sourceProvider;
            need_to_mono = sourceProvider.WaveFormat.Channels > 1;
            this.waveFormat = new WaveFormat(sourceProvider.WaveFormat.SampleRate, 8, 1);
        }

        /// <summary>
        /// Reads numBytes / 4 floats and writes one byte per output sample. The return value is the
        /// byte count written, so a request for 64896 bytes yields up to 16224 bytes, or 8112 when
        /// averaging stereo.
        /// </summary>
        public int Read(byte[] destBuffer, int offset, int numBytes)
        {
            int destSamples = numBytes / 4;
            sourceBuffer = BufferHelpers.Ensure(sourceBuffer, destSamples);
            
            var sourceSamplesRead = sourceProvider.Read(sourceBuffer, 0, destSamples);

            var wb = new WaveBuffer(destBuffer);

            // Adjacent pairs of samples are averaged into one mono value, which halves the output
            // count.
            if (need_to_mono)
            {
                int oi = offset / 4;

                for (int n = 0; n < sourceSamplesRead; n += 2)
                {
                    float v = (sourceBuffer[n] + sourceBuffer[n + 1]) / 2;

                    if (v > 1f)
                        v = 1f;

                    if (v < -1)
                        v = -1;

                    v += 1;

                    wb.ByteBuffer[oi++] = (byte)(v * 127);
                }

                return sourceSamplesRead / 2;
            }

            int oo = offset / 4;

            for (int n = 0; n < sourceSamplesRead; n++)
            {
                // Clamped as in the stereo path above.
                float v = Math.Max(-1f, Math.Min(1f, sourceBuffer[n])) + 1;
                wb.ByteBuffer[oo++] = (byte)(v * 127);
            }

            return sourceSamplesRead;
        }

   
        /// <summary>
        /// Same sample rate as the source, always 8-bit mono. In Compile the source is the 16 kHz
        /// resampler.
        /// </summary>
        public WaveFormat WaveFormat
        {
            get { return waveFormat; }
        }
    }
}
