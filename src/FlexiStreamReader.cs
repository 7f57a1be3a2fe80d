/*
 * Reads text as strict UTF-8 and, on the first invalid byte sequence, switches to Encoding.Default
 * for the rest of the stream, then reports the encoding in use through CurrentEncoding. The reader
 * is built on a private Encoding wrapper. Its decoder catches DecoderFallbackException, replaces
 * the wrapper's shared inner encoding and decodes the same bytes again. Callers read some text
 * first and only then query CurrentEncoding. The answer reflects only bytes decoded so far.
 */
using System.IO;
using System.Text;

namespace ALVERIX.VketCloudSDK.DebugLog {
    public class FlexiStreamReader : StreamReader
    {
        /// <summary>
        /// Passing true turns on byte-order-mark detection. A stream starting with a recognised BOM
        /// may therefore be decoded with the encoding the BOM names instead of the wrapper.
        /// </summary>
        public FlexiStreamReader(Stream stream) : base(stream, new EncodingProvider(), true) { }
        public FlexiStreamReader(string path) : base(path, new EncodingProvider(), true) { }

        /// <summary>
        /// Before any read, or with no fallback, this returns the strict UTF-8 encoding. After a
        /// fallback it returns Encoding.Default. If BOM detection replaced the wrapper, it returns
        /// that encoding unchanged.
        /// </summary>
        public override Encoding CurrentEncoding
        {
            get
            {
                EncodingProvider provider = base.CurrentEncoding as EncodingProvider;
                if (null != provider) return provider.InternalEncoding;
                else return base.CurrentEncoding;
            }
        }

        private class EncodingProvider : Encoding
        {
            public EncodingProvider() : base()
            {
                // throwOnInvalidBytes is true, so invalid UTF-8 raises DecoderFallbackException.
                // That exception is the only trigger for the switch.
                m_internalEncoding = new UTF8Encoding(true, true);
            }

            public override int GetByteCount(char[] chars, int index, int count)
            {
                return m_internalEncoding.GetByteCount(chars, index, count);
            }

            public override int GetBytes(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex)
            {
                return m_internalEncoding.GetBytes(chars, charIndex, charCount, bytes, byteIndex);
            }

            /// <summary>
            /// m_useAnsi makes the switch one-way and one-time. A second failure, now under
            /// Default, is rethrown to the caller.
            /// </summary>
            public override int GetCharCount(byte[] bytes, int index, int count)
            {
                try
                {
                    return m_internalEncoding.GetCharCount(bytes, index, count);
                }
                catch (DecoderFallbackException)
                {
                    if (m_useAnsi) throw;
                    m_useAnsi = true;
                    // The swap is stored on the shared instance, so later calls and
                    // CurrentEncoding see Default too.
                    m_internalEncoding = Default;
                    return m_internalEncoding.GetCharCount(bytes, index, count);
                }
            }

            public override int GetChars(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex)
            {
                try
                {
                    return m_internalEncoding.GetChars(bytes, byteIndex, byteCount, chars, charIndex);
                }
                catch (DecoderFallbackException)
                {
                    if (m_useAnsi) throw;
                    m_useAnsi = true;
                    m_internalEncoding = Default;
                    return m_internalEncoding.GetChars(bytes, byteIndex, byteCount, chars, charIndex);
                }
            }

            public override int GetMaxByteCount(int charCount)
            {
                try
                {
                    return m_internalEncoding.GetMaxByteCount(charCount);
                }
                catch (DecoderFallbackException)
                {
                    if (m_useAnsi) throw;
                    m_useAnsi = true;
                    m_internalEncoding = Default;
                    return m_internalEncoding.GetMaxByteCount(charCount);
                }
            }

            public override int GetMaxCharCount(int byteCount)
            {
                try
                {
                    return m_internalEncoding.GetMaxCharCount(byteCount);
                }
                catch (DecoderFallbackException)
                {
                    if (m_useAnsi) throw;
                    m_useAnsi = true;
                    m_internalEncoding = Default;
                    return m_internalEncoding.GetMaxCharCount(byteCount);
                }
            }

            /// <summary>
            /// The reader decodes buffer by buffer, so the decoder keeps a character that a buffer
            /// boundary splits for the next buffer instead of taking it as invalid.
            /// </summary>
            public override Decoder GetDecoder()
            {
                return new FallbackDecoder(this);
            }

            public Encoding InternalEncoding { get { return m_internalEncoding; } }

            private Encoding m_internalEncoding;
            private bool m_useAnsi;

            /// <summary>
            /// StreamReader decodes through this decoder. Each failing call retries the same buffer
            /// with a fresh Default decoder.
            /// </summary>
            private class FallbackDecoder : Decoder
            {
                public FallbackDecoder(EncodingProvider provider)
                {
                    m_provider = provider;
                    // The inner decoder is taken from whichever encoding is current at
                    // construction. A decoder created after a fallback starts directly on Default.
                    m_decoder = provider.m_internalEncoding.GetDecoder();
                }

                public override int GetCharCount(byte[] bytes, int index, int count)
                {
                    return m_decoder.GetCharCount(bytes, index, count);
                }

                public override int GetChars(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex)
                {
                    return GetChars(bytes, byteIndex, byteCount, chars, charIndex, false);
                }

                /// <summary>
                /// flush false lets the inner decoder keep a trailing partial character until the
                /// next buffer arrives.
                /// </summary>
                public override int GetChars(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex, bool flush)
                {
                    try
                    {
                        return m_decoder.GetChars(bytes, byteIndex, byteCount, chars, charIndex, flush);
                    }
                    catch (DecoderFallbackException)
                    {
                        if (m_provider.m_useAnsi) throw;
                        m_provider.m_useAnsi = true;
                        // This records the switch on the provider, so CurrentEncoding then reports
                        // Default.
                        m_provider.m_internalEncoding = Default;
                        // The replacement decoder starts empty, so partial bytes held by the old
                        // UTF-8 decoder are not carried over.
                        m_decoder = Default.GetDecoder();
                        return m_decoder.GetChars(bytes, byteIndex, byteCount, chars, charIndex, flush);
                    }
                }

                private readonly EncodingProvider m_provider;
                /// <summary>
                /// This field is not readonly because the fallback replaces it.
                /// </summary>
                private Decoder m_decoder;
            }
        }
    }
}
