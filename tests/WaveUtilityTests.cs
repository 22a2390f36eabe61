/*
 * Tests the wave creator, editor and header reader by building WAV byte arrays and checking them
 * against independently computed values. AssertHeader reads fixed offsets of the 44-byte header,
 * and Tone recomputes each expected 16-bit sample, so the byte checks don't rely on WaveHeader.
 * Sample counts follow from 44100 Hz: 100 ms is 4410 samples per channel.
 */
using System;
using System.Linq;
using Xunit;

namespace WaveUtility.Tests
{
    public class WaveUtilityTests
    {
        /// <summary>
        /// The truncating cast gives the expected sample, e.g. 0 at i = 0; the sine is always taken
        /// at 44100 Hz, so this fits only tones made at that rate.
        /// </summary>
        private static short Tone(int frequency, int i, float volume = 1f)
        {
            return (short)(Math.Sin(2 * Math.PI * frequency * i / 44100d) * short.MaxValue * volume);
        }

        /// <summary>
        /// Skips the 44-byte header; each sample is two bytes, so in stereo index 2*i is the first
        /// channel of frame i and 2*i+1 the second.
        /// </summary>
        private static short Sample(byte[] wav, int index)
        {
            return BitConverter.ToInt16(wav, 44 + 2 * index);
        }

        // Reads the header fields at their byte offsets, not through WaveHeader, so that a fault
        // shared by reading and writing is still seen.
        private static void AssertHeader(byte[] wav, short channels, int sampleRate, int dataSize)
        {
            Assert.Equal("RIFF", System.Text.Encoding.ASCII.GetString(wav, 0, 4));
            Assert.Equal(wav.Length - 8, BitConverter.ToInt32(wav, 4));
            Assert.Equal(channels, BitConverter.ToInt16(wav, 22));
            Assert.Equal(sampleRate, BitConverter.ToInt32(wav, 24));
            // Block size is two bytes per channel, which holds only for 16-bit samples, the only
            // depth this helper is used on.
            Assert.Equal(2 * channels, BitConverter.ToInt16(wav, 32));
            Assert.Equal(dataSize, BitConverter.ToInt32(wav, 40));
            Assert.Equal(wav.Length - 44, dataSize);
        }

        // Checks 100 ms of stereo at 44100 Hz: each frame holds the first tone, then the second.
        private static void AssertStereo(byte[] wav, int firstFrequency, int secondFrequency)
        {
            // 4410 frames of 4 bytes, two channels of 2 bytes each, make 100 ms at 44100 Hz.
            AssertHeader(wav, 2, 44100, 4 * 4410);
            for (var i = 0; i < 4410; i++)
            {
                Assert.Equal(Tone(firstFrequency, i), Sample(wav, 2 * i));
                Assert.Equal(Tone(secondFrequency, i), Sample(wav, 2 * i + 1));
            }
        }

        [Fact]
        public void CreateWaveData_IsMonoByDefault_AndWritesEachValueTwiceInStereo()
        {
            var mono = new WaveCreator().CreateWaveData(440, 1000, 0.5f);
            // 44 header bytes plus 44100 two-byte samples for one second of mono.
            Assert.Equal(88244, mono.Length);
            AssertHeader(mono, 1, 44100, 88200);
            for (var i = 0; i < 44100; i++)
            {
                Assert.Equal(Tone(440, i, 0.5f), Sample(mono, i));
            }

            AssertStereo(new WaveCreator().CreateWaveData(440, 100, channel: WaveCreator.WaveChannel.Stereo), 440, 440);
        }

        [Fact]
        public void CreateDoubleWaveData_PutsFreq1FirstAndFreq2SecondInEachStereoFrame()
        {
            AssertStereo(new WaveCreator().CreateDoubleWaveData(440, 1000, 100), 440, 1000);
        }

        [Fact]
        public void CreateDuplexWaveData_AlternatesFreq1OnEvenAndFreq2OnOddMonoSamples()
        {
            var wav = new WaveCreator().CreateDuplexWaveData(440, 1000, 100);
            AssertHeader(wav, 1, 44100, 2 * 4410);
            for (var i = 0; i < 4410; i++)
            {
                Assert.Equal(Tone(i % 2 == 0 ? 440 : 1000, i), Sample(wav, i));
            }
        }

        [Fact]
        public void CreateBlankData_WritesMonoSilence_AlsoPastTheIntOverflowOfRateTimesMilliSec_AndAtOtherBitDepths()
        {
            var wav = new WaveCreator().CreateBlankData(60000);
            // 60000 ms times 44100 is 2,646,000,000, beyond int.MaxValue, yet the body must hold
            // 2,646,000 two-byte samples.
            AssertHeader(wav, 1, 44100, 2 * 2646000);
            Assert.All(wav.Skip(44), b => Assert.Equal(0, b));

            // 8-bit samples are one unsigned byte each, silent at 128; 24-bit samples are three bytes.
            var eightBit = new WaveCreator().CreateBlankData(100, bitPerSample: 8);
            Assert.Equal(4410, BitConverter.ToInt32(eightBit, 40));
            Assert.Equal(Enumerable.Repeat((byte)128, 4410), eightBit.Skip(44));
            // The 24-bit depth is checked only through the total length: 44 plus 3 bytes for each
            // of 4410 samples.
            Assert.Equal(44 + 3 * 4410, new WaveCreator().CreateBlankData(100, bitPerSample: 24).Length);
        }

        [Fact]
        public void JoinWave_KeepsOneHeaderWithSummedSizes_ThenBaseBody_ThenAddedBody()
        {
            var tone = new WaveCreator().CreateWaveData(440, 100);
            var blank = new WaveCreator().CreateBlankData(50);
            var joined = new WaveEditor().JoinWave(tone, blank);
            // Only the added file's 44-byte header is dropped.
            Assert.Equal(tone.Length + blank.Length - 44, joined.Length);
            // 100 ms gives 4410 samples and 50 ms gives 2205, each two bytes.
            AssertHeader(joined, 1, 44100, 2 * (4410 + 2205));
            Assert.Equal(tone.Skip(44).Concat(blank.Skip(44)), joined.Skip(44));
        }

        [Fact]
        public void WaveHeader_ReadsTheFieldsOfACreatedWav()
        {
            var wav = new WaveCreator().CreateWaveData(440, 100, channel: WaveCreator.WaveChannel.Stereo, sampleRate: 8000);
            var header = new WaveHeader(wav);
            // Expected to equal the whole array length, unlike the RIFF size field AssertHeader
            // checks, which leaves out the first 8 bytes.
            Assert.Equal(wav.Length, header.FileSize);
            Assert.Equal(16, header.FormatChunkSize);
            Assert.Equal(1, header.FormatID);
            Assert.Equal(2, header.Channel);
            Assert.Equal(8000, header.SampleRate);
            // 8000 samples per second times 4-byte frames gives 32000.
            Assert.Equal(32000, header.BytePerSec);
            Assert.Equal(4, header.BlockSize);
            Assert.Equal(16, header.BitPerSample);
            Assert.Equal(wav.Length - 44, header.DataChunkSize);
        }
    }
}
