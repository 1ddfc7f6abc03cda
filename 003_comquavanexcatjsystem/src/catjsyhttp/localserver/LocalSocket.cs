/*
 * Stands in for an HTTP socket by serving each request inside the current process. The caller
 * writes request bytes into a memory buffer from getOutputStream, then reads the reply from the
 * stream that getInputStream returns. The first read after a write sends the buffered bytes as one
 * request and buffers the whole response for the reads that follow. In reentrant mode the request
 * goes to CATServletManager within the current session. Otherwise it goes to a single static
 * LocalServletManager, created by the first non-reentrant init, with the in-server flag raised
 * during the call. The request must be written before the first read.
 */
namespace com.quavanex.catjsystem.catjsyhttp.localserver
{
	using System;

	using com.quavanex.catjsystem.catjsyenv;

	/// <summary>	This class simulate http on Cat system with a local server</summary>
	public class LocalSocket
	{
		private static readonly CATTrace _trace = (CATTrace) CATTrace.getInstance(SystemDefinition.CATJSystem);
		/// <summary>
		/// Static, so every non-reentrant socket shares it once it exists, and no shown code clears
		/// it.
		/// </summary>
		private static LocalServletManager localServletManager = null;

		/// <summary>	Simulate reentrancy !</summary>
		private bool reentrantMode;
		private ResponseStream _inputStream;
		/// <summary>
		/// Collects request bytes; ResponseStream drains and resets it whenever a read finds it
		/// non-empty.
		/// </summary>
		private java.io.ByteArrayOutputStream _outputStream;

		/// <summary>	Constructor called by HttpSocket</summary>
		public LocalSocket(bool reent, System.Uri iUrl)
		{
			_inputStream = new ResponseStream(this);
			_outputStream = new java.io.ByteArrayOutputStream();

			_trace.println(new System.Text.StringBuilder().Append("New LocalSocket for Uri ").Append(iUrl.AbsoluteUri).Append(!reent?" server simulation":" reentrancy").ToString());
			reentrantMode = reent;
		}


		/// <exception cref="CloneNotSupportedException"></exception>
		/// <since>1.1</since>
		public virtual System.Object MemberwiseClone()
		{
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			return base.MemberwiseClone();
		}

		/// <since>1.1</since>
		public override System.String ToString()
		{
			// The identity hash code makes the label differ per instance in trace output.
			return new System.Text.StringBuilder().Append("LocalSocket").Append(java.lang.System.identityHashCode(this)).ToString();
		}

		/// <exception cref="java.io.IOException"></exception>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public virtual void close()
		{
		}

		/// <exception cref="java.io.IOException"></exception>
		public virtual java.io.InputStream getInputStream()
		{
			// Both getters run init first, so either may be called first.
			LocalSocket _this = this;
			_this.init();
			return (_inputStream);
		}

		/// <exception cref="java.io.IOException"></exception>
		public virtual java.io.OutputStream getOutputStream()
		{
			LocalSocket _this = this;
			_this.init();
			return (_outputStream);
		}

		/// <summary>
		/// In reentrant mode requests never reach localServletManager, so nothing is built;
		/// otherwise only the first call finds it null and creates it.
		/// </summary>
		private void  init()
		{
			// If it is reentrancy, then there is nothing to do
			if (!(reentrantMode || localServletManager != null))
			{
				_trace.println(new System.Text.StringBuilder().Append("Initialize local server ").ToString());
				
				// New local servlet Manager
				localServletManager = new LocalServletManager();
				// Initialization
				CATEnvironment env = CATSession.getCurrentSession().getEnv();
				// The in-server flag is forced on only while the manager initializes, then the
				// caller's value is put back.
				bool wasInServer = CATUtilities.isInServer();
				CATUtilities.setInServer(true);
				localServletManager.init(env.getValue("CATInstallPath", null));
				CATUtilities.setInServer(wasInServer);
			}
		}

		/// <summary>
		/// Reads the reply to the request buffered in the enclosing socket, sending that request
		/// lazily on the first read after it was written.
		/// </summary>
		private class ResponseStream:java.io.InputStream
		{
			private LocalSocket enclosingInstance;

			/// <summary>
			/// Holds the response of the most recent request; later reads consume it byte by byte.
			/// </summary>
			public java.io.ByteArrayInputStream bais; 

			/// <exception cref="java.io.IOException"></exception>
			public override int read()
			{
				// A non-empty buffer means a new request was written since the last exchange. For
				// example, writing a 120-byte request and then reading sends those 120 bytes once,
				// and later reads continue through the stored reply.
				if ((enclosingInstance._outputStream != null) && (enclosingInstance._outputStream.size() > 0))
				{
					sbyte[] ba = enclosingInstance._outputStream.toByteArray();
					// Clearing the buffer keeps the same request from being sent again on the next
					// read.
					enclosingInstance._outputStream.reset();
					LocalSocket._trace.println("Sending request to local server...");

					// Host and port are fixed, whatever Uri the socket was built with.
					LocalSocketRequest req = new LocalSocketRequest  (new java.io.ByteArrayInputStream(ba), "localhost", 80);
					java.io.ByteArrayOutputStream bout = new java.io.ByteArrayOutputStream();
					LocalSocketResponse resp = new LocalSocketResponse(bout, req);
					if (enclosingInstance.reentrantMode)
					{
						CATServletRequest localreq = new LocalServletRequest(req, resp);
						CATServletManager.internalService(CATSession.getCurrentSession(), req.getServletPath(), req.getPathInfo(), localreq);
					}
					else
					{
						// The caller's in-server flag and, if it was set, its current session are
						// saved so that they are restored once service returns.
						bool prev = CATUtilities.isInServer();
						CATSession currentSession = null;
						if (prev)
							currentSession = CATSession.getCurrentSession();
						CATUtilities.setInServer(true);
						LocalSocket.localServletManager.service(req, resp);
						if (prev)
							CATSession.setCurrentSession(currentSession);
						CATUtilities.setInServer(prev);
					}
					LocalSocket._trace.println("Returning to client...");
					// Runs before bout is copied, so the copy includes whatever endOfStream
					// writes.
					resp.endOfStream();
					
					bais = new java.io.ByteArrayInputStream(bout.toByteArray());
				}
				// Returns the next response byte, or -1 once the stored reply is used up.
				return bais.read();
			}

			/// <exception cref="CloneNotSupportedException"></exception>
			/// <since>1.1</since>
			public override System.Object MemberwiseClone()
			{
				com.ms.vjsharp.lang.ObjectImpl.clone(this);
				return base.MemberwiseClone();
			}

			/// <since>1.1</since>
			public override System.String ToString()
			{
				return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
			}

			public ResponseStream(LocalSocket enclosing_instance)
			{
				this.enclosingInstance = enclosing_instance;
			}
		} // class LocalSocket.ResponseStream
	} // class LocalSocket
} // package com.quavanex.catjsystem.catjsyhttp.localserver
