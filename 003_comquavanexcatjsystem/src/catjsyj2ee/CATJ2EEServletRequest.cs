namespace com.quavanex.catjsystem.catjsyj2ee
{
	using System;

	/// <summary>
	/// <B>CATJ2EEServletRequest,<BR></B>
	/// This class is just to allow CATJ2EEServices to execute
	/// </summary>
	/// <seealso cref="CATJ2EEServletContext">
	/// </seealso>
	public class CATJ2EEServletRequest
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
	} // class CATJ2EEServletRequest
} // package com.quavanex.catjsystem.catjsyj2ee
