/*
 * Finds the event-log server registered for an environment under CATJsyEventLog and asks it for a
 * named thematics; without that server, a thematics is built from the name alone.
 */
using System;
using com.ms.vjsharp.lang;
using com.quavanex.catjsystem.catjsyenv;

namespace com.quavanex.catjsystem.catjsyeventlog
{
	public class CATEventManager {
		public static CATEventManagerImpl getImpl(CATEnvironment iEnv) {
			return (CATEventManagerImpl) CATServerManager.getServer(iEnv, "CATJsyEventLog");
		}
		
		public static CATIEventThematics getThematics(CATEnvironment iEnv, String iName) {
			CATEventManagerImpl impl = getImpl(iEnv);
			if (impl == null) return new CATEventThematics(null,iName, null);
			return impl.getThematics(iName);
		}
	}
}
