namespace com.quavanex.catjsystem.catjsyj2ee
{
	using System;

	/// <summary>
	/// <B>CATJ2EEServletManager,<BR></B>
	/// This class is just a wrapper to allow CATJ2EEServlet to use the LocalServletManager class.
	/// </summary>
	public class CATJ2EEServletManager
	{

		/// <exception cref="CloneNotSupportedException"></exception>
		/// <since>1.1</since>
		public virtual System.Object MemberwiseClone()
		{
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			return base.MemberwiseClone();
		}

		/// <since>1.1</since>
		public override System.String ToString()
		{
			return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
		}
	} // class CATJ2EEServletManager
} // package com.quavanex.catjsystem.catjsyj2ee
