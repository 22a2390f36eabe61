using System;
using System.IO;

namespace WaveUtility
{
    /// <summary>
    /// 波形ファイルの編集機能構造
    /// </summary>
    public class WaveEditor
    {
        /// <summary>
        /// 指定したデータに別データの末尾を連結した波形データを取得(WAV)
        /// </summary>
        /// <param name="baseWav">元になる波形データ(Wav)</param>
        /// <param name="addWav">編集で連結する波形データ(Wav)</param>
        /// <returns>作成した波形のデータ</returns>
        public byte[] JoinWave(byte[] baseWav, byte[] addWav)
        {
            // Both inputs must hold at least a 44-byte header followed by their sample bytes.
            WaveHeader baseWaveHeader = new WaveHeader(baseWav);
            WaveHeader addWaveHeader = new WaveHeader(addWav);

            // The base header is edited in place, so the joined file keeps the base file's format
            // fields (channels, rate, bits).
            // Only one 44-byte header survives the join. For example, 88244 + 44144 bytes give
            // 132344 bytes.
            baseWaveHeader.FileSize = baseWav.Length + addWav.Length - 44;
            // The right-hand side is evaluated before the assignment, so the base size is read
            // before it is replaced.
            baseWaveHeader.DataChunkSize = baseWaveHeader.DataChunkSize + addWaveHeader.DataChunkSize;

            // The body is everything after the 44-byte header, appended as-is with no format
            // conversion.
            var baseBody = new byte[baseWav.Length - 44];//Body部分生成
            var addBody = new byte[addWav.Length - 44];
            Array.Copy(baseWav, 44, baseBody, 0, baseBody.Length);
            Array.Copy(addWav, 44, addBody, 0, addBody.Length);

            using (var memoryStream = new MemoryStream())
            using (var writer = new BinaryWriter(memoryStream))
            {
                // The header must go first, followed by the base body and then the added body, to
                // match the summed DataChunkSize.
                writer.Write(baseWaveHeader.ToArray());
                writer.Write(baseBody);
                writer.Write(addBody);

                return memoryStream.ToArray();
            }
        }
    }
}
