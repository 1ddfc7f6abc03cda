namespace com.quavanex.catjsystem.catjsymsg
{
	/// <summary>
	/// What an agent posts to CATMessageServlet: its pool, the id of the command it answers (null
	/// on a plain poll) and the reply as byte arrays. CATMessageServlet delivers a reply with an id
	/// to the queue "&lt;pool&gt;.&lt;id&gt;" that CATCommandServer.execute waits on. The wire form
	/// is the one of CATCommandRequest: pool and id as strings, then the reply count and each reply.
	/// </summary>
	public class CATCommandRespons
	{
		public string _pool;
		public string _id;
		public sbyte[][] _bytes;

		public CATCommandRespons(string iPool, string iId, sbyte[][] iBytes)
		{
			_pool = iPool;
			_id = iId;
			_bytes = iBytes;
		}

		/// <summary>
		/// Writes the reply in its wire form, as the agent does in the body of its poll.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public virtual void stream(java.io.OutputStream iStream)
		{
			CATCommandRequest.writeString(iStream, _pool);
			CATCommandRequest.writeString(iStream, _id);
			CATCommandRequest.writeBytesArray(iStream, _bytes);
		}

		/// <summary>
		/// Reads a reply from the body of a poll; returns null when the body is not a whole reply
		/// (an empty body included).
		/// </summary>
		public static CATCommandRespons readRespons(java.io.InputStream iStream)
		{
			try
			{
				string pool = CATCommandRequest.readString(iStream);
				string id = CATCommandRequest.readString(iStream);
				return new CATCommandRespons(pool, id, CATCommandRequest.readBytesArray(iStream));
			}
			catch (java.io.IOException)
			{
				return null;
			}
		}

		public override string ToString()
		{
			return new java.lang.StringBuffer().append("CATCommandRespons[").append(_pool).append(".").append(_id).append("]").ToString();
		}
	}
}
