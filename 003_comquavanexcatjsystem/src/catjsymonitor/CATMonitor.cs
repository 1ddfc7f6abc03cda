/*
 * Builds trace and checkpoint lines and pushes each one to every registered listener through
 * CATMonitorManager.writeMessage. The trace methods only produce output while bTrace is on,
 * bSuspend is off and at least one listener is registered. They all go through formatMessage,
 * whose traceFormat bits choose the header fields and whose indentation follows m. checkPoint is a
 * separate path gated on bDebugging alone. Counters are kept by name in a table, and
 * counterSetValue with an int creates a counter on first use. The listener list and the shared
 * stack and caller helpers are guarded by locks.
 */
namespace com.quavanex.catjsystem.catjsymonitor
{
	using System;

	/// <summary>
	/// <B>CATMonitor,<BR></B>
	/// Package : com.quavanex.catjsystem.catjsymonitor <BR></BR>
	/// </summary>
	/// <since>release 11.52 </since>

	public class CATMonitor:CATIMonitorConstants, CATIMonitor
	{

		/// <summary>
		/// Formats the date of each message while format bit 1 is on.
		/// </summary>
		public static java.text.SimpleDateFormat traceDateFormatter = new java.text.SimpleDateFormat("yyyy/MM/dd HH:mm:ss.SSS");
		/// <summary>
		/// Prefix words that formatMessage puts ahead of the text.
		/// </summary>
		private const System.String ENTERING = "Entering...";
		private const System.String EXITING = "Exiting...";
		private const System.String EXCEPTION = "Exception...";
		private const System.String PARAM = "param ";
		private const System.String RETURNVALUE = "return value=";
		private const System.String OBJECTDUMP = "Object dump...";
		private System.String traceName;
		public bool bTrace;
		public bool bDebugging;
		public bool bCounting;
		/// <summary>
		/// Read only by isTracing; the trace methods themselves do not compare against it.
		/// </summary>
		public int traceLevel = 0;
		/// <summary>
		/// Indentation depth, moved by traceIndent and traceUnindent; each level adds one space,
		/// capped at MAXINDENT, and zero or negative gives none.
		/// </summary>
		public int m;
		/// <summary>
		/// Bit mask that formatMessage tests against the TRACE* constants, each set bit adding one
		/// header field.
		/// </summary>
		public int traceFormat = 11;
		/// <summary>
		/// Static and shared by every monitor, hence the lock around its use in formatMessage.
		/// </summary>
		private static CATMonitorCallerExtract callerExtract = new CATMonitorCallerExtract();
		/// <summary>
		/// A reused Throwable refilled under lock whenever a stack is needed, so concurrent callers
		/// never read each other's frames.
		/// </summary>
		private java.lang.Throwable stackProvider = new java.lang.Throwable();
		private java.util.Vector subscriber = new java.util.Vector();
		public java.util.Hashtable counters = new java.util.Hashtable();
		private bool bSuspend = false;
		/// <summary>
		/// Name of the local host, printed while format bit 16 is on.
		/// </summary>
		private static System.String hostName;

		static CATMonitor()
		{
			try
			{
				// Resolved once when the class loads; if the lookup fails, "localhost" is used
				// instead.
				hostName = java.net.InetAddress.getLocalHost().getHostName();
			}
			catch (java.net.UnknownHostException)
			{
				hostName = "localhost";
			}
		}

		public CATMonitor(System.String traceName)
		{
			this.traceName = traceName;
		}

		/// <summary>
		/// Unlike the trace methods, this also applies traceLevel but ignores bSuspend.
		/// </summary>
		public virtual bool isTracing(int level)
		{
			return bTrace && (level <= traceLevel) && !subscriber.isEmpty();
		}

