/*
 * Renders a byte array as a hex dump under a "<binary stream>" header. Each line covers 32 bytes:
 * an 8-digit hex offset and a colon, hex pairs with a space before every 4 bytes, three spaces,
 * then a character column.
 */
using System;
using com.ms.vjsharp.cor;
namespace com.quavanex.catjsystem.catjsyhttp
{
	
	public class HttpBinaryFormatter
	{
		
		
		
		private static readonly char[] d2h = new char[]{'0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'a', 'b', 'c', 'd', 'e', 'f'};
		
		public static System.String format(sbyte[] input)
		{
			java.lang.StringBuffer output = new java.lang.StringBuffer();
			
			output.append("<binary stream>\n");
			
			for (int i = 0; i < input.Length; i += 32)
			{
				
				
				System.String address = java.lang.Integer.toHexString(i);
				// Left-pads the offset to 8 digits; offset 64 gives "40" and prints "00000040:".
				int addrLength = 8 - com.ms.vjsharp.lang.StringImpl.length(address);
				for (int j = 0; j < addrLength; j++)
					output.append('0');
				output.append(address).append(':');
				
				
				
				for (int j = i; j < i + 32; j++)
				{
					if (j % 4 == 0)
						output.append(' ');
					if (j < input.Length)
					{
						int c = input[j];
						// Maps signed bytes to 0..255 before the lookup; byte -1 becomes 255 and
						// prints "ff".
						if (c < 0)
							c += 256;
						output.append(d2h[c / 16]).append(d2h[c % 16]);
					}
					else
						output.append(' ').append(' ');
				}
				output.append(' ').append(' ').append(' ');
				
				
				for (int j = i; j < i + 32; j++)
				{
					if (j < input.Length)
					{
						char c = (char) input[j];
						// Values below 32 print as '.'; any other value is appended as the char it
						// converts to.
						if (c < 32)
							output.append('.');
						else
							output.append(c);
					}
					else
						output.append(' ');
				}
				output.append('\n');
			}
			
			
			return output.ToString();
		}
		
		public HttpBinaryFormatter()
		{
		}
		
		[JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		[com.ms.vjsharp.cor.JavaFlags(4227077)]
		public virtual System.Object MemberwiseClone()
		{
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			return base.MemberwiseClone();
		}
		
		[com.ms.vjsharp.cor.JavaFlags(4227073)]
		public override System.String ToString()
		{
			return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
		}
	}
}
