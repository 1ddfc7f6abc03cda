/*
 * Declares callbacks for receiving XML content events, with signatures modelled on a SAX content
 * handler, plus two queries about schema location and namespace handling. The Java interop
 * attributes mark the seven event methods as able to throw ParserException.
 */
namespace com.quavanex.catjsystem.catjsyxmlparser
{
	//----------------------------------------------------
	// INTERFACE ISaxParser
	//----------------------------------------------------
	[com.ms.vjsharp.cor.JavaInterface()]
	public interface ISaxParser
	{
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;com/quavanex/catjsystem/catjsyxmlparser/ParserException;")]
		void startDocument();
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;com/quavanex/catjsystem/catjsyxmlparser/ParserException;")]
		void endDocument();
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;com/quavanex/catjsystem/catjsyxmlparser/ParserException;")]
		void startPrefixMapping(string prefix, string uri);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;com/quavanex/catjsystem/catjsyxmlparser/ParserException;")]
		void endPrefixMapping(string prefix);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;com/quavanex/catjsystem/catjsyxmlparser/ParserException;")]
		void startElement(string uri, string localName, string qName, com.quavanex.catjsystem.catjsyxmlparser.ParserAttributes attributes);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;com/quavanex/catjsystem/catjsyxmlparser/ParserException;")]
		void endElement(string uri, string localName, string qName);
		
		/// <summary>
		/// The text is the slice of ch that begins at start and spans length chars. For example,
		/// start 4 and length 3 cover indices 4 through 6.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;com/quavanex/catjsystem/catjsyxmlparser/ParserException;")]
		void characters(char[] ch, int start, int length);
		
		/// <summary>
		/// These two queries carry no thrown-exception attribute, unlike the event callbacks above.
		/// </summary>
		string getSchemaLocation();
		
		bool isNamespaceAware();
	}
}
