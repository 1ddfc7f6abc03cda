/*
 * Declares a named event category that creates one-shot events through newEvent and timed ones
 * through startLastingEvent, both tied to a CATSession.
 */
using System;
namespace com.quavanex.catjsystem.catjsyeventlog
{

	[com.ms.vjsharp.cor.JavaInterface]
	public interface CATIEventThematics
	{
		public static class Constants {
		/// <summary>
		/// The type values 1, 2 and 4 are distinct single bits.
		/// </summary>
		public const short ERROR_TYPE = 1;
		public const short INFORMATION_TYPE = 2;
		public const short WARNING_TYPE = 4;
		}
		System.String getName();
		CATILastingEvent startLastingEvent(CATSession iSession);
		CATIEvent newEvent(short iType, CATSession iSession);
		bool isActive();
	}
}
