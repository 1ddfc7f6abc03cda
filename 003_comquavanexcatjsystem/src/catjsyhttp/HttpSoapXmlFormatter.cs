/*
 * Indents an XML character stream with tabs while passing it through. '<' is held back until the
 * next character arrives, which decides whether a new line and indent come first. _depth tracks
 * nesting; the character before the '<' (_lastChar2) tells whether a tag directly follows another.
 * The array and string writes send each character through write(int), so this state carries across
 * buffer boundaries. Example: "<a><b/></a>" comes out as "<a>", a tab and "<b/>", then "</a>",
 * each on its own line.
 */
using System;
using com.ms.vjsharp.cor;
namespace com.quavanex.catjsystem.catjsyhttp
{
	
	public class HttpSoapXmlFormatter:java.io.FilterWriter
	{
		private static System.String _endl = java.lang.System.getProperty("line.separator");
		private int _lastChar;
		private int _lastChar2;
		private int _depth;
		
		public HttpSoapXmlFormatter(java.io.Writer @out):base(@out)
		{
		}
		
		[JavaThrownExceptions("1;java/io/IOException;")]
		public override void  write(char[] cbuf, int off, int len)
		{
			for (int i = 0; i < len; i++)
				write(cbuf[off + i]);
		}
		
		[JavaThrownExceptions("1;java/io/IOException;")]
		public override void  write(System.String str, int off, int len)
		{
			for (int i = 0; i < len; i++)
				write(com.ms.vjsharp.lang.StringImpl.charAt(str, off + i));
		}
		
		[JavaThrownExceptions("1;java/io/IOException;")]
		public override void  write(int c)
		{
			HttpSoapXmlFormatter curOut = this;
			if (_lastChar == '<')
			{
				
				switch (c)
				{
					
					// Processing instructions and declarations ("<?", "<!") pass through without
					// changing depth or starting a new line.
					case '?':  break;
					
					case '!':  break;
					
					default: 
						// A closing tag steps back out before the indent is written, so it lines
						// up with its opening tag.
						if (c == '/')
							_depth--;
						// A new line starts only when a tag immediately follows '>'; text between
						// tags keeps the tag on the same line.
						if (_lastChar2 == '>')
						{
							@out.write(_endl);
							curOut.writeSpaces();
						}
						if (c != '/')
							_depth++;
						break;
					}
				@out.write('<');
				@out.write(c);
			}
			else if (c == '>')
			{
				// A "/>" ends an empty element, undoing the increment made when its '<' was seen.
				if (_lastChar == '/')
					_depth--;
				@out.write('>');
			}
			else if (c != '<')
				@out.write(c);
			_lastChar2 = _lastChar;
			_lastChar = c;
		}
		
		[JavaThrownExceptions("1;java/io/IOException;")]
		private void  writeSpaces()
		{
			for (int i = 0; i < _depth; i++)
				@out.write(9);
		}
		
		[JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		[com.ms.vjsharp.cor.JavaFlags(4227077)]
		public override System.Object MemberwiseClone()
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
