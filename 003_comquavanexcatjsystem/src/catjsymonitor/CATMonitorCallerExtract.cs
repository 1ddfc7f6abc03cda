/*
 * A PrintWriter that keeps a single line of what is printed through it. println(string) counts
 * down from the depth given by setDepth, and the line at which the count reaches zero is stored
 * without its first four characters. All other println overloads discard their text. The
 * underlying StringWriter is static and shared by every instance.
 */
using vjcommon = com.ms.vjsharp.lang;
namespace com.quavanex.catjsystem.catjsymonitor
{
    using System;
    
    
	public class CATMonitorCallerExtract : java.io.PrintWriter
	{
		public override string ToString()
		{
			return vjcommon.ObjectImpl.jloToString(this);
		}
		public override System.Object MemberwiseClone()
		{
			vjcommon.ObjectImpl.clone(this);
			return base.MemberwiseClone();
		}
		
		private string value;
		private int depth;
		
		private static java.io.StringWriter stringWriter = new java.io.StringWriter();

		public CATMonitorCallerExtract() : base(stringWriter)
		{
		}

		public override void println(string x)
		{
			// With depth 2, the first line is skipped and the second is stored. A line shorter
			// than four characters makes substring throw.
			if ((this.depth += - (1)) == 0)
				value = vjcommon.StringImpl.substring(x, 4);
		}

		public override void println(object x)
		{
		}

		public override void println()
		{
		}

		public virtual string getValue()
		{
			return value;
		}

		public virtual void  setDepth(int depth)
		{
			this.depth = depth;
		}
	}
}
