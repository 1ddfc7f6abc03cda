/*
 * Stores a float as 4 bytes through RandomAccessFile and returns it boxed in java.lang.Float. A
 * match calls Equals on the caller's value with the value just read, so writes and matches expect
 * a java.lang.Float.
 */
using System;
using com.quavanex.catjsystem.catjsypersistency;

namespace com.quavanex.catjsystem.catjsypersistency
{
	#region Source
	public class CATColumnFloat : CATColumn
	{
		#region Constructors
		public CATColumnFloat(string iName) : base(iName)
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
			return 70;
		}
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public override object readFromFile(java.io.RandomAccessFile iFile)
		{
			return new java.lang.Float(iFile.readFloat());
		}
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public override void writeToFile(java.io.RandomAccessFile iFile, object iValue)
		{
			iFile.writeFloat(((java.lang.Float)iValue).floatValue());
		}
		#endregion
	}
	#endregion
}
