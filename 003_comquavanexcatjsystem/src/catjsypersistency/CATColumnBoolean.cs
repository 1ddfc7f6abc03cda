/*
 * Stores a boolean as one byte through RandomAccessFile and hands it back as a java.lang.Boolean.
 * A match calls Equals on the caller's value with the freshly read Boolean, so the caller should
 * pass a java.lang.Boolean.
 */
using System;
using com.quavanex.catjsystem.catjsypersistency;

namespace com.quavanex.catjsystem.catjsypersistency
{
	#region Source
	public class CATColumnBoolean : CATColumn
	{
		#region Constructors
		public CATColumnBoolean(string iName) : base(iName)
		{
		}
		#endregion
		#region Methods
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public override bool compareToFile(java.io.RandomAccessFile iFile, object iValue)
		{
			return iValue.Equals(readFromFile(iFile));
		}
		public override sbyte getColumnIdentifier()
		{
			return 66;
		}
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public override object readFromFile(java.io.RandomAccessFile iFile)
		{
			return new java.lang.Boolean(iFile.readBoolean());
		}
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public override void writeToFile(java.io.RandomAccessFile iFile, object iValue)
		{
			// iValue must be a java.lang.Boolean; any other type fails the cast.
			iFile.writeBoolean(((java.lang.Boolean)iValue).booleanValue());
		}
		#endregion
	}
	#endregion
}
