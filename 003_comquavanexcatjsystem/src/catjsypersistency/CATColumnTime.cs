/*
 * Stores a CATTime as the 8-byte long from getTime and rebuilds it with new CATTime(long) on read.
 * Two times match only when their getTime values are equal, so that long is all that survives a
 * write and read.
 */
using com.quavanex.catjsystem.catjsypersistency;

namespace com.quavanex.catjsystem.catjsypersistency
{
	#region Source
	public class CATColumnTime : CATColumn
	{
		#region Constructors
		public CATColumnTime(string iName) : base(iName)
		{
		}
		#endregion
		#region Methods
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public override bool compareToFile(java.io.RandomAccessFile iFile, object iValue)
		{
			// Both values must be CATTime instances; the comparison is on the raw long, not on
			// object identity.
			CATTime tValue = (CATTime)iValue;
			CATTime tFileValue = (CATTime)readFromFile(iFile);
			return tValue.getTime() == tFileValue.getTime()?true:false;
		}
		public override sbyte getColumnIdentifier()
		{
			return 116;
		}
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public override object readFromFile(java.io.RandomAccessFile iFile)
		{
			return new CATTime(iFile.readLong());
		}
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public override void writeToFile(java.io.RandomAccessFile iFile, object iValue)
		{
			iFile.writeLong(((CATTime)iValue).getTime());
		}
		#endregion
	}
	#endregion
}
