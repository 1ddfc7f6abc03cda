/*
 * Extends CATIPODriver with createUser, which builds a user from a login and a name.
 */
using System;
namespace com.quavanex.catjsystem.catjsypo
{

	[com.ms.vjsharp.cor.JavaInterface]
	[com.ms.vjsharp.cor.JavaInterfaces("1;com/quavanex/catjsystem/catjsypo/CATIPODriver;")]
	public interface CATIPODriverEx : CATIPODriver
	{
		CATIUser createUser(System.String iLogin, System.String iName);
	}
}
