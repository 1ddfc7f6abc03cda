/*
 * Declares a reversible string transform: uncrypt takes the text that crypt returned.
 */
using System;
namespace com.quavanex.catjsystem.catjsysso
{

	[com.ms.vjsharp.cor.JavaInterface]
	public interface CryptInterface
	{
		System.String crypt(System.String iStr);
		System.String uncrypt(System.String iStr);
	}
}
