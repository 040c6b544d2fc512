namespace Unity.IO.Compression
{
    // The bytes still to compress: Count bytes of Buffer from StartIndex on.
    internal class DeflateInput
    {
        public byte[] Buffer { get; set; }

        public int Count { get; set; }

        public int StartIndex { get; set; }

        // The first n bytes are done: the window moves past them.
        public void ConsumeBytes(int n)
        {
            StartIndex += n;
            Count -= n;
        }
    }
}
