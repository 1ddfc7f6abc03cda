/*
 * Declares a sink that receives monitor messages as strings through writeToClient.
 */
using System;
namespace com.quavanex.catjsystem.catjsymonitor
{

	[com.ms.vjsharp.cor.JavaInterface]
	public interface CATIMonitorListener
	{
		void  writeToClient(System.String message);
	}
}
