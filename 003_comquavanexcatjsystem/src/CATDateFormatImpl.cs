using System;
namespace com.quavanex.catjsystem
{
	public class CATDateFormatImpl : CATDateFormat
	{
		/// <summary> Contruct a CATDateFormatImpl instance.</summary>
		public CATDateFormatImpl(String iPattern)
		{
			// The pattern must not be null, because getMaxLength reads its length.
			_pattern = iPattern;
		}

		/// <summary> Return the max length for a date in this format.</summary>
		public override int getMaxLength()
		{
			// The maximum length is the pattern length, e.g. 10 for "dd/MM/yyyy".
			return _pattern.Length;
		}

		/// <summary> Return the pattern supported by this date format.</summary>
		public override String toPattern()
		{
			return _pattern;
		}

		/// <summary> Format date</summary>
		public override String format(CATDate iDate)
		{
			return iDate.ToString();
		}

		/// <summary> Parse a date</summary>
		public override CATDate parse(String iDateString)
		{
			// This format never parses and always returns null.
			return null;
		}

		private String _pattern;
	}
}
