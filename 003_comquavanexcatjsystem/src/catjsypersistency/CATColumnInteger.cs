/*
 * Stores an int as 4 bytes through RandomAccessFile and returns it boxed in java.lang.Integer. A
 * match calls Equals on the caller's value with the value just read, so writes and matches expect
 * a java.lang.Integer.
 */
using System;
using com.quavanex.catjsystem.catjsypersistency;

namespace com.quavanex.catjsystem.catjsypersistency
{
	#region Source
	public class CATColumnInteger : CATColumn
	{
		#region Constructors
		public CATColumnInteger(string iName) : base(iName)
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
			return 73;
		}
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public override object readFromFile(java.io.RandomAccessFile iFile)
		{
			return new java.lang.Integer(iFile.readInt());
		}
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public override void writeToFile(java.io.RandomAccessFile iFile, object iValue)
		{
			iFile.writeInt(((java.lang.Integer)iValue).intValue());
		}
		#endregion
	}
	#endregion
}
