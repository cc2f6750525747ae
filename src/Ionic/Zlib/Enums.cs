namespace Ionic.Zlib
{
    /// <summary>
    /// Describes how to flush the current deflate operation.
    /// </summary>
    /// <remarks>
    /// The different FlushType values are useful when using a Deflate in a streaming application.
    /// </remarks>
    public enum FlushType
    {
        /// <summary>No flush at all.</summary>
        None,

        /// <summary>Closes the current block, but doesn't flush it to the output.</summary>
        Partial,

        /// <summary>Use this during compression to specify that all pending output should be 
        /// flushed to the output buffer and the output should be aligned on a byte boundary.  
        /// You might use this in a streaming communication scenario, so that the decompressor can get all input data
        /// available so far.  When using this with a ZlibCodec, <c>AvailableBytesIn</c> will be zero 
        /// after the call if enough output space has been provided before the call.  Flushing will 
        /// degrade compression and so it should be used only when necessary.
        /// </summary>
        Sync,

        /// <summary>
        /// Use this during compression to specify that all output should be flushed, as with
        /// FlushType.Sync, but also, the compression state should be reset so that decompression can
        /// restart from this point if previous compressed data has been damaged or if random access
        /// is desired.  Using FlushType.Full too often can significantly degrade the compression.
        /// </summary>
        Full,

        /// <summary>Signals the end of the compression/decompression stream.</summary>
        Finish,
    }

    /// <summary>
    /// Specifies whether a stream compresses or decompresses its data.
    /// </summary>
    public enum CompressionMode
    { 
        
        /// <summary>
        /// Compresses the data.
        /// </summary>
        Compress,
        /// <summary>
        /// Expands the data.
        /// </summary>
        Decompress,
    }

    // Describes the state of the current deflate block (implementation internals only)
    internal enum BlockState
    {
        /// <summary>
        /// The data is not yet flushed.
        /// </summary>
        NeedMore,

        /// <summary>
        /// No pending data remains.
        /// </summary>
        BlockDone,

        /// <summary>
        /// All pending data has been flushed.
        /// </summary>
        FinishStarted,

        /// <summary>
        /// Finalization is done.
        /// </summary>
        FinishDone,
    }

    /// <summary>
    /// Describes the strategy used by the compressor.
    /// </summary>
    public enum CompressionStrategy
    {
        /// <summary>
        /// The <c>Default</c> strategy is probably the best for normal data.
        /// </summary>
        Default,

        /// <summary>
        /// The <c>Filtered</c> strategy is intended to be used most effectively with
        /// data produced by a filter or predictor.  By this definition, filtered data
        /// consists mostly of small values with a somewhat random distribution.  In this
        /// case, the compression algorithm is tuned to compress them better.  
        /// </summary>
        Filtered,

        /// <summary>
        /// Using <c>HuffmanOnly</c> will force the compressor to do Huffman encoding only, with no 
        /// string matching.
        /// </summary>
        HuffmanOnly,
    }

    /// <summary>
    /// Internal, so code outside this assembly cannot name these values; Store is 0 and the
    /// default.
    /// </summary>
    internal enum DeflateFlavor
    {
        Store,
        Fast,
        Slow
    }

    /// <summary>
    ///  Indicates whether the stream contains Zlib or Gzip output.
    /// </summary>
    internal enum ZlibStreamFlavor
    {
        /// <summary>
        /// The data is Zlib format.
        /// </summary>
        ZLIB = 1950,

        /// <summary>
        /// The data is Deflate format.
        /// </summary>
        DEFLATE = 1951,

        /// <summary>
        /// The data is Gzip format.
        /// </summary>
        GZIP = 1952,
    }
}
