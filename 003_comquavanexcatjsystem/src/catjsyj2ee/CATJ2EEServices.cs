namespace com.quavanex.catjsystem.catjsyj2ee
{
	using System;

	/// <summary>
	/// <B>CATJ2EEServices,<BR></B>
	/// Package : com.quavanex.catjsystem.catjsyj2ee <BR></BR>
	/// This class is the delegate to HTTP requests anf environment services that are not provided with Java under .Net.
	/// </summary>
	/// <since>release 12 - java 1.2</since>
	public class CATJ2EEServices
	{

		/// <summary>
		/// Every query here returns null, and include and setAttribute do nothing, so callers must
		/// handle null results.
		/// </summary>
		public static System.String getContextPath(CATServletRequest iRequest)
		{
			return null;
		}

		public static System.Object getAttribute(CATServletRequest iRequest, System.String iName)
		{
			return null;
		}

		public static java.util.Enumeration getAttributeNames(CATServletRequest iRequest)
		{
			return null;
		}

		public static System.String getMimeType(System.String iName)
		{
			return null;
		}

		public static System.String getPathTranslated(CATServletRequest iRequest)
		{
			return null;
		}

		public static System.String getQueryString(CATServletRequest iRequest)
		{
			return null;
		}

		public static System.String getServletPath(CATServletRequest iRequest, System.String iServletName)
		{
			return null;
		}

		/// <exception cref="java.io.IOException"></exception>
		public static void  include(System.String iURL, CATServletRequest iRequest)
		{
		}

		public static void  setAttribute(CATServletRequest iRequest, System.String iName, System.Object iValue)
		{
		}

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
	} // class CATJ2EEServices
} // package com.quavanex.catjsystem.catjsyj2ee
