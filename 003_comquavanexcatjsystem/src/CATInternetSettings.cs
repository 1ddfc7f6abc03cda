/*
 * Builds a small settings tree through the ICATXml interface and publishes the property key names
 * for proxy, bypass and SOAP options as string constants. Settings is the only container node: it
 * keeps every child passed to addChild. Proxy, Ssl and Soap are leaves that drop added children
 * and report none. Each leaf stores its values as plain strings with matching getters and setters,
 * so ports, timeouts and flags are neither parsed nor checked here, and any value not yet set
 * reads back as null.
 */
using com.ms.vjsharp.cor;
using com.ms.vjsharp.lang;
using java.util;

namespace com.quavanex.catjsystem
{
	public class CATInternetSettings
	{
		/// <summary>
		/// Key names for proxy, bypass and SOAP options; nothing in this class reads them, so they
		/// serve code that looks values up by these names.
		/// </summary>
		public const string HTTPPROXYHOST = "http.proxyHost";

		public const string HTTPPROXYPORT = "http.proxyPort";

		public const string HTTPSPROXYHOST = "https.proxyHost";

		public const string HTTPSPROXYPORT = "https.proxyPort";

		public const string HTTPPROXYUSR = "http.proxy.username";

		public const string HTTPPROXYPWD = "http.proxy.password";

		public const string HTTPSPROXYUSR = "https.proxy.username";

		public const string HTTPSPROXYPWD = "https.proxy.password";

		public const string BYPASSPROXY = "bypass.proxy";

		public const string BYPASSLOCAL = "bypass.local";

		public const string SOAPCHUNK = "soap.useChunkedEncoding";

		public const string SOAPKEEPALIVE = "soap.keepAlive";

		public const string SOAPTIMEOUT = "soap.keepAliveTimeout";

		private static bool _initDone;

		private static readonly string SettingsFile;

		private static com.quavanex.catjsystem.catjsymonitor.CATIMonitor mon;

