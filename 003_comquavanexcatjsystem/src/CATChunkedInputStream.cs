/*
 * Decodes chunked transfer encoding from a wrapped input stream and hands back only the chunk
 * payload bytes. The bulk read does the work. When the current chunk is used up, it parses the
 * next hexadecimal size line. It then reads no more than the bytes left in that chunk and consumes
 * the CRLF that follows the chunk's data. The single-byte read, the whole-array read and skip all
 * go through it, so they share the remaining-size counter and the end flag. A zero-size chunk sets
 * that end flag permanently.
 */
namespace com.quavanex.catjsystem {

    using System;

    public partial class CATChunkedInputStream : java.io.InputStream {
        private java.io.InputStream @in;
        private bool eos;
        /// <summary>
        /// Payload bytes left in the current chunk; below one means a size line must be parsed
        /// before reading more.
        /// </summary>
        private System.Int64 chunkSize;

        /// <summary>
        /// Reusable one-byte buffer that lets the single-byte read go through the bulk read.
        /// </summary>
        private System.SByte[] temp;

        public CATChunkedInputStream(java.io.InputStream @in) {
            this.temp = new System.SByte[1];
            this.@in = @in;
        }

        public override int read() {
            int res = read(temp, 0, 1);
            // Masking with 255 turns a signed byte such as -1 into 255, so a data byte can never
            // look like end of stream.
            return res <= 0 ? res : temp[0] & 255;
        }

        public override int available() {
            if (eos) return 0;
            // The chunk size is a long, so it is clamped to int range before comparing.
            int chunk = (int) System.Math.Min(chunkSize, 2147483647L);
            return System.Math.Min(chunk, @in.available());
        }

        public override int read(System.SByte[] b, int off, int len) {
            if (eos) return -1;
            int count = 0;
            int read = 0;
            do 
            {
                if (chunkSize < 1L) {
                    chunkSize = getChunkSize();
                    if (chunkSize == 0L) {
                        if (count == 0) return -1;
                        return count;
                    }
                }
 
                // The request is capped by both the caller's remaining room and the chunk
                // remainder, so a read never runs into the next size line; with len 100 and
                // chunkSize 10, at most 10 bytes are read before looping.
                read = @in.read(b, off + count, System.Math.Min(len - count, (int) System.Math.Min(chunkSize, 2147483647L)));

                if (read > 0) {
                    count += read;
                    chunkSize -= read;
                    // The CRLF after the chunk data is consumed exactly when the chunk ends, so
                    // that the next size parse starts on the size line.
                    if (chunkSize == 0L) skipCrLf();
                }
            } while (len - count > 0 && read > -1);
            // A stream that ends inside a chunk ends this one too, instead of reporting 0 bytes.
            return count == 0 && read == -1 ? -1 : count;
        }

        public override int read(System.SByte[] b) {
            return read(b, 0, b.Length);
        }

        public override System.Int64 skip(System.Int64 n) {
            if (eos) return 0L;
            System.Int64 skipped = 0L;
            System.SByte[] b;
            int aux;
            b = new System.SByte[1024];
            aux = -1;
            do 
            {
                // Reads into a throwaway 1024-byte buffer, asking for at most the bytes still to
                // skip, until n bytes are skipped or the stream ends.
                aux = read(b, 0, (int) System.Math.Min(b.Length, n - skipped));
                if (aux > 0) skipped += aux;
            } while (aux != -1 && skipped < n);
            return skipped;
        }

        /// <summary>
        /// Reads the next chunk-size line ("1a" or "1a;ext=x", hexadecimal) and returns the size.
        /// The last chunk "0" is followed by optional trailer lines and an empty line; these are
        /// read too and the stream is at its end.
        /// </summary>
        private System.Int64 getChunkSize() {
            System.String line = readLine();
            int i = line.IndexOf(';');
            // Extensions after ';' are dropped, so "1a;ext=x" parses as "1a", which is 26.
            if (i != -1) line = line.Substring(0, i);
            System.Int64 size;
            try {
                size = System.Convert.ToInt64(line.Trim(), 16);
            } catch (System.SystemException) {
                // Any parse failure is reported as an I/O error.
                throw new java.io.IOException("Invalid chunk encoding");
            }
            if (size == 0L) {
                while (readLine().Length > 0) ;
                eos = true;
            }
            return size;
        }

        private System.String readLine() {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            int c = @in.read();
            while (c != 10) {
                if (c == -1) throw new java.io.IOException("Invalid chunk encoding");
                // CR is dropped, so lines ending in CRLF or in a bare LF read the same; end of
                // stream before LF is an error.
                if (c != 13) sb.Append((char) c);
                c = @in.read();
            }
            return sb.ToString();
        }

        private void skipCrLf() {
            if (@in.read() != 13) throw new java.io.IOException("Invalid chunk encoding");
            if (@in.read() != 10) throw new java.io.IOException("Invalid chunk encoding");
        }
    }
}
