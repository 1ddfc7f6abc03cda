/*
 * Opens DB2 connections through the DB2 provider's connection type, which is found by reflection
 * at run time and not referenced directly. init runs its lookups once per process: it picks a
 * provider assembly version from the runtime version and caches the types and property getters.
 * getConnection calls init first and then turns a "jdbc:db2:" URL into a provider connection
 * string. getException reads the cached getters to turn a provider exception into chained
 * SQLExceptions, so it depends on init having run, which a connection attempt ensures.
 */
using System;
using System.Data;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using java.sql;
using xString = com.ms.vjsharp.lang.StringImpl;
using com.ms.vjsharp.cor;
namespace com.quavanex.catjsystem.catjdbc
{
	[JavaInterfaces("1;com/quavanex/catjsystem/catjdbc/Connection;")]
	public class db2Connection : dotConnection, Connection
	{
	    /// <summary>
	    /// These are the provider assembly versions. init uses the first when the runtime image
	    /// version starts with "v1" and the second otherwise.
	    /// </summary>
	    private const String DB2Version1 = "8.1.2.1";
	    private const String DB2Version2 = "9.0.0.2";
	    
	    private static Type DB2ConnectionType = null;
	    private static Type DB2ExceptionType = null;
	    private static Type DB2ErrorType = null;
	    
	    private static MethodInfo DB2ExceptionGet_Errors = null;
	    private static MethodInfo DB2ErrorGet_Message = null;
	    private static MethodInfo DB2ErrorGet_SQLState = null;
	    private static MethodInfo DB2ErrorGet_NativeError = null;
	    
	    /// <summary>
	    /// This is set before any lookup runs, so a failed lookup is not retried and every later
	    /// init call throws from the checks at its end.
	    /// </summary>
	    private static Boolean initDone = false;

		private db2Connection(IDbConnection iCon, String iURL) : base(iCon, iURL)
		{
		}
		[JavaThrownExceptions("1;java/sql/SQLException;")]
		[JavaFlags(8)] public static Connection getConnection(String iURL, String iUser, String iPassword)
		{
			DriverManager._trace.traceText(new System.Text.StringBuilder().Append("Called db2Connection.getConnection(").Append(iURL).Append(", ").Append(iUser).Append(", ").Append("********").Append(")").ToString());
			db2Connection.init();
			Connection ret = null;
			
			IDbConnection icon = null;
			// A URL without this prefix skips all the work and returns null.
			if (xString.startsWith(iURL,"jdbc:db2:"))
			{
				String dbString = xString.substring(iURL,xString.length("jdbc:db2:"));
				if (xString.startsWith(dbString,"//"))
				{
					dbString = xString.substring(dbString,2);
					int idx1 = xString.indexOf(dbString,(int)':');
					// A missing colon is rejected as an unsupported string, and so is a colon at
					// position 0, which would mean an empty host. A missing slash after the port
					// is rejected the same way.
					if (idx1>0)
					{
						String host = xString.substring(dbString,0,idx1);
						int idx2 = xString.indexOf(dbString,(int)'/',idx1+1);
						if (idx2>0)
						{
							String port = xString.substring(dbString,idx1+1,idx2);
							String db = xString.substring(dbString,idx2+1);
							String connectionString = new System.Text.StringBuilder().Append("Server=").Append(host).Append(":").Append(port).Append(";Database=").Append(db).Append(";User ID=").Append(iUser).Append(";PWD=").Append(iPassword).Append(";Enlist=False").ToString();
							try
							{
								// For the example above the string is
								// "Server=host1:50000;Database=SAMPLE;User
								// ID=...;PWD=...;Enlist=False", passed to the provider type's
								// constructor.
								icon = (IDbConnection)Activator.CreateInstance(db2Connection.DB2ConnectionType,new System.Object[]{connectionString});
								icon.Open();
								ret = new db2Connection(icon,iURL);
							}
							catch (SystemException se)
							{
								// The provider error is converted to an SQLException, whose stack
								// trace is printed before it is rethrown to the caller.
								SQLException e = dotException.getSQLException(se);
								e.printStackTrace();
								throw e;
							}
						}
						else
							throw new SQLException(new System.Text.StringBuilder().Append("Error: unsupported connection string: ").Append(iURL).ToString());
					}
					else
						throw new SQLException(new System.Text.StringBuilder().Append("Error: unsupported connection string: ").Append(iURL).ToString());
				}
				else
				{
					// Without "//", the rest of the URL is the database name: "jdbc:db2:SAMPLE"
					// gives ";Database=SAMPLE;" plus the credentials, with no server part.
					String connectionString = new System.Text.StringBuilder().Append(";Database=").Append(dbString).Append(";User ID=").Append(iUser).Append(";PWD=").Append(iPassword).Append(";Enlist=False").ToString();
					try
					{
						icon = (IDbConnection)Activator.CreateInstance(db2Connection.DB2ConnectionType,new System.Object[]{connectionString});
						icon.Open();
						ret = new db2Connection(icon,iURL);
					}
					catch (SystemException se)
					{
						SQLException e = dotException.getSQLException(se);
						e.printStackTrace();
						throw e;
					}
				}
			}
			DriverManager._trace.traceText(new System.Text.StringBuilder().Append("db2Connection returns=").Append(ret).ToString());
			return ret;
		}
		
