/*
 * Adapts CATILogin to two function handles plus a data handle, all held as longs. login and
 * proxyLogin each forward the header with the matching handle to a private helper. Both helpers
 * throw UnsatisfiedLinkError, so any call to either method ends in that error.
 */
using System;
namespace com.quavanex.catjsystem
{
	public class CATILoginCpp : CATILogin
	{
		public CATILoginCpp(long data, long loginFct, long proxyLoginFct)
		{
			_data = data;
			_loginFct = loginFct;
			_proxyLoginFct = proxyLoginFct;
		}
		
		public virtual System.String[] login(System.String header)
		{
			return this._login(header, _data, _loginFct);
		}
		
		public virtual System.String[] proxyLogin(System.String header)
		{
			return this._proxyLogin(header, _data, _proxyLoginFct);
		}
		
		// cf CATILogin
		private System.String[] _login(System.String header, long data, long loginFct)
		{
			throw new java.lang.UnsatisfiedLinkError(" native method should be Static");
		}
		
		// cf CATILogin
		private System.String[] _proxyLogin(System.String header, long data, long proxyLoginFct)
		{
			throw new java.lang.UnsatisfiedLinkError(" native method should be Static");
		}
		
		private long _data;
		private long _loginFct;
		private long _proxyLoginFct;
	}
}
