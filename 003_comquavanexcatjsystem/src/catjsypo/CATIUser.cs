/*
 * Declares a user as a CATSecurityID with a login, name and mail. getAttribute returns one string
 * per name, and getAttributeValues returns an array.
 */
using System;
namespace com.quavanex.catjsystem.catjsypo
{

	[com.ms.vjsharp.cor.JavaInterface]
	[com.ms.vjsharp.cor.JavaInterfaces("1;com/quavanex/catjsystem/catjsypo/CATIGroup;")]
	public interface CATIUser : CATSecurityID
	{
		System.String getLogin();
		System.String getName();
		System.String getMail();
		System.String getAttribute(System.String iName);
		System.String[] getAttributeValues(System.String iName);
	}
}
