/*
 * Declares one invoke callback taking the proxy, a reflected MethodInfo and an argument array.
 */
using System;
namespace com.quavanex.catjsystem.catjsydynamicproxy
{

	[com.ms.vjsharp.cor.JavaInterface]
	public interface InvocationHandler
	{
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/Throwable;")]
		System.Object invoke(System.Object proxy, System.Reflection.MethodInfo method, System.Object[] args);
	}
}