		/// <summary>
		/// Calls ObjectImpl.clone on this instance, then returns a shallow field copy from
		/// Object.MemberwiseClone; each nested class repeats the same pair of calls.
		/// </summary>
		[JavaFlags(4227077)]
		[JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		public virtual object MemberwiseClone()
		{
			ObjectImpl.clone(this);
			return base.MemberwiseClone();
		}

		/// <summary>
		/// The text form comes from ObjectImpl.jloToString, not from any stored setting.
		/// </summary>
		[JavaFlags(4227073)]
		public override string ToString()
		{
			return ObjectImpl.jloToString(this);
		}

		/// <summary>
		/// Container node of the tree: every child passed to addChild is kept in arrival order,
		/// duplicates included.
		/// </summary>
		[JavaFlags(57)]
		[JavaInterfaces("1;com/quavanex/catjsystem/catjsyxmlapp/ICATXml;")]
		public sealed class Settings : com.quavanex.catjsystem.catjsyxmlapp.ICATXml
		{
			[JavaFlags(0)]
			public Vector _children;

			/// <summary>
			/// The parent argument is not stored, so a node cannot walk back up; the child list
			/// starts empty.
			/// </summary>
			public Settings(com.quavanex.catjsystem.catjsyxmlapp.ICATXml parent)
			{
				_children = new Vector();
			}

			public void addChild(com.quavanex.catjsystem.catjsyxmlapp.ICATXml child)
			{
				_children.addElement(child);
			}

			/// <summary>
			/// Returns an enumeration over the Vector in the order children were added; a node with
			/// no children yields an empty enumeration, never null.
			/// </summary>
			public Enumeration getChildren()
			{
				return _children.elements();
			}

			[JavaFlags(4227077)]
			[JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
			public object MemberwiseClone()
			{
				ObjectImpl.clone(this);
				return base.MemberwiseClone();
			}

			[JavaFlags(4227073)]
			public override string ToString()
			{
				return ObjectImpl.jloToString(this);
			}
		}

		/// <summary>
		/// Leaf node for proxy endpoints and bypass options; ports are kept as text, so a value
		/// such as "8080" is stored unchanged and never parsed here.
		/// </summary>
		[JavaInterfaces("1;com/quavanex/catjsystem/catjsyxmlapp/ICATXml;")]
		[JavaFlags(57)]
		public sealed class Proxy : com.quavanex.catjsystem.catjsyxmlapp.ICATXml
		{
			private string HTTPHost;

			private string HTTPPort;

			private string HTTPSHost;

			private string HTTPSPort;

			private string BypassMask;

			private string BypassLocal;

			/// <summary>
			/// The parent is ignored here, as in Ssl and Soap.
			/// </summary>
			public Proxy(com.quavanex.catjsystem.catjsyxmlapp.ICATXml parent)
			{
			}

			/// <summary>
			/// Children are dropped silently, so anything nested under a proxy node is not kept.
			/// </summary>
			public void addChild(com.quavanex.catjsystem.catjsyxmlapp.ICATXml child)
			{
			}

			/// <summary>
			/// Returns null rather than an empty enumeration, so code walking the tree must check
			/// for null before enumerating a leaf.
			/// </summary>
			public Enumeration getChildren()
			{
				return null;
			}

			public string getBypassMask()
			{
				return BypassMask;
			}

			public string getHTTPHost()
			{
				return HTTPHost;
			}

			public string getHTTPPort()
			{
				return HTTPPort;
			}

			public string getHTTPSHost()
			{
				return HTTPSHost;
			}

			public string getHTTPSPort()
			{
				return HTTPSPort;
			}

			/// <summary>
			/// Setters accept any string, null included, and a null makes the matching getter
			/// return null.
			/// </summary>
			public void setBypassMask(string @string)
			{
				BypassMask = @string;
			}

			public void setHTTPHost(string @string)
			{
				HTTPHost = @string;
			}

			public void setHTTPPort(string @string)
			{
				HTTPPort = @string;
			}

			public void setHTTPSHost(string @string)
			{
				HTTPSHost = @string;
			}

			public void setHTTPSPort(string @string)
			{
				HTTPSPort = @string;
			}

			public string getBypassLocal()
			{
				return BypassLocal;
			}

			public void setBypassLocal(string @string)
			{
				BypassLocal = @string;
			}

			[JavaFlags(4227077)]
			[JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
			public object MemberwiseClone()
			{
				ObjectImpl.clone(this);
				return base.MemberwiseClone();
			}

			[JavaFlags(4227073)]
			public override string ToString()
			{
				return ObjectImpl.jloToString(this);
			}
		}

		/// <summary>
		/// Leaf node for SSL provider class name, protocol, trust store, key store and debug
		/// values, all kept as unchecked strings.
		/// </summary>
		[JavaFlags(57)]
		[JavaInterfaces("1;com/quavanex/catjsystem/catjsyxmlapp/ICATXml;")]
		public sealed class Ssl : com.quavanex.catjsystem.catjsyxmlapp.ICATXml
		{
			private string ProviderClassName;

			private string ProviderProtocol;

			private string TrustStore;

			private string KeyStore;

			private string Debug;

			public Ssl(com.quavanex.catjsystem.catjsyxmlapp.ICATXml parent)
			{
			}

			public void addChild(com.quavanex.catjsystem.catjsyxmlapp.ICATXml child)
			{
			}

			/// <summary>
			/// Like Proxy, returns null instead of an empty enumeration.
			/// </summary>
			public Enumeration getChildren()
			{
				return null;
			}

			public string getProviderClassName()
			{
				return ProviderClassName;
			}

			public string getProviderProtocol()
			{
				return ProviderProtocol;
			}

			public string getTrustStore()
			{
				return TrustStore;
			}

			public string getKeyStore()
			{
				return KeyStore;
			}

			public string getDebug()
			{
				return Debug;
			}

			public void setProviderClassName(string @string)
			{
				ProviderClassName = @string;
			}

			public void setProviderProtocol(string @string)
			{
				ProviderProtocol = @string;
			}

			public void setTrustStore(string @string)
			{
				TrustStore = @string;
			}

			public void setKeyStore(string @string)
			{
				KeyStore = @string;
			}

			public void setDebug(string @string)
			{
				Debug = @string;
			}

			[JavaFlags(4227077)]
			[JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
			public object MemberwiseClone()
			{
				ObjectImpl.clone(this);
				return base.MemberwiseClone();
			}

			[JavaFlags(4227073)]
			public override string ToString()
			{
				return ObjectImpl.jloToString(this);
			}
		}

		/// <summary>
		/// Leaf node for chunked encoding, keep-alive and keep-alive timeout; the timeout stays a
		/// string, so "30" is not converted to a number here.
		/// </summary>
		[JavaFlags(57)]
		[JavaInterfaces("1;com/quavanex/catjsystem/catjsyxmlapp/ICATXml;")]
		public sealed class Soap : com.quavanex.catjsystem.catjsyxmlapp.ICATXml
		{
			private string UseChunkEncoding;

			private string KeepAlive;

			private string KeepAliveTimeout;

			public Soap(com.quavanex.catjsystem.catjsyxmlapp.ICATXml parent)
			{
			}

			public void addChild(com.quavanex.catjsystem.catjsyxmlapp.ICATXml child)
			{
			}

			public Enumeration getChildren()
			{
				return null;
			}

			public string getKeepAlive()
			{
				return KeepAlive;
			}

			public string getKeepAliveTimeout()
			{
				return KeepAliveTimeout;
			}

			public string getUseChunkEncoding()
			{
				return UseChunkEncoding;
			}

			public void setKeepAlive(string @string)
			{
				KeepAlive = @string;
			}

			public void setKeepAliveTimeout(string @string)
			{
				KeepAliveTimeout = @string;
			}

			public void setUseChunkEncoding(string @string)
			{
				UseChunkEncoding = @string;
			}

			[JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
			[JavaFlags(4227077)]
			public object MemberwiseClone()
			{
				ObjectImpl.clone(this);
				return base.MemberwiseClone();
			}

			[JavaFlags(4227073)]
			public override string ToString()
			{
				return ObjectImpl.jloToString(this);
			}
		}
	}
}
