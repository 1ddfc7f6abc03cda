/*
 * Declares an event that spans time: it takes fields and a message, can be suspended and resumed,
 * and ends with stop.
 */
using System;
namespace com.quavanex.catjsystem.catjsyeventlog
{

	[com.ms.vjsharp.cor.JavaInterface]
	public interface CATILastingEvent
	{
		void  addField(System.String iName, System.String iValue);
		void  setMessage(System.String iMessage);
		void  suspend();
		void  resume();
		void  stop();
	}
}