		/// <summary>
		/// Synchronized so that concurrent indent and unindent calls do not lose updates to m.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public virtual void  traceIndent()
		{
			m++;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public virtual void  traceUnindent()
		{
			m --;
		}

		/// <summary>
		/// Suspending silences the trace methods but not checkPoint.
		/// </summary>
		public virtual void  traceSuspend()
		{
			bSuspend = true;
		}

		public virtual void  traceResume()
		{
			bSuspend = false;
		}

		public virtual void  traceEntry(System.String text, System.Object[] params_Renamed)
		{
			CATMonitor _this = this;
			if (bTrace && !bSuspend && !subscriber.isEmpty())
			{
				System.String suffix = null;
				if (params_Renamed != null)
				{
					java.lang.StringBuffer params_Ren = new java.lang.StringBuffer();
					// For example, params {"a", 5} give the suffix "param 0=a,param 1=5".
					for (int i=0; i<params_Renamed.Length; i++)
					{
						params_Ren.append(PARAM);
						params_Ren.append(i);
						params_Ren.append('=');
						params_Ren.append(params_Renamed[i]);
						if (i < params_Renamed.Length - 1)
							params_Ren.append(',');
					}
					suffix = params_Ren.ToString();
				}
				_this.formatMessage(ENTERING, text, suffix, 3);
			}        
		}

		public virtual void  traceExit(System.String text, System.Object returnValue)
		{
			CATMonitor _this = this;
			if (bTrace && !bSuspend && !subscriber.isEmpty())
			{
				System.String suffix = null;
				// A null return value adds no suffix, so it prints the same as a void exit.
				if (returnValue != null)
				{
					java.lang.StringBuffer tmpRes = new java.lang.StringBuffer(RETURNVALUE);
					tmpRes.append(returnValue);
					suffix = tmpRes.ToString();
				}
				_this.formatMessage(EXITING, text, suffix, 3);
			}
		}

		public virtual void  traceException(System.String text, java.lang.Throwable exception)
		{
			CATMonitor _this = this;
			if (bTrace && !bSuspend && !subscriber.isEmpty())
			{
				java.io.StringWriter sw = new java.io.StringWriter();
				// The full stack trace becomes the suffix, so this message spans several lines.
				exception.printStackTrace(new java.io.PrintWriter(sw));
                _this.formatMessage(EXCEPTION, text, sw.ToString(), 3);
			}
		}

		public virtual void  traceText(System.String text)
		{
			CATMonitor _this = this;
			if (bTrace && !bSuspend && !subscriber.isEmpty())
				_this.formatMessage(null, text, null, 3);
		}

		public virtual void  traceObject(System.String text, System.Object value_Renamed)
		{
			CATMonitor _this = this;
			if (bTrace && !bSuspend && !subscriber.isEmpty())
				_this.formatMessage(OBJECTDUMP, (value_Renamed != null?value_Renamed.ToString():"null"), null, 3);
		}

		public virtual void  traceCounter(System.String text, System.String counterName)
		{
			if (bTrace && !bSuspend && bCounting && !subscriber.isEmpty())
			{
			}
		}
		
		public virtual void  traceCounters(System.String text)
		{
			if (bTrace && !bSuspend && bCounting && !subscriber.isEmpty())
			{
			}
		}

		public virtual bool isDebugging()
		{
			return bDebugging;
		}

		/// <summary>
		/// While debugging, sends the listeners a checkpoint message: the marker, the trace name,
		/// the checkpoint name and the object streamed with the current stack (see
		/// CATMonitorObjectStreamer), packed on one line.
		/// </summary>
		public virtual void  checkPoint(System.String name, System.Object checkPointObject)
		{
			// bTrace and bSuspend are not checked here; only bDebugging and a non-empty listener
			// list matter.
			if (bDebugging && !subscriber.isEmpty())
			{
				java.io.StringWriter sw = new java.io.StringWriter();
				lock (stackProvider)
				{
					stackProvider.fillInStackTrace();
					stackProvider.printStackTrace(new java.io.PrintWriter(sw));
				}
				System.String streamed;
				try
				{
					streamed = new CATMonitorObjectStreamer(checkPointObject).stream(sw.ToString());
				}
				catch (System.Exception e)
				{
					java.lang.Throwable t = com.ms.vjsharp.lang.ThrowableWrapper.wrapThrowable(e);
					t.printStackTrace();
					return ;
				}
				java.lang.StringBuffer msg = new java.lang.StringBuffer(256);
				msg.append(CHECKPOINTMARKER);
				msg.append(traceName);
				msg.append(' ');
				msg.append(name);
				msg.append(' ');
				msg.append(streamed);
				msg.append("\r\n");
				java.util.Enumeration e2 = subscriber.elements();
				while (e2.hasMoreElements())
					CATMonitorManager.writeMessage((CATIMonitorListener) e2.nextElement(), msg.ToString());
			}
		}

		public virtual bool isCounting()
		{
			return bCounting;
		}

		public virtual void  counterIncrement(System.String counterName)
		{
			if (bCounting)
			{
			}
		}
		
		public virtual void  counterSetValue(System.String counterName, int counterValue)
		{
			if (bCounting)
			{
				// A name seen for the first time gets a new counter before its value is set.
				CATMonitorCounter counter = (CATMonitorCounter) counters.get(counterName);
				if (counter == null)
				{
					counter = new CATMonitorCounter();
					counters.put(counterName, counter);
				}
				counter.setValue(counterValue);
			}
		}
		
		public virtual void  counterSetValue(System.String counterName, double counterValue)
		{
			if (bCounting)
			{
			}
		}
		
		public virtual void  counterReset(System.String counterName)
		{
			if (bCounting)
			{
			}
		}

		private void  formatMessage(System.String prefix, System.String text, System.String suffix, int depth)
		{
			if (subscriber.size() > 0)
			{
				java.lang.StringBuffer msg = new java.lang.StringBuffer(256);
				msg.append(TRACEMARKER);
				// Header fields appear in this order: host, date, thread, name, caller, each
				// followed by a space.
				if ((traceFormat & TRACEHOST) != 0)
				{
					msg.append(hostName);
					msg.append(' ');
				}
				if ((traceFormat & TRACEDATE) != 0)
				{
					// SimpleDateFormat is not thread-safe, so the shared static formatter is
					// locked while in use.
					lock (traceDateFormatter)
						msg.append(traceDateFormatter.format(new java.util.Date()));
					msg.append(' ');
				}
				if ((traceFormat & TRACETHREAD) != 0)
				{
					msg.append(java.lang.Thread.currentThread().getName());
					msg.append(' ');
				}
				if ((traceFormat & TRACENAME) != 0)
				{
					msg.append(traceName);
					msg.append(' ');
				}
				if ((traceFormat & TRACECALLER) != 0)
				{
					// Both locks are held, callerExtract first, so that the refilled stack and the
					// extractor's depth belong to one call.
					lock (callerExtract)
					lock (stackProvider)
					{
						stackProvider.fillInStackTrace();
						callerExtract.setDepth(depth);
						stackProvider.printStackTrace(callerExtract);
						msg.append(callerExtract.getValue());
					}
					msg.append(' ');
				}
				// For example, with m equal to 5 and a larger MAXINDENT, five spaces come before
				// the prefix.
				int l = java.lang.Math.min(m, MAXINDENT);
				for (int i=0; i<l; i++)
					msg.append(' ');
				if (prefix != null)
				{
					msg.append(prefix);
					msg.append(' ');
				}
				if (text != null)
				{
					msg.append(text);
					msg.append(' ');
				}
				if (suffix != null)
				{
					msg.append(suffix);
					msg.append(' ');
				}
				// Every non-null part already ends with a space, so each line ends with a space
				// before the CRLF.
				msg.append("\r\n");
				java.util.Enumeration e = subscriber.elements();
				while (e.hasMoreElements())
				{
					CATIMonitorListener l2 = (CATIMonitorListener) e.nextElement();
					CATMonitorManager.writeMessage(l2, msg.ToString());
				}
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public virtual void  addListener(CATIMonitorListener listener)
		{
			// Adding a listener that is already registered does nothing, so a listener never gets
			// a message twice; removeListener likewise ignores a listener that is absent.
			if (!subscriber.contains(listener))
				subscriber.addElement(listener);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public virtual void  removeListener(CATIMonitorListener listener)
		{
			if (subscriber.contains(listener))
				subscriber.removeElement(listener);
		}

		/// <exception cref="CloneNotSupportedException"></exception>
		/// <since>1.1</since>
		public virtual System.Object MemberwiseClone()
		{
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			return base.MemberwiseClone();
		}

		/// <since>1.1</since>
		public override System.String ToString()
		{
			return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
		}
	} // class CATMonitor
} // package com.quavanex.catjsystem.catjsymonitor
