/*
 * Stores text with RandomAccessFile's writeUTF and readUTF, which put a 2-byte length before the
 * modified UTF-8 bytes. The maximum length given at construction is only kept for getMaxLength,
 * and writeToFile does not consult it. writeUTF itself rejects text whose encoding exceeds 65535
 * bytes.
 */
using System;
using com.quavanex.catjsystem.catjsypersistency;

namespace com.quavanex.catjsystem.catjsypersistency
{
	#region Source
	public class CATColumnString : CATColumn
	{
		#region Constructors
		public CATColumnString(string iName, int iMaxLength) : base(iName)
		{
			_maxLength = iMaxLength;
		}
		#endregion
		#region Methods
		public virtual int getMaxLength()
		{
			return _maxLength;
		}
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public override bool compareToFile(java.io.RandomAccessFile iFile, object iValue)
		{
			// "%" matches every row; the stored value is still read so the file position is moved
			// past this column.
			if (iValue.Equals("%"))
			{
				readFromFile(iFile);
				return true;
			}
			// Apart from the whole value "%", matching is exact Equals against the stored text, so
			// a value like "ab%" is not treated as a pattern.
			return iValue.Equals(readFromFile(iFile));
		}
		public override sbyte getColumnIdentifier()
		{
			return 115;
		}
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public override object readFromFile(java.io.RandomAccessFile iFile)
		{
			return iFile.readUTF();
		}
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public override void writeToFile(java.io.RandomAccessFile iFile, object iValue)
		{
			iFile.writeUTF(com.ms.vjsharp.lang.__n214b0f1c28eed475ce67c68b.genCastToString(iValue));
		}
		#endregion
		#region Fields
		private int _maxLength;
		#endregion
	}
	#endregion
}
