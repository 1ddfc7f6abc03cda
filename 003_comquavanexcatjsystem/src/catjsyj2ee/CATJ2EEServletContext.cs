namespace com.quavanex.catjsystem.catjsyj2ee
{
	using System;

	/// <summary>
	/// <B>CATJ2EEServletContext,<BR></B>
	/// Package : com.quavanex.catjsystem.catjsyj2ee <BR></BR>
	/// This class is just to allow CATJ2EEServices to execute
	/// </summary>
	/// <seealso cref="CATJ2EEServletRequest">
	/// </seealso>
	/// <since>release 12 - java 1.2</since>
	public class CATJ2EEServletContext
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
	} // class CATJ2EEServletContext
} // package com.quavanex.catjsystem.catjsyj2ee
