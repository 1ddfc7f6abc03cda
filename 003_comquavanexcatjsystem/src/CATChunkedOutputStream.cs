/*
 * Buffers bytes written to it and sends them to the wrapped stream as size-prefixed chunks: each
 * flush writes the buffered byte count in hexadecimal, the crlf bytes, the buffered data and crlf
 * again. write stores bytes in the shared buffer and count, and flushes a full buffer before
 * storing more. endOfStream, which close also reaches, sends the remaining bytes, writes
 * emptyChunk, and from then on every non-empty write throws.
 */
namespace com.quavanex.catjsystem {

    using System;
    using System.Text;

    public class CATChunkedOutputStream : java.io.OutputStream {
        /// <summary>
        /// Holds bytes not yet sent; it is set to null by endOfStream.
        /// </summary>
        public System.SByte[] buffer;
        public java.io.OutputStream @out;
        /// <summary>
        /// Number of valid bytes at the start of buffer, kept between 0 and buffer.Length.
        /// </summary>
        public int count;
        private static readonly System.SByte[] crlf = new System.SByte[]{(System.SByte) 13, (System.SByte) 10};
        private static readonly System.SByte[] emptyChunk = new System.SByte[]{
            (System.SByte) 48,
            (System.SByte) 13,
            (System.SByte) 10,
            (System.SByte) 13,
            (System.SByte) 10
        };

        /// <summary>
        /// Set once by endOfStream; after that, write calls with data throw before buffer is
        /// touched.
        /// </summary>
        private bool eos;

        /// <summary>
        /// Uses a 1024-byte buffer, so each full chunk carries 1024 bytes.
        /// </summary>
        public CATChunkedOutputStream(java.io.OutputStream @out)
            : this(@out, 1024) {
        }

        public CATChunkedOutputStream(java.io.OutputStream @out, int size) {
            this.@out = @out;

            // A non-positive size is rejected here, after @out is assigned but before buffer is
            // created.
            if (size <= 0) throw new java.lang.IllegalArgumentException("Buffer size <= 0");

            this.buffer = new System.SByte[size];
        }

        public override void write(int b) {
            if (eos) throw new java.lang.RuntimeException("write after endOfStream");
            // Flushing first makes room, so a full buffer goes out as one chunk of exactly
            // buffer.Length bytes.
            if (count >= buffer.Length) flush();
            buffer[count++] = (System.SByte)b;
        }

        public override void flush() {
            flush(true);
        }

        public virtual void flush(bool b) {
            if (count > 0) {
                // Convert.ToString with base 16 gives lowercase hex without padding, for example
                // 300 becomes "12c" and 1024 becomes "400".
                @out.write(StrToSbyteArr(System.Convert.ToString(count, 16)));

                @out.write(crlf);
                @out.write(buffer, 0, count);
                @out.write(crlf);

                count = 0;
                if (b) @out.flush();
            }
        }

        /// <summary>
        /// Repeated calls do nothing once eos is set, so close may follow endOfStream.
        /// </summary>
        public virtual void endOfStream() {
            if (!eos) {
                flush(false);
                eos = true;
                @out.write(emptyChunk);
                @out.flush();
                buffer = null;
            }
        }

        public override void close() {
            endOfStream();
        }

        public override void write(System.SByte[] b, int off, int len) {
            if (b == null) throw new System.NullReferenceException();

            if (off < 0 || off > b.Length || len < 0 || off + len > b.Length || off + len < 0) throw new java.lang.IndexOutOfBoundsException();
            // An empty write returns before the eos check, so it does not throw even after
            // endOfStream.
            if (len == 0) return;

            if (eos) throw new java.lang.RuntimeException("write after endOfStream");
            int remaining = buffer.Length - count;
            if (len <= remaining) {
                System.Array.Copy(b, off, buffer, count, len);
                count += len;
            } else {
                System.Array.Copy(b, off, buffer, count, remaining);
                count += remaining;
                // The loop body is flush(); the copying happens in the increment clause. Each pass
                // sends the full buffer and then refills it with up to buffer.Length further
                // bytes, so the last piece stays buffered. Example: buffer 1024, count 1000, len
                // 3000. The first 24 bytes fill the buffer. Three flushes then send 1024 bytes
                // each, and 928 bytes are left with count 928.
                for (int length = len - remaining, offset = off + remaining; length > 0; remaining = System.Math.Min(buffer.Length, length), System.Array.Copy(b, offset, buffer, 0, remaining), count += remaining, offset += remaining, length -= remaining) flush();
            }
        }

        public override void write(System.SByte[] b) {
            write(b, 0, b.Length);
        }

        /// <summary>
        /// Converts the text to ASCII bytes one-to-one. Hex digits are all ASCII, so no character
        /// is lost.
        /// </summary>
        private static System.SByte[] StrToSbyteArr(System.String sourceString) {
            System.Text.ASCIIEncoding enc = new ASCIIEncoding();
            System.Byte[] tempByteArr = enc.GetBytes(sourceString);
            System.SByte[] toReturn = new System.SByte[tempByteArr.Length];           
            for (int index = 0; index < tempByteArr.Length; ) {
                toReturn[index] = (System.SByte)tempByteArr[index];
                index++;   
            }
            return toReturn;
        }
    }
}
