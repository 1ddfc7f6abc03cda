/*
 * Empty class with a no-argument constructor whose clone and ToString members pass through the J#
 * runtime helpers in com.ms.vjsharp.lang.ObjectImpl.
 */
namespace com.quavanex.catjsystem.catjsyhttp
{
	using System;

	public class HttpSocketFactory
	{
		public HttpSocketFactory()
		{
		}

		/// <exception cref="CloneNotSupportedException"></exception>
		/// <since>1.1</since>
		public virtual System.Object MemberwiseClone()
		{
			// Any exception thrown here stops the shallow copy below.
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			return base.MemberwiseClone();
		}

		/// <since>1.1</since>
		public override System.String ToString()
		{
			return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
		}
	} // class HttpSocketFactory
} // package com.quavanex.catjsystem.catjsyhttp
