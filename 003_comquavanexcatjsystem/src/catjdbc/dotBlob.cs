/*
 * A stateless Blob whose setBinaryStream returns null for any position, so callers get no stream
 * to write to.
 */
using System;
using xObject = com.ms.vjsharp.lang.ObjectImpl;
using com.ms.vjsharp.cor;
namespace com.quavanex.catjsystem.catjdbc
{
	[JavaInterfaces("1;com/quavanex/catjsystem/catjdbc/Blob;")]
	[JavaFlags(48)]
	public sealed class dotBlob: Blob
	{
		[JavaFlags(0)] public dotBlob()
		{
		}
		[JavaThrownExceptions("1;java/sql/SQLException;")]
		public java.io.OutputStream setBinaryStream(long iPos)
		{
			return null;
		}
		[JavaFlags(4227077)]
		[JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		public new System.Object MemberwiseClone()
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
