/*
 * Exception that carries an optional underlying Throwable in the public _cause field. ToString
 * appends the cause's text after its own, and each printStackTrace overload prints the cause's
 * trace before its own.
 */
using System;
using com.ms.vjsharp.cor;
namespace com.quavanex.catjsystem.catjsyhttp
{
	
	public class TransportException:java.lang.Exception
	{
		[com.ms.vjsharp.cor.JavaFlags(0)]
		public java.lang.Throwable _cause;
		
		/// <summary>
		/// Both shorter constructors chain to the two-argument form with a null cause.
		/// </summary>
		public TransportException():this("", null)
		{
		}
		
		public TransportException(System.String message):this(message, null)
		{
		}
		
		public TransportException(System.String message, java.lang.Throwable cause):base(message)
		{
			_cause = cause;
		}
		
		public override System.String ToString()
		{
			// With a cause the text reads: own text, "\ncause:\n", then the cause's ToString.
			if (_cause != null)
				return new java.lang.StringBuffer().append(base.ToString()).append("\ncause:\n").append(_cause).ToString();
			return base.ToString();
		}
		
		public virtual java.lang.Throwable getCause()
		{
			return _cause;
		}
		
		public override void  printStackTrace()
		{
			// The cause's trace comes first, and this exception's trace is printed either way.
			if (_cause != null)
				_cause.printStackTrace();
			base.printStackTrace();
		}
		
		public override void  printStackTrace(java.io.PrintStream s)
		{
			if (_cause != null)
				_cause.printStackTrace(s);
			base.printStackTrace(s);
		}
		
		public override void  printStackTrace(java.io.PrintWriter w)
		{
			if (_cause != null)
				_cause.printStackTrace(w);
			base.printStackTrace(w);
		}
		
		[JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		[com.ms.vjsharp.cor.JavaFlags(4227077)]
		public override System.Object MemberwiseClone()
		{
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			return base.MemberwiseClone();
		}
	}
}
