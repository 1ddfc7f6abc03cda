/*
 * Picks XmlFastParser or XmlParser for each kind of input, so callers switch engines with one
 * flag. bValidateXml reaches only XmlParser; the fast path takes no validation flag.
 */
namespace com.quavanex.catjsystem.catjsyxmlparser {
	public class XmlParserStuff {
		/// <summary>
		/// File, string, char array and Reader overloads each map onto the matching extract of the
		/// chosen parser.
		/// </summary>
		public static void extract(com.quavanex.catjsystem.catjsyxmlparser.ISaxParser client, java.io.File file, bool bValidateXml, bool bFastParser) {
			if(bFastParser) XmlFastParser.extract(client,file);
			else XmlParser.extract(client,file,bValidateXml);
		}
		public static void extract(com.quavanex.catjsystem.catjsyxmlparser.ISaxParser client, string xml, bool bValidateXml, bool bFastParser) {
			if(bFastParser) XmlFastParser.extract(client,xml);
			else XmlParser.extract(client,xml,bValidateXml);
		}
		public static void extract(com.quavanex.catjsystem.catjsyxmlparser.ISaxParser client,char[] ch, int len, bool bValidateXml, bool bFastParser) {
			if(bFastParser) XmlFastParser.extract(client,ch,len);
			else XmlParser.extract(client,ch,len,bValidateXml);
		}
		public static void extract(com.quavanex.catjsystem.catjsyxmlparser.ISaxParser client, java.io.Reader rdr, bool bValidateXml, bool bFastParser) {
			if(bFastParser) XmlFastParser.extract(client,rdr);
			else XmlParser.extract(client,rdr,bValidateXml);
		}
	}
}
