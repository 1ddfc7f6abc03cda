/*
 * Declares a class with no members, so it adds no behavior of its own.
 */
using com.quavanex.catjsystem.catjsysso;
using com.ms.vjsharp.lang;
namespace com.quavanex.catjsystem.catjsysso
{
	public class CATLoginServlet
	{
	}
}
