namespace com.quavanex.catjsystem.catjsymsg
{
	/// <summary>
	/// A command that CATCommandServer.execute queues on "&lt;pool&gt;.Commands" and that
	/// CATMessageServlet hands to the agent polling for that pool. On the wire it is: id, command and
	/// pool as strings, then the argument count and each argument as bytes. A string or a byte
	/// array is a 4-byte big-endian length (-1 for null) followed by its bytes (UTF-8 for strings).
	/// The affinity stays on the server side, for a queue that picks commands by path.
	/// </summary>
	public class CATCommandRequest
	{
		public string _id;
		public string _command;
		public string _pool;
		public object _affinity;
		public sbyte[][] _args;

		public CATCommandRequest(string iId, string iCommand, string iPool, object iAffinity, sbyte[][] iArgs)
		{
			_id = iId;
			_command = iCommand;
			_pool = iPool;
			_affinity = iAffinity;
			_args = iArgs;
		}

		/// <summary>
		/// Writes the command in its wire form.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public virtual void stream(java.io.OutputStream iStream)
		{
			writeString(iStream, _id);
			writeString(iStream, _command);
			writeString(iStream, _pool);
			writeBytesArray(iStream, _args);
		}

		internal static void writeInt(java.io.OutputStream iStream, int iValue)
		{
			iStream.write((iValue >> 24) & 0xff);
			iStream.write((iValue >> 16) & 0xff);
			iStream.write((iValue >> 8) & 0xff);
			iStream.write(iValue & 0xff);
		}

		internal static void writeBytes(java.io.OutputStream iStream, sbyte[] iBytes)
		{
			if (iBytes == null)
			{
				writeInt(iStream, -1);
				return;
			}
			writeInt(iStream, iBytes.Length);
			iStream.write(iBytes);
		}

		internal static void writeString(java.io.OutputStream iStream, string iString)
		{
			writeBytes(iStream, iString == null ? null : com.ms.vjsharp.lang.StringImpl.getBytes(iString, "UTF-8"));
		}

		internal static void writeBytesArray(java.io.OutputStream iStream, sbyte[][] iBytes)
		{
			if (iBytes == null)
			{
				writeInt(iStream, -1);
				return;
			}
			writeInt(iStream, iBytes.Length);
			for (int i = 0; i < iBytes.Length; i++)
				writeBytes(iStream, iBytes[i]);
		}

		/// <summary>
		/// A stream that ends inside a value throws java.io.EOFException.
		/// </summary>
		internal static int readInt(java.io.InputStream iStream)
		{
			int value = 0;
			for (int i = 0; i < 4; i++)
			{
				int b = iStream.read();
				if (b == -1)
					throw new java.io.EOFException();
				value = (value << 8) | b;
			}
			return value;
		}

		internal static sbyte[] readBytes(java.io.InputStream iStream)
		{
			int length = readInt(iStream);
			if (length < 0)
				return null;
			sbyte[] bytes = new sbyte[length];
			int count = 0;
			while (count < length)
			{
				int read = iStream.read(bytes, count, length - count);
				if (read == -1)
					throw new java.io.EOFException();
				count += read;
			}
			return bytes;
		}

		internal static string readString(java.io.InputStream iStream)
		{
			sbyte[] bytes = readBytes(iStream);
			return bytes == null ? null : com.ms.vjsharp.lang.StringImpl.createString(bytes, "UTF-8");
		}

		internal static sbyte[][] readBytesArray(java.io.InputStream iStream)
		{
			int count = readInt(iStream);
			if (count < 0)
				return null;
			sbyte[][] bytes = new sbyte[count][];
			for (int i = 0; i < count; i++)
				bytes[i] = readBytes(iStream);
			return bytes;
		}

		public override string ToString()
		{
			return new java.lang.StringBuffer().append("CATCommandRequest[").append(_pool).append(".").append(_id).append(" ").append(_command).append("]").ToString();
		}
	}
}
