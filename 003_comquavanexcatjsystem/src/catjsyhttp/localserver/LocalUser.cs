/*
 * Keeps users in a static map keyed by login; each constructor call adds or replaces one entry. A
 * user is found either from base64 "login:password" text, compared against the stored password, or
 * from an ltpaToken string. getLtpaToken builds that string: random bytes and an expiry time,
 * overlaid at the start with the login encoded as nibbles. getLocalUserFromLtpaToken reverses the
 * overlay to get the login and accepts the token only if it equals the user's current, unexpired
 * token.
 */
using vjcommon = com.ms.vjsharp.lang;
namespace com.quavanex.catjsystem.catjsyhttp.localserver
{
    using System;
    
    
	[com.ms.vjsharp.cor.JavaInterfaces("1;com/quavanex/catjsystem/catjsypo/CATIUser;")]
	public class LocalUser : com.quavanex.catjsystem.catjsypo.CATIUser
	{
		public override string ToString()
		{
			return vjcommon.ObjectImpl.jloToString(this);
		}
		public virtual System.Object MemberwiseClone()
		{
			vjcommon.ObjectImpl.clone(this);
			return base.MemberwiseClone();
		}
		/// <summary>
		/// Shared by all instances and filled by the constructor.
		/// </summary>
		private static java.util.Map users = new java.util.Hashtable();
		private static java.util.Random random = new java.security.SecureRandom();
		private string user;
		private string password;
		private string fullName;
		private string ltpaToken;
		private long ltpaExpiry;
		/// <summary>
		/// Static counter behind getID, shared by all users.
		/// </summary>
		private static long idgen;
		public LocalUser(string user, string password, string fullName)
		{
			this.user = user;
			this.password = password;
			this.fullName = fullName;
			users.put(user, this);
		}
		public virtual string getFullName()
		{
			return fullName;
		}
		/// <summary>
		/// The text is split at its first colon, so the login cannot contain ':' but the password
		/// can. Returns null when there is no colon, the login is unknown or the password differs.
		/// </summary>
		public static LocalUser getLocalUser(string encoded)
		{
			string decoded = vjcommon.StringImpl.createString(
				com.quavanex.catjsystem.catjsyxmlparser.Util.base64(encoded)
				);
			int pos = vjcommon.StringImpl.indexOf(decoded, ':');
			if (pos == - (1))
				return null;
			string userName = vjcommon.StringImpl.substring(decoded, 0, pos);
			string userPassword = vjcommon.StringImpl.substring(decoded, pos + 1);
			LocalUser user = (LocalUser) users.get(userName);
			if (user == null)
				return null;
			if (! vjcommon.StringImpl.equals(user.password, userPassword))
				return null;
			return user;
		}
		
		public virtual string getLtpaToken()
		{
			// A token is rebuilt only when there is none or it has expired, so repeated calls
			// within its lifetime return the same string.
			if (this.ltpaToken == null || java.lang.System.currentTimeMillis() > this.ltpaExpiry)
			{
				try
				{
					java.io.ByteArrayOutputStream barray = new java.io.ByteArrayOutputStream(64);
					java.io.DataOutputStream bdata = new java.io.DataOutputStream(barray);
					int i;
					// Seven random longs plus the expiry long make 64 bytes. The expiry is 600000
					// ms, ten minutes, after the build.
					for (i = 0; i < 7; i++)
						bdata.writeLong(random.nextLong());
					long expiry = java.lang.System.currentTimeMillis() + 600000L;
					bdata.writeLong(expiry);
					this.ltpaExpiry = expiry;
					sbyte[] btoken = barray.toByteArray();
					sbyte[] buser = vjcommon.StringImpl.getBytes(user);
					// Encoding the login takes 2n+1 bytes. A login of 32 bytes or more needs more
					// than 64, so the array is grown.
					if (buser.Length + buser.Length + 2 > btoken.Length)
						System.Array.Resize(ref btoken, buser.Length + buser.Length + 2);
					// For login "ab" (bytes 0x61, 0x62) this writes 2, then 1, 6, 2, 6: the count,
					// then the low and high nibble of each byte.
					btoken[0] = (sbyte) buser.Length;
					for (i = 0; i < buser.Length; i++)
					{
						int c = buser[i] & 255;
						btoken[i + i + 1] = (sbyte) (c % 16);
						btoken[i + i + 2] = (sbyte) (c / 16);
					}
					this.ltpaToken = com.quavanex.catjsystem.catjsyxmlparser.Util.base64(btoken);
				}
				catch (java.io.IOException)
				{
					this.ltpaToken = null;
				}
			} //if (this.ltpaToken == null)
			return this.ltpaToken;
		}
		public static LocalUser getLocalUserFromLtpaToken(string ltpaToken)
		{
			if (ltpaToken == null)
				return null;
			sbyte[] btoken = com.quavanex.catjsystem.catjsyxmlparser.Util.base64(ltpaToken);
			if (btoken == null || btoken.Length == 0)
				return null;
			// Read as a signed byte, so a negative count is rejected. The count must also fit
			// within the decoded bytes.
			int nbytes = btoken[0];
			if (nbytes < 0 || nbytes + nbytes + 2 > btoken.Length)
				return null;
			int i;
			for (i = 0; i < nbytes; i++)
			{
				// Rebuilds each byte as low + 16 * high, in place at the start of the array. Bytes
				// 1 and 6 give 0x61 again.
				int c = btoken[i + i + 1] + 16 * btoken[i + i + 2];
				btoken[i] = (sbyte) c;
			}
			string user = vjcommon.StringImpl.createString(btoken, 0, nbytes);
			LocalUser localUser = (LocalUser) users.get(user);
			if (localUser == null || localUser.ltpaToken == null)
				return null;
			if (java.lang.System.currentTimeMillis() > localUser.ltpaExpiry)
				return null;
			// Besides the login, the whole token must equal the user's current token, which a
			// later rebuild replaces.
			if (! vjcommon.StringImpl.equals(localUser.ltpaToken, ltpaToken))
				return null;
			return localUser;
		}
		
		/// <summary>
		/// True once any LocalUser has been constructed.
		/// </summary>
		public static bool isActive()
		{
			return !users.isEmpty();
		}
		
		public virtual string getAttribute(string iName)
		{
			return null;
		}
		public virtual string[] getAttributeValues(string iName)
		{
			return null;
		}
		public virtual string getLogin()
		{
			return user;
		}
		public virtual string getMail()
		{
			return null;
		}
		public virtual string getName()
		{
			return fullName;
		}
		/// <summary>
		/// Each call returns a new number from a counter shared by all users, so the same user gets
		/// a different ID on every call.
		/// </summary>
		public virtual string getID()
		{
			long aux_var;
			aux_var = LocalUser.idgen;
			LocalUser.idgen = aux_var + 1L;
			return vjcommon.StringImpl.valueOf(aux_var);
		}
		/// <summary>
		/// Returns a one-element enumeration holding what getPO().getEverybody() gives on the
		/// shared LocalServletManager instance.
		/// </summary>
		public virtual java.util.Enumeration getParents()
		{
			java.util.Vector vect = new java.util.Vector();
			vect.addElement(
				com.quavanex.catjsystem.catjsyhttp.localserver.LocalServletManager._instance._manager.getPO().getEverybody()
			);
			return vect.elements();
		}
	}
}
