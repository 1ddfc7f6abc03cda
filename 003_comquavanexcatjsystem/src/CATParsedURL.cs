namespace com.quavanex.catjsystem
{
	public class CATParsedURL
	{
		private string protocol;
		private string host;
		private int port;
		private string path;
		private string query;
		private string uri;
		public virtual string getQuery()
		{
			return query;
		}
		public virtual string getHost()
		{
			return host;
		}
		public virtual string getPath()
		{
			return path;
		}
		public virtual string getFile()
		{
			// Path plus the query when there is one. Path "/a/b" with query "x=1" gives
			// "/a/b?x=1", and a null query gives just "/a/b".
			return (query != null) ? path + '?' + query : path;
		}
		public virtual int getPort()
		{
			return port;
		}
		public virtual string getProtocol()
		{
			return protocol;
		}
		public virtual string getUri()
		{
			return uri;
		}
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		[com.ms.vjsharp.cor.JavaFlags(0x408005)]
		public virtual object MemberwiseClone()
		{
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			return base.MemberwiseClone();
		}

		[com.ms.vjsharp.cor.JavaFlags(0x408001)]
		public override string ToString()
		{
			return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
		}
	}
}
