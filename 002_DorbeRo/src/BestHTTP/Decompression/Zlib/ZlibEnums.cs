/*
 * Zlib settings and states: block progress, compress or decompress direction, strategy, deflate
 * flavor, flush kind and stream format.
 */
namespace BestHTTP.Decompression.Zlib
{
    internal enum BlockState
    {
        NeedMore = 0,
        BlockDone = 1,
        FinishStarted = 2,
        FinishDone = 3
    }

    public enum CompressionMode
    {
        Compress = 0,
        Decompress = 1
    }

    public enum CompressionStrategy
    {
        Default = 0,
        Filtered = 1,
        HuffmanOnly = 2
    }

    internal enum DeflateFlavor
    {
        Store = 0,
        Fast = 1,
        Slow = 2
    }

    public enum FlushType
    {
        /// <summary>
        /// None is zero, the value an unset FlushType holds.
        /// </summary>
        None = 0,
        Partial = 1,
        Sync = 2,
        Full = 3,
        Finish = 4
    }

    internal enum ZlibStreamFlavor
    {
        /// <summary>
        /// The three stream flavors use explicit nonzero values, so default(ZlibStreamFlavor),
        /// which is zero, matches none of them.
        /// </summary>
        ZLIB = 1950,
        DEFLATE = 1951,
        GZIP = 1952
    }
}
