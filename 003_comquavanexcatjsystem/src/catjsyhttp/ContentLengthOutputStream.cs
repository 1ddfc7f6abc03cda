/*
 * Makes a wrapped stream carry exactly the declared number of bytes. Writes that would pass the
 * length throw IOException. close pads any shortfall with zero bytes and flushes, but leaves the
 * wrapped stream open.
 */
using System;
using com.ms.vjsharp.cor;
namespace com.quavanex.catjsystem.catjsyhttp
{
	
	public class ContentLengthOutputStream:java.io.OutputStream
	{
		private java.io.OutputStream _outputStream;
		private long _totalLength;
		private long _currentLength;
		
		public ContentLengthOutputStream(java.io.OutputStream stream, long length)
		{
			_outputStream = stream;
			_totalLength = length;
		}
		
		[JavaThrownExceptions("1;java/io/IOException;")]
		public override void  write(int b)
		{
			if (_currentLength++ >= _totalLength)
				throw new java.io.IOException("write beyond limit");
			_outputStream.write(b);
		}
		
		[JavaThrownExceptions("1;java/io/IOException;")]
		public override void  close()
		{
			// Example: length 10 with 7 bytes written sends three zero bytes before the flush.
			while (_currentLength++ < _totalLength)
				_outputStream.write(0);
			
			_outputStream.flush();
		}
		
		[JavaThrownExceptions("1;java/io/IOException;")]
		public override void  flush()
		{
			_outputStream.flush();
		}
		
		[JavaThrownExceptions("1;java/io/IOException;")]
		public override void  write(sbyte[] b, int off, int len)
		{
			// The whole array is checked before anything is written, so an oversized write sends
			// no bytes and leaves the count unchanged.
			if (_currentLength + len > _totalLength)
				throw new java.io.IOException("write beyond limit");
			_currentLength += len;
			_outputStream.write(b, off, len);
		}
		
		[JavaThrownExceptions("1;java/io/IOException;")]
		public override void  write(sbyte[] b)
		{
			write(b, 0, b.Length);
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
