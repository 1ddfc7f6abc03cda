/*
 * Returns the local host name, looked up once and then cached, and a global name made of that host
 * name plus a fixed suffix; if the lookup fails, the name stays "????".
 */
using System;
using com.ms.vjsharp.lang;
using java.net;
		
namespace com.quavanex.catjsystem
{
	public class ServerInfo {
		
		private static String _hostname;
		private static String _globalName;
		
		public static String getHostname() {
			if (_hostname == null) {
				_hostname = "????";
				try {
					_hostname = InetAddress.getLocalHost().getHostName();
				} catch (UnknownHostException e) {
					e.printStackTrace();
				}
			}
			return _hostname;
		}
		
		public static String getGlobalName() {
			if (_globalName == null) _globalName = getHostname() + ":server1:9080";
			return _globalName; 
		}
	}
}
