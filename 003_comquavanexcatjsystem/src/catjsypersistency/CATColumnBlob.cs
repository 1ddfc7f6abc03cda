/*
 * Stores a byte array as a 4-byte length followed by the bytes, so a 3-byte value takes 7 bytes in
 * the file.
 */
using com.quavanex.catjsystem.catjsypersistency;

namespace com.quavanex.catjsystem.catjsypersistency
{
	#region Source
	public class CATColumnBlob : CATColumn
	{
		#region Constructors
		public CATColumnBlob(string iName) : base(iName)
		{
		}
		#endregion
		#region Methods
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public override bool compareToFile(java.io.RandomAccessFile iFile, object iValue)
		{
			sbyte[] tValue = (sbyte[])iValue;
			sbyte[] tFileValue = (sbyte[])readFromFile(iFile);
			// Both arrays are complete before any check, so a length mismatch still leaves the
			// file positioned after the stored value.
			if (tValue.Length != tFileValue.Length)
			{
				return false;
			}
			for (int tCount = 0; tCount < tValue.Length; tCount++)
			{
				if (tValue[tCount] != tFileValue[tCount])
				{
					return false;
				}
			}
			return true;
		}
		public override sbyte getColumnIdentifier()
		{
			return 98;
		}
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public override object readFromFile(java.io.RandomAccessFile iFile)
		{
			int tSize = iFile.readInt();
			sbyte[] tValue;

			int tLength = tSize;

			// A negative stored length ends the read with NegativeArraySizeException instead of
			// allocating.
			if (tLength >= 0)
			{
				tValue = new sbyte[tSize];
			}
			else
			{
				throw new java.lang.NegativeArraySizeException();
			}
			// A single read call must return the whole value; fewer bytes than the stored length
			// are reported as a premature end of stream.
			if (iFile.read(tValue) != tSize)
			{
				throw new java.io.IOException("Premature end of stream");
			}
			return tValue;
		}
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public override void writeToFile(java.io.RandomAccessFile iFile, object iValue)
		{
			sbyte[] tValue = (sbyte[])iValue;
			iFile.writeInt(tValue.Length);
			iFile.write(tValue);
		}
		#endregion
	}
	#endregion
}
