/*
 * Direction of a compression operation. Decompress is 0, so it is the default value.
 */
namespace Unity.IO.Compression
{
    public enum CompressionMode
    {
        Decompress,
        Compress,
    }
}
