/*
 * Holds shared monitor constants: limits, bit flags for the fields of a trace message header, and
 * four-character message markers.
 */
using System;
namespace com.quavanex.catjsystem.catjsymonitor
{

	[com.ms.vjsharp.cor.JavaInterface]
	public abstract class CATIMonitorConstants
	{
		
		// Trace outputs
		
		public const int MAXINDENT = 40; // Maximal indentation level to track
		public const int MAXLEVEL = 999; // Maximal tracing level
		
		// Standard message header fields values
		
		public const int TRACEDATE = 1;
		/// <summary>
		/// The header values are powers of two, so several can be combined in one int; for example,
		/// TRACEDATE | TRACENAME gives 1 + 4 = 5.
		/// </summary>
		public const int TRACETHREAD = 2;
		public const int TRACENAME = 4;
		public const int TRACECALLER = 8;
		public const int TRACEHOST = 16;

		/// <summary>
		/// Each marker is three letters followed by a space, four characters in all, so any marker
		/// takes the same width at the start of a message.
		/// </summary>
		public const System.String TRACEMARKER = "TRC ";
		public const System.String CHECKPOINTMARKER = "CKP ";
		public const System.String STATEMARKER = "STA ";
		public const System.String SETMARKER = "SET ";
		
		public const System.String GETMONITORSMARKER = "GTM ";
		public const System.String WAKEUPMARKER = "WKP ";

		public const System.String EXECUTEMARKER = "EXE ";
		public const System.String RESULTMARKER = "RES ";

		public const System.String SETFORMATMARKER = "SFM ";
		public const System.String GETFORMATMARKER = "GFM ";

		public const System.String SUBSCRIBEMARKER = "SBC ";
		
		public const System.String GETOBJECTMARKER = "GTO ";

		public const System.String GETCOUNTERSMARKER = "GCN ";
	}
}
