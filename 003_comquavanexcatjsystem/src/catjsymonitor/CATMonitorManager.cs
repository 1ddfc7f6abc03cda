namespace com.quavanex.catjsystem.catjsymonitor
{
	using System;

	/// <summary>
	/// <B>CATMonitorManager,<BR></B>
	/// Keeps one CATMonitor per trace name and sends the monitors' messages to their listeners.
	/// CATServletManager.init points it at the trace file of the install ("traces"): every monitor
	/// then writes its messages to that file, as long as the file exists.
	/// </summary>
	public class CATMonitorManager
	{
		private static java.util.Hashtable monitors = new java.util.Hashtable();
		/// <summary>
		/// The listener writing to the trace file; null until setTraceConfigurationFile is called.
		/// </summary>
		private static TraceFileListener traceFile;

		/// <summary>
		/// Returns the monitor of this name, created (switched off) the first time it is asked for.
		/// </summary>
		public static CATIMonitor get(System.String name)
		{
			lock (monitors)
			{
				CATMonitor monitor = (CATMonitor) monitors.get(name);
				if (monitor == null)
				{
					monitor = new CATMonitor(name);
					if (traceFile != null)
						monitor.addListener(traceFile);
					monitors.put(name, monitor);
				}
				return monitor;
			}
		}

		/// <summary>
		/// Switches the trace output of the named monitor on or off.
		/// </summary>
		public static void  activateTrace(System.String name, bool flag)
		{
			((CATMonitor) get(name)).bTrace = flag;
		}

		/// <summary>
		/// Names of all the monitors created so far, sorted.
		/// </summary>
		public static System.String[] getTraces()
		{
			lock (monitors)
			{
				System.String[] names = new System.String[monitors.size()];
				java.util.Enumeration e = monitors.keys();
				for (int i = 0; e.hasMoreElements(); i++)
					names[i] = (System.String) e.nextElement();
				System.Array.Sort(names, System.StringComparer.Ordinal);
				return names;
			}
		}

		/// <summary>
		/// Sends the messages of every monitor, present and future, to this file.
		/// </summary>
		public static void  setTraceConfigurationFile(System.String path)
		{
			lock (monitors)
			{
				TraceFileListener previous = traceFile;
				traceFile = new TraceFileListener(new java.io.File(path));
				java.util.Enumeration e = monitors.elements();
				while (e.hasMoreElements())
				{
					CATMonitor monitor = (CATMonitor) e.nextElement();
					if (previous != null)
						monitor.removeListener(previous);
					monitor.addListener(traceFile);
				}
			}
		}

		/// <summary>
		/// Hands one formatted message to a listener; messages are written one at a time.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public static void  writeMessage(CATIMonitorListener listener, System.String message)
		{
			listener.writeToClient(message);
		}

		/// <summary>
		/// Appends each message to the trace file. Nothing is written while the file does not
		/// exist (in Production, CATServletManager.init does not create it).
		/// </summary>
		private class TraceFileListener : CATIMonitorListener
		{
			private java.io.File file;

			public TraceFileListener(java.io.File file)
			{
				this.file = file;
			}

			public virtual void  writeToClient(System.String message)
			{
				if (!file.isFile())
					return ;
				try
				{
					java.io.RandomAccessFile raf = new java.io.RandomAccessFile(file, "rw");
					try
					{
						raf.seek(raf.length());
						raf.write(com.ms.vjsharp.lang.StringImpl.getBytes(message));
					}
					finally
					{
						raf.close();
					}
				}
				catch (java.io.IOException e)
				{
					e.printStackTrace();
				}
			}
		}
	}
}
