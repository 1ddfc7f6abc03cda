/*
 * Exposes at most max bytes of a wrapped stream and reports end of stream (-1) once that many have
 * been read. Reads past the limit never touch the wrapped stream.
 */
using System;
using com.ms.vjsharp.cor;
namespace com.quavanex.catjsystem.catjsyhttp
{
	
	public class ContentLengthInputStream:java.io.InputStream
	{
		
		private java.io.InputStream @is;
		private long max;
		private long count;
		
		public ContentLengthInputStream(java.io.InputStream @is, long max)
		{
			this.@is = @is;
			this.max = max;
		}
		
		[JavaThrownExceptions("1;java/io/IOException;")]
		public override int read()
		{
			if (count++ >= max)
				return - 1;
			return @is.read();
		}
		
		[JavaThrownExceptions("1;java/io/IOException;")]
		public override int read(sbyte[] b, int off, int len)
		{
			if (count >= max)
				return - 1;
			// The request is trimmed to the bytes left. For example, max 100, count 90 and len 32
			// give l = 10; the int cast holds because max - count is then below len.
			int l = (count + len <= max)?len:(int) (max - count);
			l = @is.read(b, off, l);
			count += l;
			return l;
		}
		
		[JavaThrownExceptions("1;java/io/IOException;")]
		public override int read(sbyte[] b)
		{
			return read(b, 0, b.Length);
		}
		
		[JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		[com.ms.vjsharp.cor.JavaFlags(4227077)]
		public override System.Object MemberwiseClone()
		{
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			return base.MemberwiseClone();
		}
		
		[com.ms.vjsharp.cor.JavaFlags(4227073)]
		public override System.String ToString()
		{
			return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
		}
	}
}
