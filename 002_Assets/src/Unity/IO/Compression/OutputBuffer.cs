using System;

namespace Unity.IO.Compression
{
    // Writes into a byte array. Bits go in LSB-first, as deflate packs them; fewer than 8 wait in _bitBuf.
    internal class OutputBuffer
    {
        private readonly byte[] _byteBuffer;
        private int _pos;
        private uint _bitBuf;
        private int _bitCount;

        public OutputBuffer(byte[] output)
        {
            _byteBuffer = output;
        }

        // Bytes left in the array, not counting the waiting bits.
        public int FreeBytes
        {
            get { return _byteBuffer.Length - _pos; }
        }

        // Bytes the waiting bits take once flushed.
        public int BitsInBuffer
        {
            get { return (_bitCount + 7) / 8; }
        }

        // Writes n bits (n <= 16); bits must fit in n bits.
        public void WriteBits(int n, uint bits)
        {
            _bitBuf |= bits << _bitCount;
            _bitCount += n;
            while (_bitCount >= 8) {
                _byteBuffer[_pos++] = (byte)_bitBuf;
                _bitBuf >>= 8;
                _bitCount -= 8;
            }
        }

        // Pads the waiting bits with zeros up to a byte boundary.
        public void FlushBits()
        {
            if (_bitCount > 0) {
                WriteBits(8 - _bitCount, 0);
            }
        }

        // Little-endian, low byte first.
        public void WriteUInt16(ushort value)
        {
            WriteBits(16, value);
        }

        // Copies count bytes from offset; the output must be byte-aligned.
        public void WriteBytes(byte[] byteArray, int offset, int count)
        {
            Array.Copy(byteArray, offset, _byteBuffer, _pos, count);
            _pos += count;
        }
    }
}
