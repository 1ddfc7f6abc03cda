/*
 * An exception type that passes its class, group and detail strings unchanged to
 * CATSystemException.
 */
using System;
using com.ms.vjsharp.lang;

namespace com.quavanex.catjsystem.catjsyenv
{
	public class CATEnvException : CATSystemException {
		public CATEnvException(String iclass, String igroup, String idetail) 
		: base(iclass, igroup, idetail)	{ }
		
	}
}
