using System;
using System.IO;

namespace WaveUtility
{
    /// <summary>
    /// 標準の波形作成機能構造
    /// </summary>
    public class WaveCreator
    {
        /// <summary>
        /// チャンネル指定用enum
        /// </summary>
        public enum WaveChannel : Int16
        {
            /// <summary>モノラルデータ</summary>
            Monaural = 0x0001,
            /// <summary>ステレオデータ</summary>
            Stereo = 0x0002,
        }

        /// <summary>
        /// 1種類の波形データ取得(WAV)
        /// </summary>
        /// <param name="frequency">生成する周波数</param>
        /// <param name="milliSec">音の再生時間</param>
        /// <param name="volume">音量(0f～1f)</param>
        /// <param name="formatChunkSize">fmt チャンクのバイト数</param>
        /// <param name="formatId">フォーマット ID</param>
        /// <param name="channel">チャンネル</param>
        /// <param name="bitPerSample">サンプリングあたりのビット数</param>
        /// <param name="sampleRate">サンプリング周波数</param>
        /// <returns>作成した波形のデータ</returns>
        public byte[] CreateWaveData(int frequency, int milliSec,float volume = 1f,int formatChunkSize = 16,
            int formatId = 1, WaveChannel channel = WaveChannel.Monaural, Int16 bitPerSample = 16, int sampleRate = 44100)
        {
            // Each sample is computed as a 16-bit value, so the amplitude is scaled to the Int16
            // range; at volume 1 the peak is 32767. WriteSample stores it at the header's bit depth.
            Int16 shortCalcOuts;
            // DataLength from the header is the number of samples per channel, e.g. 1000 ms at
            // 44100 Hz gives 44100 iterations.
            var waveHeader = new WaveHeader(milliSec, formatChunkSize, formatId, (Int16)channel, bitPerSample, sampleRate);

            using (var memoryStream = new MemoryStream())
            using (var writer = new BinaryWriter(memoryStream))
            {
                writer.Write(waveHeader.ToArray());

                for (uint i = 0; i < waveHeader.DataLength; i++)
                {
                    // Sample i lies at time i / SampleRate seconds, so at 44100 Hz and 440 Hz
                    // sample 100 is sin(2π·440·100/44100).
                    shortCalcOuts = (Int16)(Math.Sin(i / (double)waveHeader.SampleRate * 2 * Math.PI * frequency) * Int16.MaxValue * volume);
                    WriteSample(writer, waveHeader, shortCalcOuts);

                    // In stereo the same value goes to both channels, so each frame is two Int16
                    // values, matching BlockSize 4 when BitPerSample is 16.
                    if (waveHeader.Channel == (Int16)WaveChannel.Stereo)
                    {
                        WriteSample(writer, waveHeader, shortCalcOuts);
                    }
                }

                return memoryStream.ToArray();
            }

        }

        /// <summary>
        /// 2種類の周波数の波形を混ぜて波形データ取得(WAV)
        /// </summary>
        /// <param name="freq1">生成する1つ目の周波数</param>
        /// <param name="freq2">生成する2つ目の周波数</param>
        /// <param name="milliSec">音の再生時間</param>
        /// <param name="volume">音量(0f～1f)</param>
        /// <param name="formatChunkSize">fmt チャンクのバイト数</param>
        /// <param name="formatId">フォーマット ID</param>
        /// <param name="bitPerSample">サンプリングあたりのビット数</param>
        /// <param name="sampleRate">サンプリング周波数</param>
        /// <returns>作成した波形のデータ</returns>
        public byte[] CreateDoubleWaveData(int freq1, int freq2, int milliSec, float volume = 1f, int formatChunkSize = 16,
            int formatId = 1, Int16 bitPerSample = 16, int sampleRate = 44100)
        {
            double data1;
            Int16 calcOuts1, calcOuts2;
            // The output is always stereo. freq1 goes to the first channel of each frame and freq2
            // to the second.
            var waveHeader = new WaveHeader(milliSec, formatChunkSize, formatId, (Int16)WaveChannel.Stereo, bitPerSample, sampleRate);

            using (var memoryStream = new MemoryStream())
            using (var writer = new BinaryWriter(memoryStream))
            {
                writer.Write(waveHeader.ToArray());

                for (uint i = 0; i < waveHeader.DataLength; i++)
                {
                    // Both tones share one time base, so they stay in step, and only the
                    // multiplier differs.
                    var phasePerHertz = i / (double)waveHeader.SampleRate * 2 * Math.PI;
                    data1 = Math.Sin(phasePerHertz * freq1);
                    var data2 = Math.Sin(phasePerHertz * freq2);
                    calcOuts1 = (Int16)(data1 * Int16.MaxValue * volume);
                    calcOuts2 = (Int16)(data2 * Int16.MaxValue * volume);

                    // The left and right values are written in this order to keep the channel
                    // order inside each frame.
                    WriteSample(writer, waveHeader, calcOuts1);
                    WriteSample(writer, waveHeader, calcOuts2);
                }

                return memoryStream.ToArray();
            }

        }

