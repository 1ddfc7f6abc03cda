using System.Text;
using com.quavanex.catjsystem;
using Xunit;

namespace BackEnd.Tests
{
    public class CATChunkedStreamTests
    {
        static sbyte[] Bytes(string s)
        {
            return System.Array.ConvertAll(Encoding.ASCII.GetBytes(s), b => (sbyte)b);
        }

        static string Text(java.io.ByteArrayOutputStream bytes)
        {
            return Encoding.ASCII.GetString(System.Array.ConvertAll(bytes.toByteArray(), b => (byte)b));
        }

        [Fact]
        public void OutputIsCutIntoHexSizedChunksAndEnds()
        {
            java.io.ByteArrayOutputStream bytes = new java.io.ByteArrayOutputStream();
            CATChunkedOutputStream chunked = new CATChunkedOutputStream(bytes, 16);
            sbyte[] data = Bytes("0123456789abcdefghijklmnopqrstuvwxyz");
            chunked.write(data, 0, data.Length);
            chunked.write('!');
            chunked.close();
            string text = Text(bytes);
            Assert.EndsWith("\r\n0\r\n\r\n", text);
            Assert.Contains("10\r\n0123456789abcdef\r\n", text);
            Assert.Equal("0123456789abcdefghijklmnopqrstuvwxyz!", Decode(text));
            Assert.Throws<java.lang.RuntimeException>(() => chunked.write('x'));
        }

        // Reads an HTTP chunked body back.
        static string Decode(string text)
        {
            StringBuilder body = new StringBuilder();
            int at = 0;
            while (true)
            {
                int eol = text.IndexOf("\r\n", at);
                int size = System.Convert.ToInt32(text.Substring(at, eol - at), 16);
                if (size == 0)
                    return body.ToString();
                body.Append(text, eol + 2, size);
                at = eol + 2 + size + 2;
            }
        }
    }
}
