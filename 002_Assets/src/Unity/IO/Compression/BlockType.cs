/*
 * Block kinds with fixed values: uncompressed is 0, static is 1 and dynamic is 2.
 */
namespace Unity.IO.Compression
{
    internal enum BlockType
    {
        Uncompressed = 0, 
        Static = 1, 
        Dynamic = 2 
    }
}
