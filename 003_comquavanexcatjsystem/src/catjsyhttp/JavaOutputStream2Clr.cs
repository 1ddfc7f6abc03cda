namespace com.quavanex.catjsystem.catjsyhttp
{
	using System;
	using System.IO;

	/// <summary>	Wraps a .NET Stream instance into an OutputStream.
	/// </summary>
	public class JavaOutputStream2Clr : java.io.OutputStream
	{
		private System.IO.Stream stream;
		private byte[] buffer;

		/// <summary>	Constructs a JavaOutputStream2Clr wrapped around a .NET Stream instance.
		/// </summary>
		public JavaOutputStream2Clr(System.IO.Stream stream)
		{
			// The stream is not closed here; close() on this wrapper closes it.
			this.stream = stream;
			// Initialize the transfer buffer
			byte[] tmp_buffer;
			int tmp_buffer_length;
			// Fixed 4096-byte transfer buffer, allocated once and reused by every write; the
			// negative-size check below can never fire.
			tmp_buffer_length = 4096;
			if (tmp_buffer_length < 0)
				throw new java.lang.NegativeArraySizeException();
			tmp_buffer = new byte[tmp_buffer_length];
			this.buffer = tmp_buffer;
		}

		/// <exception cref="java.io.IOException"></exception>
		public override void write(int b)
		{
			// Any failure of the underlying stream is rethrown as a java.io.IOException carrying
			// only the message, so callers see Java stream semantics.
			try
			{
				// Reuses the shared transfer buffer, so concurrent writes on one instance would
				// overwrite each other's bytes.
				buffer[0] = (byte) b;
				stream.Write(buffer, 0, 1);
			}
			catch (System.Exception e)
			{
				System.Exception tmpException;
				tmpException = e;
				throw new java.io.IOException(tmpException.Message);
			}
		}

		/// <exception cref="java.io.IOException"></exception>
		public override void close()
		{
			try
			{
				stream.Close();
			}
			catch (System.Exception e)
			{
				System.Exception tmpException;
				tmpException = e;
				throw new java.io.IOException(tmpException.Message);
			}
		}

		/// <exception cref="java.io.IOException"></exception>
		public override void flush()
		{
			try
			{
				stream.Flush();
			}
			catch (System.Exception e)
			{
				System.Exception tmpException;
				tmpException = e;
				throw new java.io.IOException(tmpException.Message);
			}
		}

		/// <param name="b">byte array
		/// </param>
		/// <exception cref="java.io.IOException"></exception>
		public override void write(sbyte[] b, int off, int len)
		{
			try
			{
				int tmp_off = off;
				int tmp_len = len;

				// A zero or negative len writes nothing. Data is sent in chunks of at most 4096
				// bytes, e.g. len 10000 gives writes of 4096, 4096 and 1808.
				while (tmp_len > 0)
				{
					// Find the number of bytes to copy in the transfer buffer
					int tmp_brk = (tmp_len <= buffer.Length)?tmp_len:buffer.Length;
					// Copy the 'to-be-transfered' bytes into the transfer buffer
					for (int i = 0; i < tmp_brk; i++)
					{
						// Each signed byte is reinterpreted as unsigned for the .NET stream; -1
						// becomes 255.
						buffer[i] = (byte) b[tmp_off++];
					}
					// Transfer bytes from the transfer buffer to the .NET Stream object
					stream.Write(buffer, 0, tmp_brk);
					// Update the number of bytes to be transfered by the input method
					tmp_len -= tmp_brk;
				}
			}
			catch (System.Exception e)
			{
				System.Exception tmpException;
				tmpException = e;
				throw new java.io.IOException(tmpException.Message);
			}
		}

		/// <exception cref="java.io.IOException"></exception>
		public override void write(sbyte[] b)
		{
			// A null array throws before the try block, so it is not wrapped in an IOException.
			write(b, 0, b.Length);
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
	} // class JavaOutputStream2Clr
} // package com.quavanex.catjsystem.catjsyhttp
