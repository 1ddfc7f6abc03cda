/*
 * Declares a tracing and counting monitor. The trace output calls write entry, exit, exception,
 * text, object and counter lines, and isTracing tests a level. Checkpoints are guarded by
 * isDebugging, and named counters by isCounting.
 */
using System;
namespace com.quavanex.catjsystem.catjsymonitor
{

	[com.ms.vjsharp.cor.JavaInterface]
	public interface CATIMonitor
	{
		bool isTracing(int level);

		/// <summary>
		/// traceIndent and traceUnindent come as a pair, as do traceSuspend and traceResume.
		/// </summary>
		void  traceIndent();

		void  traceUnindent();

		void  traceSuspend();

		void  traceResume();

		// Output lines

		void  traceEntry(System.String text, System.Object[] @params);

		void  traceExit(System.String text, System.Object returnValue);

		void  traceException(System.String text, java.lang.Throwable exception);

		void  traceText(System.String text);

		void  traceObject(System.String text, System.Object value);

		void  traceCounter(System.String text, System.String counterName);

		void  traceCounters(System.String text);
		
		// Checking Point tooling

		// Return true if Debug mode is on
		bool isDebugging();

		void  checkPoint(System.String name, System.Object checkPointObject);

		// Counting tooling
	
		// Return true if count mode is on.
		bool isCounting();

		void  counterIncrement(System.String counterName);

		void  counterSetValue(System.String counterName, int counterValue);

		/// <summary>
		/// counterSetValue has two overloads, one for an int value and one for a double value.
		/// </summary>
		void  counterSetValue(System.String counterName, double counterValue);

		void  counterReset(System.String counterName);
	}
}
