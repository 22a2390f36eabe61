/*
 * Writes a one-second 440 Hz tone followed by half a second of silence to the path in args[0],
 * then reads that file back and prints its parsed header fields. With no argument, args[0] throws
 * IndexOutOfRangeException at the write.
 */
using System;
using System.IO;

namespace WaveUtility.Example
{
    /// <summary>
    /// ライブラリの使用例
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// 440Hz 1000ミリ秒の音と500ミリ秒の無音を連結してファイルに書き出し、読み戻したヘッダーを表示
        /// </summary>
        /// <param name="args">書き出すファイルのパス</param>
        public static void Main(string[] args)
        {
            var creator = new WaveCreator();
            var tone = creator.CreateWaveData(440, 1000);
            var blank = creator.CreateBlankData(500);
            File.WriteAllBytes(args[0], new WaveEditor().JoinWave(tone, blank));

            // Parsing the bytes read back from disk shows what was actually written, not the
            // in-memory arrays.
            var header = new WaveHeader(File.ReadAllBytes(args[0]));
            Console.WriteLine($"channels: {header.Channel}");
            Console.WriteLine($"sample rate: {header.SampleRate} Hz");
            Console.WriteLine($"bits per sample: {header.BitPerSample}");
            Console.WriteLine($"data chunk size: {header.DataChunkSize} bytes");
            Console.WriteLine($"file size: {header.FileSize} bytes");
        }
    }
}
