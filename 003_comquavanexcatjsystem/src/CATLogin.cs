using com.ms.vjsharp.cor;
using com.ms.vjsharp.lang;
using java.util;

namespace com.quavanex.catjsystem
{
	public class CATLogin
	{
		/// <summary>
		/// Created on first register. The most recently registered exit is on top.
		/// </summary>
		private static Stack _exits;

		/// <summary>
		/// Enregistre une login exit.
		/// </summary>
		/// <param name="iLoginExit">la login exit.
		/// </param>
		public static void register(CATILogin iLoginExit)
		{
			if (_exits == null)
				_exits = new Stack();
			// Registering an exit that is already present moves it to the top instead of adding a
			// second entry.
			int num = _exits.indexOf(iLoginExit);
			if (num != -1)
				_exits.removeElementAt(num);
			_exits.push(iLoginExit);
		}

		/// <summary>
		/// Désenregistre la login exit.
		/// </summary>
		/// <param name="iLoginExit">la login exit
		/// </param>
		public static void unregister(CATILogin iLoginExit)
		{
			if (_exits == null)
				return;
			int num = _exits.indexOf(iLoginExit);
			// Unknown exits are ignored. Removing the top exit makes the previous one current
			// again.
			if (num != -1)
				_exits.removeElementAt(num);
		}

		/// <summary>
		/// Retourne la login exit en cours.
		/// </summary>
		/// <p>
		/// Retourne la dernière login exit enregistrée, null si aucune login exit n'a été enregistrée.
		/// </p>
		public static CATILogin getLoginExit()
		{
			if (_exits == null || _exits.isEmpty())
				return null;
			return (CATILogin)_exits.peek();
		}

		[JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		[JavaFlags(4227077)]
		public virtual object MemberwiseClone()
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
