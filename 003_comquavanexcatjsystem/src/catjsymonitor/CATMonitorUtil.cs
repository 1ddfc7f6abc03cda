namespace com.quavanex.catjsystem.catjsymonitor
{
	using System;

	/// <summary>
	/// Helpers for the monitor's line protocol, where each message ends at a line break.
	/// </summary>
	public class CATMonitorUtil
	{
		private CATMonitorUtil()
		{
		}

		/// <summary>
		/// Packs a multi-line text into one protocol line: '\' becomes "\\", a line feed "\n" and
		/// a carriage return "\r".
		/// </summary>
		public static System.String pack(System.String text)
		{
			java.lang.StringBuffer sb = new java.lang.StringBuffer(text.Length + 16);
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (c == '\\')
					sb.append("\\\\");
				else if (c == '\n')
					sb.append("\\n");
				else if (c == '\r')
					sb.append("\\r");
				else
					sb.append(c);
			}
			return sb.ToString();
		}
	}
}
