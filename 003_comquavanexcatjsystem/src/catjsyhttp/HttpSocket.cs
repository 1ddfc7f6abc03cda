/*
 * Pairs an open socket with the parsed URL it serves, a last-used time and a proxified flag. The
 * streams are fetched from the socket on first request and cached, so every later call returns the
 * same stream object. Nothing here updates the last-used time or the flag; callers set both.
 */
using System;
using com.ms.vjsharp.cor;
namespace com.quavanex.catjsystem.catjsyhttp
{
	
	public class HttpSocket
	{
		private java.net.Socket _socket;
		/// <summary>
		/// Stays 0 until setLastUsed is called; the value is whatever time the caller passes.
		/// </summary>
		private long _lastUsed;
		private CATParsedURL _url;
		private bool proxified = false;
		
		private java.io.InputStream _inputStream = null;
		private java.io.OutputStream _outputStream = null;
		
		[com.ms.vjsharp.cor.JavaFlags(4)]
		public HttpSocket(java.net.Socket iSocket, CATParsedURL iURL)
		{
			_socket = iSocket;
			_url = iURL;
		}
		
		[com.ms.vjsharp.cor.JavaFlags(4)]
		public virtual long getLastUsed()
		{
			return _lastUsed;
		}
		
		[com.ms.vjsharp.cor.JavaFlags(4)]
		public virtual void  setLastUsed(long iTime)
		{
			_lastUsed = iTime;
		}
		
		[com.ms.vjsharp.cor.JavaFlags(4)]
		public virtual CATParsedURL getURL()
		{
			return _url;
		}
		
		[com.ms.vjsharp.cor.JavaFlags(4)]
		public virtual java.net.Socket getSocket()
		{
			return _socket;
		}
		
		[com.ms.vjsharp.cor.JavaFlags(4)]
		public virtual bool isProxified()
		{
			return proxified;
		}
		
		[com.ms.vjsharp.cor.JavaFlags(4)]
		public virtual void  setProxified(bool b)
		{
			proxified = b;
		}
		
		[JavaThrownExceptions("1;java/io/IOException;")]
		[com.ms.vjsharp.cor.JavaFlags(4)]
		public virtual java.io.InputStream getInputStream()
		{
			// If the socket throws IOException, the field stays null and the next call tries
			// again.
			if (_inputStream == null)
				_inputStream = _socket.getInputStream();
			return _inputStream;
		}
		
		[JavaThrownExceptions("1;java/io/IOException;")]
		[com.ms.vjsharp.cor.JavaFlags(4)]
		public virtual java.io.OutputStream getOutputStream()
		{
			if (_outputStream == null)
				_outputStream = _socket.getOutputStream();
			return _outputStream;
		}
		
		[JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		[com.ms.vjsharp.cor.JavaFlags(4227077)]
		public virtual System.Object MemberwiseClone()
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
