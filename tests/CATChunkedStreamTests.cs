/*
 * Runs the chunked output and input streams against each other and against hand-written chunked
 * text. It checks the hex size header, the closing zero chunk, the read-back, and writing after
 * close. It also checks chunk extensions, trailers, where the stream is left, a bad size, a
 * cut-off body and skip.
 */
using com.quavanex.catjsystem;
using Xunit;
using S = com.ms.vjsharp.lang.StringImpl;

namespace BackEnd.Tests
{
    public class CATChunkedStreamTests
    {
        static java.io.InputStream In(string s) { return new java.io.ByteArrayInputStream(S.getBytes(s)); }

        // What the output cuts into hex-sized chunks the input reads back, with extensions and a trailer.
        [Fact]
        public void ChunkedOutputIsReadBackByTheInputWhichRejectsBadSizes()
        {
            java.io.ByteArrayOutputStream bytes = new java.io.ByteArrayOutputStream();
            // A chunk size of 16 is why the first chunk header asserted below is hex 10 followed
            // by exactly sixteen characters.
            CATChunkedOutputStream chunked = new CATChunkedOutputStream(bytes, 16);
            sbyte[] data = S.getBytes("0123456789abcdefghijklmnopqrstuvwxyz");
            chunked.write(data, 0, data.Length);
            chunked.write('!');
            chunked.close();
            string text = S.createString(bytes.toByteArray());
            Assert.Contains("10\r\n0123456789abcdef\r\n", text);
            Assert.EndsWith("\r\n0\r\n\r\n", text);
            Assert.Equal("0123456789abcdefghijklmnopqrstuvwxyz!", HttpTests.Read(new CATChunkedInputStream(In(text))));
            // xUnit's Assert.Throws matches the exact type, so writing after close must throw
            // java.lang.RuntimeException itself, not a subclass such as IOException.
            Assert.Throws<java.lang.RuntimeException>(() => chunked.write('x'));

            java.io.InputStream raw = In("5;name=v\r\nhello\r\n6\r\n world\r\n0\r\nTrailer: x\r\n\r\nnext");
            Assert.Equal("hello world", HttpTests.Read(new CATChunkedInputStream(raw)));
            Assert.Equal("next", HttpTests.Read(raw)); // the stream is left after the last chunk
            // 'zz' is not a hex chunk size, so the first read fails with IOException.
            Assert.Throws<java.io.IOException>(() => HttpTests.Read(new CATChunkedInputStream(In("zz\r\nhello\r\n"))));
            Assert.Equal("hel", HttpTests.Read(new CATChunkedInputStream(In("5\r\nhel")))); // cut short: ends
            CATChunkedInputStream skipped = new CATChunkedInputStream(In("5\r\nhello\r\n6\r\n world\r\n0\r\n\r\n"));
            // skip counts only body bytes, not the size line, so skipping two bytes of 'hello'
            // leaves 'llo' plus the next chunk.
            Assert.Equal(2L, skipped.skip(2));
            Assert.Equal("llo world", HttpTests.Read(skipped));
        }
    }
}
