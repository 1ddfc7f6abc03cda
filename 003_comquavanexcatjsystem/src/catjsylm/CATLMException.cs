using System;

namespace com.quavanex.catjsystem.catjsylm
{
	/// <summary>
	/// A licence that could not be had, or a failure of the licence manager itself (the cause
	/// given).
	/// </summary>
	public class CATLMException : java.lang.Exception
	{
		public CATLMException(String iMessage) : base(iMessage)
		{
		}

		public CATLMException(java.lang.Throwable iCause) : base(iCause == null ? null : iCause.ToString())
		{
		}
	}
}