        [JavaFlags(8)]
        public static SQLException getException(SystemException iException)
        {
            SQLException ret = null;
            Object[] noArgs1  = new Object[0];
            // Reads the exception's Errors property through the cached getter, with an empty
            // argument list as any property getter takes.
            System.Collections.IEnumerable iEnum = (IEnumerable)DB2ExceptionGet_Errors.Invoke(iException,noArgs1);
            System.Collections.IEnumerator enumerator = iEnum.GetEnumerator();
            SQLException tmpEx = null;
            while (enumerator.MoveNext())
            {
                Object current = enumerator.Current;
                String mess = (String)DB2ErrorGet_Message.Invoke(current,noArgs1);
                String state = (String)DB2ErrorGet_SQLState.Invoke(current,noArgs1);
                int native = (int)DB2ErrorGet_NativeError.Invoke(current,noArgs1);
                
                SQLException iEx = new SQLException(mess,state,native);
                // The first error becomes the returned exception, and each later one is chained to
                // the one before it. Errors A, B and C give A, with next B, and B with next C; an
                // empty list returns null.
                if (ret==null)
                    ret = iEx;
                if (tmpEx!=null)
                    tmpEx.setNextException(iEx);
                tmpEx = iEx;
            }
            return ret;
        }
		
        /// <summary>
        /// Synchronized, so concurrent first connections cannot both run the lookups.
        /// </summary>
        [JavaThrownExceptions("1;java/sql/SQLException;")]
		[MethodImpl(MethodImplOptions.Synchronized)] private static void init()
		{
		    if (!initDone)
			{
			    initDone = true;
			    
		        String str = Assembly.GetExecutingAssembly().ImageRuntimeVersion;
		        String strDB2Version = str.StartsWith("v1")?DB2Version1:DB2Version2;
			    
			    // Type.GetType returns null when the assembly or type cannot be found, and the
			    // check below turns that into an SQLException with no message.
			    DB2ConnectionType = Type.GetType("IBM.Data.DB2.DB2Connection,IBM.Data.DB2,Version="+strDB2Version+",Culture=neutral,PublicKeyToken=7c307b91aa13d208");
			    DB2ExceptionType = Type.GetType("IBM.Data.DB2.DB2Exception,IBM.Data.DB2,Version="+strDB2Version+",Culture=neutral,PublicKeyToken=7c307b91aa13d208");
			    DB2ErrorType = Type.GetType("IBM.Data.DB2.DB2Error,IBM.Data.DB2,Version="+strDB2Version+",Culture=neutral,PublicKeyToken=7c307b91aa13d208");
			    
			    if (DB2ConnectionType==null || DB2ExceptionType==null ||  DB2ErrorType==null)
			        throw new SQLException();
			        
			    // GetMethod returns null for a missing getter; the checks after the block test
			    // these on every call.
			    DB2ExceptionGet_Errors = DB2ExceptionType.GetMethod("get_Errors");
			    DB2ErrorGet_Message = DB2ErrorType.GetMethod("get_Message");
			    DB2ErrorGet_SQLState = DB2ErrorType.GetMethod("get_SQLState");
			    DB2ErrorGet_NativeError = DB2ErrorType.GetMethod("get_NativeError");
			}
			
			if (DB2ConnectionType==null || DB2ExceptionType==null ||  DB2ErrorType==null)
			    throw new SQLException();
			if (DB2ExceptionGet_Errors==null || DB2ErrorGet_Message==null || DB2ErrorGet_SQLState==null || DB2ErrorGet_NativeError==null)
			    throw new SQLException();
		}
	}
}
