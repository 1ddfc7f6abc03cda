/*
 * Converts a provider exception into an SQLException by its runtime class name, so neither
 * provider type is referenced directly. DB2 and Oracle exceptions go to their connection classes,
 * which turn the provider's error list into chained SQLExceptions. Any other class is printed and
 * wrapped with its text, and a null input gives null.
 */
using System;
using java.sql;
using xObject = com.ms.vjsharp.lang.ObjectImpl;
using xString = com.ms.vjsharp.lang.StringImpl;
using com.ms.vjsharp.cor;
namespace com.quavanex.catjsystem.catjdbc
{
	[JavaFlags(32)]
	public class dotException
	{
		private const String DB2EXCEPTION = "IBM.Data.DB2.DB2Exception";
		private const String ORAEXCEPTION = "System.Data.OracleClient.OracleException";

		public static SQLException getSQLException(SystemException iException)
		{
			SQLException retEx = null;
			if (iException != null)
			{
				String clazz = xObject.getClass(iException).getName();
				// A DB2 exception with an empty error list also gives null here, because
				// db2Connection.getException returns null for it.
				if (xString.equals(clazz,DB2EXCEPTION))
					retEx = db2Connection.getException(iException);
				else
				{
					if (xString.equals(clazz,ORAEXCEPTION))
						retEx = oracleConnection.getException(iException);
					else
					{
						java.lang.System.@out.println(new System.Text.StringBuilder().Append("## Other Exception=").Append(clazz).ToString());
						retEx = new SQLException(iException.ToString());
					}
				}
			}
			return retEx;
		}
		[JavaFlags(0)] public dotException()
		{
		}
		[JavaFlags(4227077)]
		[JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		public virtual System.Object MemberwiseClone()
		{
			xObject.clone(this);
			return base.MemberwiseClone();
		}
		[JavaFlags(4227073)] public override System.String ToString()
		{
			return xObject.jloToString(this);
		}
	}
}