        /// <summary>
        /// 1サンプルおきに2種類の周波数を交互に並べた波形データ取得(WAV)
        /// </summary>
        /// <param name="freq1">生成する1つ目の周波数</param>
        /// <param name="freq2">生成する2つ目の周波数</param>
        /// <param name="milliSec">音の再生時間</param>
        /// <param name="volume">音量(0f～1f)</param>
        /// <param name="formatChunkSize">fmt チャンクのバイト数</param>
        /// <param name="formatId">フォーマット ID</param>
        /// <param name="bitPerSample">サンプリングあたりのビット数</param>
        /// <param name="sampleRate">サンプリング周波数</param>
        /// <returns>作成した波形のデータ</returns>
        public byte[] CreateDuplexWaveData(int freq1, int freq2, int milliSec, float volume = 1f, int formatChunkSize = 16,
            int formatId = 1, Int16 bitPerSample = 16, int sampleRate = 44100)
        {
            double data1;
            Int16 calcOuts1, calcOuts2;
            // The header is mono, so the two tones share one channel rather than using two.
            var waveHeader = new WaveHeader(milliSec, formatChunkSize, formatId, (Int16)WaveChannel.Monaural, bitPerSample, sampleRate);

            using (var memoryStream = new MemoryStream())
            using (var writer = new BinaryWriter(memoryStream))
            {
                writer.Write(waveHeader.ToArray());

                for (uint i = 0; i < waveHeader.DataLength; i++)
                {
                    // Both values are computed for every i, and only one is kept, so each tone is
                    // sampled at its own true time position.
                    var phasePerHertz = i / (double)waveHeader.SampleRate * 2 * Math.PI;
                    data1 = Math.Sin(phasePerHertz * freq1);
                    var data2 = Math.Sin(phasePerHertz * freq2);
                    calcOuts1 = (Int16)(data1 * Int16.MaxValue * volume);
                    calcOuts2 = (Int16)(data2 * Int16.MaxValue * volume);

                    // Even samples take freq1 and odd samples take freq2, so each tone appears
                    // only on every other sample.
                    if (i % 2 == 0)
                    {
                        WriteSample(writer, waveHeader, calcOuts1);
                    }
                    else
                    {
                        WriteSample(writer, waveHeader, calcOuts2);
                    }
                }

                return memoryStream.ToArray();
            }
        }

        /// <summary>
        /// 無音波形データ取得(WAV)
        /// </summary>
        /// <param name="milliSec">音の再生時間</param>
        /// <param name="formatChunkSize">fmt チャンクのバイト数</param>
        /// <param name="formatId">フォーマット ID</param>
        /// <param name="bitPerSample">サンプリングあたりのビット数</param>
        /// <param name="sampleRate">サンプリング周波数</param>
        /// <returns>作成した波形のデータ</returns>
        public byte[] CreateBlankData(int milliSec, int formatChunkSize = 16, int formatId = 1, Int16 bitPerSample = 16, int sampleRate = 44100)
        {
            // This is a mono header, and DataLength silent samples follow it.
            var waveHeader = new WaveHeader(milliSec, formatChunkSize, formatId, (Int16)WaveChannel.Monaural, bitPerSample, sampleRate);

            using (var memoryStream = new MemoryStream())
            using (var writer = new BinaryWriter(memoryStream))
            {
                writer.Write(waveHeader.ToArray());

                for (int i = 0; i < waveHeader.DataLength; i++)
                {
                    WriteSample(writer, waveHeader, 0);
                }

                return memoryStream.ToArray();
            }

        }

        /// <summary>
        /// 16ビットの値をヘッダーのビット数で1サンプル書き込み
        /// </summary>
        /// <param name="writer">書き込み先</param>
        /// <param name="waveHeader">波形のヘッダー</param>
        /// <param name="value">16ビットの値</param>
        private static void WriteSample(BinaryWriter writer, WaveHeader waveHeader, Int16 value)
        {
            // The header's bytes per sample, so the data matches its DataChunkSize.
            var byteCount = waveHeader.BlockSize / waveHeader.Channel;
            if (byteCount == 1)
            {
                // 8-bit samples are unsigned, with silence at 128.
                writer.Write((byte)((value >> 8) + 128));
                return;
            }

            // Wider samples hold the 16-bit value in their top two bytes, after zeroed low bytes.
            for (var i = 2; i < byteCount; i++)
            {
                writer.Write((byte)0);
            }
            writer.Write(BitConverter.GetBytes(value));
        }
    }
}
