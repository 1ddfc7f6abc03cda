/*
 * Abstract base for servers that carry a name, an up or down status and a link to the
 * CATServerManager that holds them. init and destroy are empty here and may be overridden by a
 * subclass; init is declared to throw CATError.
 */
using com.quavanex.catjsystem.catjsyenv;
namespace com.quavanex.catjsystem
{
	abstract public class CATServer
	{
		/// <summary>
		/// Status values stored in _serverStatus; setServerStatus accepts any int, not only these
		/// two.
		/// </summary>
		public static int CATSERVER_UP = 1;
		public static int CATSERVER_DOWN = 0;
		[com.ms.vjsharp.cor.JavaFlags(4)]
		public int _serverStatus;
		private CATServerManager _manager;
		[com.ms.vjsharp.cor.JavaFlags(4)]
		public string _name;
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;com/quavanex/catjsystem/CATError;")]
		[com.ms.vjsharp.cor.JavaFlags(4)]
		public virtual void init(CATEnvironment iEnv)
		{
		}
		[com.ms.vjsharp.cor.JavaFlags(4)]
		public virtual void destroy()
		{
		}
		public virtual CATServerManager getManager()
		{
			return _manager;
		}
		[com.ms.vjsharp.cor.JavaFlags(4)]
		public virtual void setManager(CATServerManager iManager)
		{
			_manager = iManager;
		}
		public virtual int getServerStatus()
		{
			return _serverStatus;
		}
		public virtual void setServerStatus(int iServerStatus)
		{
			_serverStatus = iServerStatus;
		}
		public CATServer()
		{
			// A new server starts up, with no manager until setManager is called.
			_serverStatus = CATSERVER_UP;
			_manager = null;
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
