using System;

namespace com.quavanex.catjsystem.catjsylm
{
	/// <summary>
	/// One client's dealings with the licence manager: the licences granted to it, from
	/// CATLM.openContext until CATLM.closeContext.
	/// </summary>
	public class CATLMContext
	{
		private java.util.Vector _licenses;
		private bool _open;

		internal CATLMContext()
		{
			_licenses = new java.util.Vector();
			_open = true;
		}

		internal virtual bool isOpen()
		{
			return _open;
		}

		internal virtual java.util.Vector getLicenses()
		{
			return _licenses;
		}

		internal virtual void close()
		{
			_licenses.removeAllElements();
			_open = false;
		}

		public override String ToString()
		{
			return new java.lang.StringBuffer().append("CATLMContext[").append(_open?"open":"closed").append(", licenses=").append(_licenses.size()).append("]").ToString();
		}
	}
}
