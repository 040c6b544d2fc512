using System;
using System.Linq;

namespace Unity.IO.Compression
{
    // We can use copy encoder to create a flush block
    // This block will not compress data but will let us 
    // to Pad bits up to byte.
    internal class CopyEncoder
    {
        // Block header is 3 bits
        // LEN - 2 bytes
        // NLEN - 2 bytes
        private const int PaddingSize = 5; // we need 5 byte buffer to store byte padding + block

        // This is not required to buil uncompressed block
        // 65535 
        // Deflate spec permits as maximum block size as 65535 bytes
        private const int MaxUncompressedBlockSize = 64 * 1024;     

        public CopyEncoder() { }

        public void GetBlock(DeflateInput input, OutputBuffer output, bool isFinal)
        {
            // NOTE: This function can send multiple blocks at once
            int len = 0;

            // With null input, len stays 0 and an empty stored block is written. This only
            // byte-aligns the stream.
            if (input != null) {
                // find size of output
                len = Math.Min(input.Count, output.FreeBytes - PaddingSize - output.BitsInBuffer);

                // Keeps the block below the 16-bit LEN limit: 65536 - 5 = 65531.
                if (len > MaxUncompressedBlockSize - PaddingSize) {
                    len = MaxUncompressedBlockSize - PaddingSize; // 65531
                }
            }

            if (isFinal) {
                // The 3 header bits are BFINAL followed by BTYPE 00 (stored), so the value is 1
                // for the final block and 0 otherwise.
                output.WriteBits(3, 1);
            }
            else {
                // non final block
                output.WriteBits(3, 0);
            }

            // 1. Pad bits up to byte
            // 2. Window is byte alligned right now
            output.FlushBits();

            // We are ready to save
            WriteLenNLen((ushort)len, output);  // len + nlen

            // copy bytes
            if (input != null && len > 0) {
                output.WriteBytes(input.Buffer, input.StartIndex, len);
                // Only the written bytes are consumed. The rest of the input goes into later
                // blocks.
                input.ConsumeBytes(len);
            }
        }

        private void WriteLenNLen(ushort len, OutputBuffer output)
        {
            // Write LEN
            output.WriteUInt16(len);
            // NLEN is the one's complement of LEN: a len of 5 gives 0xFFFA.
            ushort nlen = (ushort)~len;

            // Writer NLEN
            output.WriteUInt16(nlen);
        }
    }
}
