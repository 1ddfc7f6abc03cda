/*
 * Creates an instance of a Java class by converting it to its .NET type and calling that type's
 * public parameterless constructor.
 */
using System;
using java.lang;
using xObject = com.ms.vjsharp.lang.ObjectImpl;
using com.ms.vjsharp.cor;
using System.Runtime.InteropServices;
namespace com.quavanex.catjsystem.binarystream
{
	[ComVisible(false)]
	[JavaFlags(32)]
	public class ObjectInputStreamHelper
	{
		[JavaFlags(12)]
		[JavaThrownExceptions("1;java/lang/Exception;")]
		public static System.Object createObject(Class iClass)
		{
			try
			{
				Type t = Class.ToType(iClass);
				return Activator.CreateInstance(t);
			}
			catch (System.Exception e)
			{
				// Any failure, such as a type without such a constructor, is printed to standard
				// output and gives a null result instead of an exception.
				java.lang.System.@out.println(e.ToString());
			}
			return (System.Object)null;
		}
		[JavaFlags(0)] public ObjectInputStreamHelper()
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
