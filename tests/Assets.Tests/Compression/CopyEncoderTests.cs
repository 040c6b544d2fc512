using System;
using Unity.IO.Compression;
using Xunit;

namespace Assets.Tests.Compression
{
    public class CopyEncoderTests
    {
        private static byte[] Written(byte[] output, OutputBuffer buffer)
        {
            var bytes = new byte[output.Length - buffer.FreeBytes];
            Array.Copy(output, bytes, bytes.Length);
            return bytes;
        }

        [Fact]
        public void GetBlock_WritesStoredBlockOfWhatFitsAndLeavesTheRest()
        {
            var data = new byte[] { 9, 9, 10, 20, 30, 40, 50, 60, 70 };
            var input = new DeflateInput { Buffer = data, StartIndex = 2, Count = 7 };
            var output = new byte[10];
            var buffer = new OutputBuffer(output);

            new CopyEncoder().GetBlock(input, buffer, false);

            // BFINAL 0, BTYPE 00, padded to a byte; LEN 5, NLEN 0xFFFA (little-endian); the 5 bytes that fit.
            Assert.Equal(new byte[] { 0x00, 0x05, 0x00, 0xFA, 0xFF, 10, 20, 30, 40, 50 }, Written(output, buffer));
            Assert.Equal(7, input.StartIndex);
            Assert.Equal(2, input.Count);
        }

        [Fact]
        public void GetBlock_NullInputFinal_AlignsPendingBitsAndWritesEmptyBlock()
        {
            var output = new byte[16];
            var buffer = new OutputBuffer(output);
            buffer.WriteBits(6, 0x2A); // bits of an earlier block still waiting

            new CopyEncoder().GetBlock(null, buffer, true);

            // 0x2A, then BFINAL 1 at bit 6 and BTYPE 00 over into the next byte, padded; LEN 0, NLEN 0xFFFF.
            Assert.Equal(new byte[] { 0x6A, 0x00, 0x00, 0x00, 0xFF, 0xFF }, Written(output, buffer));
        }
    }
}
