using System;

namespace WaveUtility
{
    /// <summary>
    /// 取得したデータのヘッダー構造
    /// </summary>
    public class WaveHeader
    {
        /// <summary>
        /// ファイルの総バイト数
        /// </summary>
        public int FileSize { get; set; }

        /// <summary>
        /// fmt チャンクのバイト数
        /// </summary>
        public int FormatChunkSize { get; }

        /// <summary>
        /// 音声のフォーマットID(今回は1のみ対応)
        /// </summary>
        public Int16 FormatID { get; }
        /// <summary>
        /// モノラルかステレオか
        /// </summary>
        public Int16 Channel { get; }

        /// <summary>
        /// サンプリング周波数
        /// </summary>
        public int SampleRate { get; }

        /// <summary>
        /// 毎秒のバイト数
        /// </summary>
        public int BytePerSec { get; }

        /// <summary>
        /// 1つのサンプルの総バイト数
        /// 1サンプルあたりのバイト数 × チャンネル数
        /// </summary>
        public Int16 BlockSize { get; }

        /// <summary>
        /// 1サンプルあたりのビット数
        /// </summary>
        public Int16 BitPerSample { get; }

        /// <summary>
        /// 波形データを格納しているチャンクのバイト数
        /// 再生時間 × サンプリング(サンプリング周波数) × バイト数(0から255の1バイトの符号なし整数) × チャンネル数
        /// </summary>
        public int DataChunkSize { get; set; }

        /// <summary>
        /// サンプル数
        /// </summary>
        public int DataLength { get; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="milliSec">音の再生時間</param>
        /// <param name="formatChunkSize">fmt チャンクのバイト数</param>
        /// <param name="formatId">フォーマット ID</param>
        /// <param name="channel">チャンネル</param>
        /// <param name="bitPerSample">サンプリングあたりのビット数</param>
        /// <param name="sampleRate">サンプリング周波数</param>
        public WaveHeader(int milliSec, int formatChunkSize, int formatId, Int16 channel, Int16 bitPerSample, int sampleRate)
        {
            // Note that FormatID is set to 1 and the formatId argument is not stored.
            FormatChunkSize = formatChunkSize;
            FormatID = 1;
            Channel = channel;
            BitPerSample = bitPerSample;
            SampleRate = sampleRate;
            // This is the number of whole bytes per sample, rounded up; for example, 16 bits gives
            // 2 and 12 bits gives 2.
            var bytePerSample = (UInt16)Math.Ceiling(BitPerSample / 8d);
            // For 16-bit stereo, BlockSize is 2 × 2 = 4 bytes per frame.
            BlockSize = (Int16)(bytePerSample * Channel);
            // At 44100 Hz, mono, 16-bit, this gives 88200 bytes per second.
            BytePerSec = SampleRate * Channel * bytePerSample;
            // The multiplication happens before the division, so fractions of a sample are
            // dropped. For example, 44100 × 10 / 1000 gives 441 samples; the product is taken in
            // long so that it does not overflow int.
            DataLength = (int)((long)SampleRate * milliSec / 1000);
            // For 1000 ms mono 16-bit at 44100 Hz, this is 88200 data bytes, so FileSize is 88244.
            DataChunkSize = BlockSize * DataLength;
            FileSize = DataChunkSize + 44;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="bytes">変換元データ</param>
        public WaveHeader(byte[] bytes)
        {
            // The RIFF size field excludes the 8-byte "RIFF" tag and size field, so 8 is added
            // back here and subtracted again in ToArray.
            FileSize = BitConverter.ToInt32(bytes, 4) + 8;
            // The offsets assume the fixed 44-byte layout with the data chunk directly after a
            // 16-byte fmt chunk.
            FormatChunkSize = BitConverter.ToInt32(bytes, 16);
            FormatID = BitConverter.ToInt16(bytes, 20);
            Channel = BitConverter.ToInt16(bytes, 22);
            SampleRate = BitConverter.ToInt32(bytes, 24);
            BytePerSec = BitConverter.ToInt32(bytes, 28);
            BlockSize = BitConverter.ToInt16(bytes, 32);
            BitPerSample = BitConverter.ToInt16(bytes, 34);
            DataChunkSize = BitConverter.ToInt32(bytes, 40);
        }

        /// <summary>
        /// ヘッダの配列に変換
        /// </summary>
        /// <returns></returns>
        internal byte[] ToArray()
        {
            var ret = new byte[44];

            Array.Copy(System.Text.Encoding.ASCII.GetBytes("RIFF"), 0, ret, 0, 4);
            // Only the size after the first 8 bytes is stored, which is the reverse of the +8
            // applied on read.
            Array.Copy(BitConverter.GetBytes((UInt32)(FileSize - 8)), 0, ret, 4, 4);
            Array.Copy(System.Text.Encoding.ASCII.GetBytes("WAVE"), 0, ret, 8, 4);
            Array.Copy(System.Text.Encoding.ASCII.GetBytes("fmt "), 0, ret, 12, 4);
            Array.Copy(BitConverter.GetBytes((UInt32)FormatChunkSize), 0, ret, 16, 4);
            Array.Copy(BitConverter.GetBytes((UInt16)FormatID), 0, ret, 20, 2);
            Array.Copy(BitConverter.GetBytes((UInt16)Channel), 0, ret, 22, 2);
            Array.Copy(BitConverter.GetBytes((UInt32)SampleRate), 0, ret, 24, 4);
            Array.Copy(BitConverter.GetBytes((UInt32)BytePerSec), 0, ret, 28, 4);
            Array.Copy(BitConverter.GetBytes((UInt16)BlockSize), 0, ret, 32, 2);
            Array.Copy(BitConverter.GetBytes((UInt16)BitPerSample), 0, ret, 34, 2);
            Array.Copy(System.Text.Encoding.ASCII.GetBytes("data"), 0, ret, 36, 4);
            // The data size sits at offset 40, directly before the sample bytes that callers write
            // after this array.
            Array.Copy(BitConverter.GetBytes((UInt32)DataChunkSize), 0, ret, 40, 4);

            return ret;
        }
    }
}
