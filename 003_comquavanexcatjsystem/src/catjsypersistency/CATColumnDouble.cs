/*
 * Stores a double as 8 bytes through RandomAccessFile and returns it boxed in java.lang.Double. A
 * match calls Equals on the caller's value with the value just read, so writes and matches expect
 * a java.lang.Double.
 */
using System;
using com.quavanex.catjsystem.catjsypersistency;

namespace com.quavanex.catjsystem.catjsypersistency
{
	#region Source
	public class CATColumnDouble : CATColumn
	{
		#region Constructors
		public CATColumnDouble(string iName) : base(iName)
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
			return 68;
		}
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public override object readFromFile(java.io.RandomAccessFile iFile)
		{
			return new java.lang.Double(iFile.readDouble());
		}
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public override void writeToFile(java.io.RandomAccessFile iFile, object iValue)
		{
			iFile.writeDouble(((java.lang.Double)iValue).doubleValue());
		}
		#endregion
	}
	#endregion
}
