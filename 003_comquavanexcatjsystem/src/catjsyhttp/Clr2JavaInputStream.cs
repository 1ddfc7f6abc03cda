using System;
using System.IO;
using com.ms.vjsharp.lang;

namespace com.quavanex.catjsystem.catjsyhttp
{
	/// <summary>
	/// Represent Clr InputStream as Java InputStream
	/// </summary>
	public class Clr2JavaInputStream : java.io.InputStream
	{
		/**
		 * Creates a <code>Clr2JavaInputStream</code>.
		 * @parameter  <code>InputStream</code> in CLR
		 */
		public Clr2JavaInputStream(System.IO.Stream stream)
		{
			// This class does not check the stream for null; a null stream fails on first use, and
			// that failure is rethrown as an IOException.
			this.stream = stream;
		}
		
		/**
		 * Closes this stream, releasing any related system resources.
		 * This method simply closes the wrapped CLR stream.
		 * @exception  IOException  If an I/O error occurs
		 */
		public override void close()
		{
			try 
			{
				stream.Close();
			}
			catch (System.Exception e)
			{
				// Every CLR exception is turned into a java IOException, as Java-style callers
				// expect; only the message is carried over.
				throw (new java.io.IOException(e.Message));
			}
		}
		
		/**
		 * Reads a character.
		 * This method reads one byte from the wrapped stream and return it.
		 * @return  The character read, as an integer in the range 0 to 255
		 *          (<tt>0x00-0xff</tt>), or -1 if the end of the stream has been
		 *          reached.
		 * @exception  IOException  If an I/O error occurs
		 */
		public override int read()
		{
			try 
			{
				int len = stream.Read(buffer, 0, 1);
				// Bytes are returned unsigned, from 0 to 255, so -1 can only mean end of stream.
				return (len <= 0) ? -1 : buffer[0];
			}
			catch (System.Exception e) 
			{
				throw (new java.io.IOException(e.Message));
			}
		}
		
		/**
		 * Reads bytes.
		 * @parameter b the buffer into which the data is read.
		 * @parameter off the start offset of the data.
		 * @parameter len the maximum number of bytes read.
		 * @return  The actual number of bytes read, or -1 if the end of the
		 *          stream has been reached.
		 * @exception  IOException  If an I/O error occurs
		 */
		public override int read(sbyte[] b, int off, int len)
		{
			try 
			{
				int off2 = off;
				int len2 = len;
				int nTotal = 0;
				while (len2 > 0)
				{
					// Reads are capped at the 4096-byte internal buffer; a 10000-byte request is
					// served as 4096, 4096 and 1808 if the stream supplies that much.
					int readLen = (len2 <= buffer.Length) ? len2 : buffer.Length;
					int nRead = stream.Read(buffer, 0, readLen);
					// Each byte is cast to sbyte, so 0xFF becomes -1 in b, as Java byte arrays
					// store it.
					for (int i = 0; i < nRead; i ++)
						b[off2 ++] = (sbyte)buffer[i];
				
					// A zero-byte read ends the loop; without this check the loop would spin
					// forever at end of stream.
					if (nRead <= 0)
					{
						// EOF
						break;
					}

					nTotal += nRead;
					len2 -= nRead;
				}

				// Zero bytes read is reported as -1, so a request with len 0 also returns -1
				// instead of 0.
				return (nTotal <= 0) ? -1 : nTotal;
			}
			catch (System.Exception e) 
			{
				throw (new java.io.IOException(e.Message));
			}
		}
		
		/**
		 * Reads bytes.
		 * This method will block until some input is available, an I/O error occurs,
		 * or the end of the stream is reached.
		 * @parameter b the buffer into which the data is read.
		 * @return  The actual number of bytes read, or -1 if the end of the
		 *          stream has been reached.
		 * @exception  IOException  If an I/O error occurs
		 */
		public override int read(sbyte[] b) 
		{
			return read(b, 0, b.Length);
		}
		
		private System.IO.Stream stream;
		/// <summary>
		/// This buffer is shared by every read call, so one instance must not be read from two
		/// threads at once.
		/// </summary>
		private byte[] buffer = new byte[4096];
	}
}
