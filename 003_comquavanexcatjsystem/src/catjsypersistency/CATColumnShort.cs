/*
 * Stores a short as 2 bytes through RandomAccessFile and returns it boxed in java.lang.Short. A
 * match calls Equals on the caller's value with the value just read, so writes and matches expect
 * a java.lang.Short.
 */
using System;
using com.quavanex.catjsystem.catjsypersistency;

namespace com.quavanex.catjsystem.catjsypersistency
{
	#region Source
	public class CATColumnShort : CATColumn
	{
		#region Constructors
		public CATColumnShort(string iName) : base(iName)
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
			return 83;
		}
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public override object readFromFile(java.io.RandomAccessFile iFile)
		{
			return new java.lang.Short(iFile.readShort());
		}
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public override void writeToFile(java.io.RandomAccessFile iFile, object iValue)
		{
			// writeShort takes an int but writes only its low 16 bits, so widening the short loses
			// nothing.
			iFile.writeShort((int)((java.lang.Short)iValue).shortValue());
		}
		#endregion
	}
	#endregion
}
