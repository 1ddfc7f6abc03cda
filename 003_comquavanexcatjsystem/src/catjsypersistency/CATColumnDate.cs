/*
 * Stores a CATDate as the 8-byte long from getTime and rebuilds it with new CATDate(long) on read.
 * Two dates match only when their getTime values are equal, so that long is all that survives a
 * write and read.
 */
using com.quavanex.catjsystem.catjsypersistency;

namespace com.quavanex.catjsystem.catjsypersistency
{
	#region Source
	public class CATColumnDate : CATColumn
	{
		#region Constructors
		public CATColumnDate(string iName) : base(iName)
		{
		}
		#endregion
		#region Methods
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public override bool compareToFile(java.io.RandomAccessFile iFile, object iValue)
		{
			// Both values must be CATDate instances; the comparison is on the raw long, not on
			// object identity.
			CATDate tValue = (CATDate)iValue;
			CATDate tFileValue = (CATDate)readFromFile(iFile);
			return tValue.getTime() == tFileValue.getTime()?true:false;
		}
		public override sbyte getColumnIdentifier()
		{
			return 100;
		}
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public override object readFromFile(java.io.RandomAccessFile iFile)
		{
			return new CATDate(iFile.readLong());
		}
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public override void writeToFile(java.io.RandomAccessFile iFile, object iValue)
		{
			iFile.writeLong(((CATDate)iValue).getTime());
		}
		#endregion
	}
	#endregion
}
