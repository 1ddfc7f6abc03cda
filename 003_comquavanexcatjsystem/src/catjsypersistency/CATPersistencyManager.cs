/*
 * Keeps a process-wide registry of named instance definitions and a cache of one connection per
 * name. createInstance registers a definition, either directly or by picking a driver class from
 * the first argument's prefix. getConnection builds the connection by reflection on first use and
 * reuses it afterwards. Cached connections are never replaced, so redefining a name after its
 * first getConnection does not change what getConnection returns.
 */
using System;

namespace com.quavanex.catjsystem.catjsypersistency
{
	#region Source
	public class CATPersistencyManager
	{
		#region Constructors
		#endregion
		#region Methods
		#region MemberwiseClone
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		[com.ms.vjsharp.cor.JavaFlags(4227077)]
		public virtual object MemberwiseClone()
		{
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			return base.MemberwiseClone();
		}
		#endregion
		#region ToString
		[com.ms.vjsharp.cor.JavaFlags(4227073)]
		public override string ToString()
		{
			return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
		}
		#endregion
		public static CATInstanceDefinition getInstance(string iName)
		{
			return (CATInstanceDefinition)(object)_instances.get(iName);
		}
		public static void createInstance(CATInstanceDefinition iInstance)
		{
			// Hashtable rejects a null key, so a definition without a name throws here; a
			// definition already stored under the same name is replaced.
			_instances.put(iInstance._name, iInstance);
			_trace.println(new java.lang.StringBuffer().append("Added ").append(iInstance._name).ToString());
		}
		public static void createInstance(string iName, string[] iArgs)
		{
			// No arguments, an empty array or a null first argument selects CATMemoryConnection,
			// and the arguments are passed on unchanged.
			if (iArgs == null || iArgs.Length == 0 || iArgs[0] == null)
			{
				createInstance(new CATInstanceDefinition(iName, java.lang.Class.FromType(typeof(com.quavanex.catjsystem.catjsypersistency.memory.CATMemoryConnection)).getName(), iArgs));
			}
			else
			{
				// This test must come before the plain "jdbc:" test below, which would also match
				// the first prefix here.
				if (com.ms.vjsharp.lang.StringImpl.startsWith(iArgs[0], "jdbc:oracle:") || com.ms.vjsharp.lang.StringImpl.startsWith(iArgs[0], "jdbc/"))
				{
					createInstance(new CATInstanceDefinition(iName, java.lang.Class.FromType(typeof(com.quavanex.catjsystem.catjsypersistency.jdbc.CATJDBCConnectionOracle)).getName(), iArgs));
				}
				else
				{
					if (com.ms.vjsharp.lang.StringImpl.startsWith(iArgs[0], "jdbc:"))
					{
						createInstance(new CATInstanceDefinition(iName, java.lang.Class.FromType(typeof(com.quavanex.catjsystem.catjsypersistency.jdbc.CATJDBCConnection)).getName(), iArgs));
					}
					else
					{
						if (com.ms.vjsharp.lang.StringImpl.startsWith(iArgs[0], "file:"))
						{
							// For "file:" the parameters become a single element holding the text
							// after the prefix. For example, "file:/data/db" gives ["/data/db"],
							// and any further arguments are dropped.
							createInstance(new CATInstanceDefinition(iName, java.lang.Class.FromType(typeof(com.quavanex.catjsystem.catjsypersistency.file.CATFileConnection)).getName(), new string[]{com.ms.vjsharp.lang.StringImpl.substring(iArgs[0], com.ms.vjsharp.lang.StringImpl.length("file:"))}));
						}
						else
						{
							// Any first argument matching none of the prefixes is rejected with a
							// RuntimeException.
							throw new java.lang.RuntimeException("Unknown Persistency Driver");
						}
					}
				}
			}
		}
		public static CATConnection getConnection(string iName)
		{
			// Lookup and creation run under one lock, so concurrent first calls for a name build a
			// single connection. A slow driver constructor also blocks callers asking for any
			// other name.
			lock (_connections)
			{
				CATConnection tConnection = (CATConnection)(object)_connections.get(iName);
				if (tConnection == null)
				{
					// When creation fails nothing is stored under the name, so the lookup runs
					// again on every call.
					tConnection = createConnection(iName);
					if (tConnection != null)
						_connections.put(iName, tConnection);
				}
				return tConnection;
			}
		}
		public static void checkConnection(string iName)
		{
			CATConnection tConnection = getConnection(iName);
			if (tConnection == null)
			{
				throw new java.lang.RuntimeException(new java.lang.StringBuffer().append("Connection not defined [").append(iName).append("]").ToString());
			}
			tConnection.check();
		}
		private static CATConnection createConnection(string iName)
		{
			_trace.println(new java.lang.StringBuffer().append("Instanciate ").append(iName).ToString());
			// An unregistered name yields null here; checkConnection turns that into an exception,
			// while getConnection passes it on.
			CATInstanceDefinition iInstance = (CATInstanceDefinition)(object)_instances.get(iName);
			if (iInstance == null)
			{
				return null;
			}
			java.lang.Class tDriverClass;
			
			java.lang.reflect.Constructor tConstructor;
			try
			{
				// The driver class needs a public constructor taking exactly one
				// CATInstanceDefinition. A missing class, a missing constructor, an exception
				// inside the constructor or a result that is not a CATConnection all end in the
				// catch.
				tDriverClass = java.lang.Class.forName(iInstance._driverclass);
				tConstructor = tDriverClass.getConstructor(new java.lang.Class[]{java.lang.Class.FromType(typeof(CATInstanceDefinition))});
				CATConnection tConnection = (CATConnection)(object)tConstructor.newInstance(new object[]{iInstance});
				return tConnection;
			}
			catch (System.Exception tException) 
			{
				// Failures are printed with a stack trace and reach the caller only as a null
				// connection.
				java.lang.Throwable e = com.ms.vjsharp.lang.ThrowableWrapper.wrapThrowable(tException);
				{
					e.printStackTrace();
				}
			}
			return null;
		}
		#endregion
		#region Fields
		private static CATTrace _trace = CATTrace.getTrace("com.quavanex.catjsystem.catjsypersistency.CATPersistencyManager");
		/// <summary>
		/// Maps an instance name to its CATInstanceDefinition; filled by createInstance.
		/// </summary>
		private static java.util.Hashtable _instances = new java.util.Hashtable();
		/// <summary>
		/// Maps an instance name to the CATConnection built for it, and also serves as the lock
		/// object in getConnection.
		/// </summary>
		private static java.util.Hashtable _connections = new java.util.Hashtable();
		#endregion
	}
	#endregion
}
