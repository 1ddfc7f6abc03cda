/*
 * Interns named security tokens: the private constructor leaves get as the only way to make one,
 * and get returns the same instance for a name on every call, so tokens can be compared by
 * reference. getFullControl returns the token named "FullControl", and getTokens enumerates every
 * token created so far.
 */
using System.Collections;
namespace com.quavanex.catjsystem
{
	public class CATSecurityToken
	{
		private string _name;
		private static java.util.Hashtable _tokens = new java.util.Hashtable();
		public static CATSecurityToken get(string iName)
		{
			// A null name gives null and creates nothing.
			if (iName == null)
				return null;
			lock (_tokens)
			{
				CATSecurityToken token;
				token = (CATSecurityToken)_tokens.get(iName);
				if (token == null)
				{
					token = new CATSecurityToken(iName);
					_tokens.put(iName, token);
				}
				return token;
			}
		}
		public static CATSecurityToken getFullControl()
		{
			return get("FullControl");
		}
		public static java.util.Enumeration getTokens(string iScope)
		{
			return _tokens.elements();
		}
		public virtual string getName()
		{
			return _name;
		}
		private CATSecurityToken(string iName)
		{
			_name = iName;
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
