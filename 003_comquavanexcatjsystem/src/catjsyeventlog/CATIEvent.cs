/*
 * Declares a one-shot event: set a message and string fields, then call store.
 */
using System;
namespace com.quavanex.catjsystem.catjsyeventlog
{

	[com.ms.vjsharp.cor.JavaInterface]
	public interface CATIEvent
	{
		void  setMessage(System.String iMessage);
		void  addField(System.String iName, System.String iValue);
		void  store();
	}
}
