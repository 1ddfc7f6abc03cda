using System;
namespace com.quavanex.catjsystem
{
	/// <summary> Implementation on top of CATICookieFilteClient for C++ to Java black box.</summary>
	public class CATICookieFilterCpp : CATICookieFilter
	{
		/// <summary> Construct an instance using C++ object.</summary>
		/// <param name="data">this pointer of CATIAuthentFilterClient library.
		/// </param>
		/// <param name="filterFct">filter routine of CATIAuthentFilterClient library.
		/// </param>
		public CATICookieFilterCpp(long data, long filterFct)
		{
			// The two handles are kept exactly as given and passed back to native code on every
			// call, with no check here.
			_data = data;
			_filterFct = filterFct;
		}
		
		// cf CATICookieFilter
		public virtual System.String[] filterCookies(System.String[] iCookies)
		{
			// The filter result comes straight from the native routine, with no change made here.
			return _filterCookies(iCookies, _data, _filterFct);
		}
		
		public virtual System.String[] _filterCookies(System.String[] iCookies, long data, long filterFct)
		{
			// The managed body only raises a link error, so filtering needs the native binding to
			// take over this method.
			throw new java.lang.UnsatisfiedLinkError(" native method should be Static");
		}
		
		private long _data;
		private long _filterFct;
	}
}
