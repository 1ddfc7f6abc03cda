/*
 * Drives an ISaxParser client with SAX-style callbacks from a System.Xml.XmlReader. The extract
 * overloads wrap a file, string or char array in a java Reader, and parse adapts that Reader to a
 * TextReader through MyReader and walks the node stream. Start tags, end tags, text and namespace
 * declarations become startElement, endElement, characters and prefix-mapping calls. When the
 * client is namespace aware, each xmlns attribute is pushed onto three parallel vectors of prefix,
 * URI and element depth. processQName resolves names against these vectors from the newest entry,
 * and processEndElement pops the mappings made at the closing element's depth. MyResolver finds
 * schemas by file name in the client's schema location path.
 */
using System;
namespace com.quavanex.catjsystem.catjsyxmlparser
{
	public partial class XmlParser
	{
		private static com.quavanex.catjsystem.catjsymonitor.CATIMonitor mon = com.quavanex.catjsystem.catjsymonitor.CATMonitorManager.get("com.quavanex.catjsystem.catjsyxmlparser.XmlParser");
		/// <summary>
		/// The client that receives every callback; it also supplies isNamespaceAware and
		/// getSchemaLocation.
		/// </summary>
		private ISaxParser parser;
		/// <summary>
		/// prefix, uri and depth are kept in step: index i of each describes one live declaration,
		/// with an empty prefix for a default namespace and the depth of the declaring element.
		/// </summary>
		private java.util.Vector prefix;
		private java.util.Vector uri;
		private java.util.Vector depth;
		/// <summary>
		/// A single attributes object, cleared and refilled for each start element, so its contents
		/// change with the next startElement.
		/// </summary>
		private ParserAttributes att;
		private System.Xml.XmlReader reader;
		/// <summary>
		/// Results of the latest processQName call, which each caller reads straight after calling
		/// it.
		/// </summary>
		private string sUri;
		private string sLocalName;
		private string sQName;
		private bool _isNamespaceAware;

		private XmlParser(ISaxParser parser) {
		    this.parser = parser;
		    // Read once here; when false, xmlns attributes pass through processAttribute as
		    // ordinary attributes.
		    _isNamespaceAware = parser.isNamespaceAware();
		    prefix = new java.util.Vector();
		    uri = new java.util.Vector();
		    depth = new java.util.Vector();
		    att = new ParserAttributes();
		    }
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;com/quavanex/catjsystem/catjsyxmlparser/ParserException;")]
		private void processStartElement() {
		    att.clear();
		    // The element's own depth, read before MoveToAttribute because XmlReader reports
		    // attributes one level deeper; processEndElement compares against this value when
		    // popping mappings.
		    int num = reader.Depth;
		    for (int i = 0; i < reader.AttributeCount; i++) {
		        reader.MoveToAttribute(i);
		        string name = reader.Name;
		        if (_isNamespaceAware && com.ms.vjsharp.lang.StringImpl.startsWith(name, "xmlns"))
		            processNamespace(num);
		        else
		            processAttribute();
		    }
		    // Moves back from the last attribute to the element, so that Name and IsEmptyElement
		    // below refer to the element, and its name is resolved only after the namespaces it
		    // declares have been pushed.
		    reader.MoveToElement();
		    processQName();
		    if (mon.isTracing(14))
		        mon.traceText(new java.lang.StringBuffer().append("XmlParser startElement uri=").append(sUri).append(" localName=").append(sLocalName).append(" qName=").append(sQName).append(" ").append(att).ToString());
		    parser.startElement(sUri, sLocalName, sQName, att);
		    // An empty element such as <a/> produces no EndElement node, so its end and the
		    // removal of its mappings happen here, while Depth is still the element's own.
		    if (reader.IsEmptyElement)
		        processEndElement();
		    }
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;com/quavanex/catjsystem/catjsyxmlparser/ParserException;")]
		private void processNamespace(int num) {
		    // A bare xmlns declares the default namespace and is stored as an empty prefix;
		    // xmlns:p stores p by cutting off the six characters of "xmlns:", so "xmlns:soap"
		    // gives "soap".
		    string s = reader.Name;
		    if (com.ms.vjsharp.lang.StringImpl.equals(s, "xmlns"))
		        prefix.addElement("");
		    else
		        prefix.addElement(com.ms.vjsharp.lang.StringImpl.substring(s, com.ms.vjsharp.lang.StringImpl.length("xmlns:")));
		    string s1 = reader.Value;
		    uri.addElement(s1);
		    depth.addElement(new java.lang.Integer(num));
		    if (mon.isTracing(14))
		        mon.traceText(new java.lang.StringBuffer().append("XmlParser startPrefixMapping prefix=").append(prefix.elementAt(prefix.size() - 1)).append(" uri=").append(s1).ToString());
		    parser.startPrefixMapping((System.String)(prefix.elementAt(prefix.size() - 1)), s1);
		    }
		
		private void processAttribute() {
		    processQName();
		    // An unprefixed attribute is in no namespace, whatever the default namespace.
		    att.addAttribute(sQName.IndexOf(':') == -1 ? "" : sUri, sLocalName, sQName, "CDATA", reader.Value);
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;com/quavanex/catjsystem/catjsyxmlparser/ParserException;")]
		private void processCharacters() {
		    // The whole text node goes to the client in one characters call, starting at offset 0.
		    char[] ch = reader.Value.ToCharArray();
		    if (mon.isTracing(14))
		        mon.traceText(new java.lang.StringBuffer().append("XmlParser characters ch=").append(com.ms.vjsharp.lang.StringImpl.createString(ch)).ToString());
		    parser.characters(ch, 0, ch.Length);
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;com/quavanex/catjsystem/catjsyxmlparser/ParserException;")]
		private void processEndElement() {
		    processQName();
		    if (mon.isTracing(14))
		        mon.traceText(new java.lang.StringBuffer().append("XmlParser endElement uri=").append(sUri).append(" localName=").append(sLocalName).append(" qName=").append(sQName).ToString());
		    // The name is resolved and endElement sent before this element's mappings are removed
		    // and endPrefixMapping is called for each.
		    parser.endElement(sUri, sLocalName, sQName);
		    // An EndElement node has the same Depth as its start tag, so entries recorded at this
		    // depth are this element's declarations. Scanning backwards means removeElementAt
		    // shifts only entries already visited.
		    int num = reader.Depth;
		    for (int i = prefix.size() - 1; i >= 0; i--)
		        if (((java.lang.Integer)depth.elementAt(i)).intValue() == num) {
		            if (mon.isTracing(14))
		                mon.traceText(new java.lang.StringBuffer().append("XmlParser endPrefixMapping prefix=").append(prefix.elementAt(i)).ToString());
		            parser.endPrefixMapping((System.String)(prefix.elementAt(i)));
		            prefix.removeElementAt(i);
		            uri.removeElementAt(i);
		            depth.removeElementAt(i);
		        }
		    }
		
		/// <summary>
		/// Looks up the part before the first colon among the live declarations. An unresolved
		/// prefixed name keeps an empty URI and its full text as the local name. Example: with p
		/// mapped to a URI U, "p:item" gives uri U, localName "item" and qName "p:item".
		/// </summary>
		private void processQName() {
		    string value = reader.Name;
		    sUri = "";
		    sLocalName = value;
		    sQName = value;
		    int i = com.ms.vjsharp.lang.StringImpl.indexOf(value, ':');
		    if (i != -1) {
		        // Scans from the newest mapping, so when a prefix is redeclared in a nested
		        // element the inner declaration is used.
		        for (int j = prefix.size() - 1; j >= 0; j--) {
		            string s = (System.String)(prefix.elementAt(j));
		            // The prefix must be followed directly by a colon, so prefix "a" does not
		            // match "ab:x".
		            if (com.ms.vjsharp.lang.StringImpl.startsWith(value, s) && com.ms.vjsharp.lang.StringImpl.charAt(value, com.ms.vjsharp.lang.StringImpl.length(s)) == ':') {
		                sUri = (System.String)(uri.elementAt(j));
		                sLocalName = com.ms.vjsharp.lang.StringImpl.substring(value, com.ms.vjsharp.lang.StringImpl.length(s) + 1);
		                break;
		            }
		        }
		    }
		    else {
		        // An unprefixed name takes the innermost default namespace, if one is declared.
		        for (int k = prefix.size() - 1; k >= 0; k--) {
		            string s1 = (System.String)(prefix.elementAt(k));
		            if (com.ms.vjsharp.lang.StringImpl.length(s1) == 0) {
		                sUri = (System.String)(uri.elementAt(k));
		                break;
		            }
		        }
		    }
		    }
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;com/quavanex/catjsystem/catjsyxmlparser/ParserException;")]
		private void processStartDocument() {
		    if (mon.isTracing(14))
		        mon.traceText("XmlParser startDocument");
		    parser.startDocument();
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;com/quavanex/catjsystem/catjsyxmlparser/ParserException;")]
		private void processEndDocument() {
		    if (mon.isTracing(14))
		        mon.traceText("XmlParser endDocument");
		    parser.endDocument();
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/Exception;")]
		public static void extract(ISaxParser client, java.io.File file, bool bValidateXml) {
		    // InputStreamReader decodes the file with the platform's default charset.
		    java.io.Reader reader = new java.io.InputStreamReader(new java.io.FileInputStream(file));
		    extract(client, reader, bValidateXml);
		    reader.close();
		    }
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/Exception;")]
		public static void extract(ISaxParser client, string xml, bool bValidateXml) {
		    java.io.Reader reader = new java.io.StringReader(xml);
		    extract(client, reader, bValidateXml);
		    reader.close();
		    }
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/Exception;")]
		public static void extract(ISaxParser client, char[] ch, int len, bool bValidateXml) {
		    java.io.Reader reader = new java.io.CharArrayReader(ch, 0, len);
		    extract(client, reader, bValidateXml);
		    reader.close();
		    }
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/Exception;")]
		public static void extract(ISaxParser client, java.io.Reader rdr, bool bValidateXml) {
		    // Each call builds a new XmlParser, so the namespace vectors and the reader start
		    // empty for every document.
		    XmlParser parser = new XmlParser(client);
		    parser.parse(rdr, bValidateXml);
		}
		
		/// <summary>
		/// Reads the whole document through System.Xml and reports it to the client. A document
		/// that is not well formed, or that breaks its schema when bValidateXml is set, ends in a
		/// ParserException. Text is reported inside elements and before the root element, as the
		/// fast parser does; a DOCTYPE is skipped.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/Exception;")]
		public virtual void parse(java.io.Reader rdr, bool bValidateXml) {
		    System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
		    // Ignore skips a DOCTYPE, where the default setting would throw on it.
		    settings.DtdProcessing = System.Xml.DtdProcessing.Ignore;
		    settings.XmlResolver = new MyResolver(this);
		    if (bValidateXml) {
		        settings.ValidationType = System.Xml.ValidationType.Schema;
		        // Lets the document name its own schemas, inline or by schemaLocation; validation
		        // events go to validationError.
		        settings.ValidationFlags |= System.Xml.Schema.XmlSchemaValidationFlags.ProcessInlineSchema | System.Xml.Schema.XmlSchemaValidationFlags.ProcessSchemaLocation;
		        settings.ValidationEventHandler += new System.Xml.Schema.ValidationEventHandler(validationError);
		    }
		    reader = System.Xml.XmlReader.Create(new MyReader(this, rdr), settings);
		    try {
		        processStartDocument();
		        // Once the root has started, text at Depth 0 can only follow the root's end tag,
		        // so rootSeen together with Depth drops that text while keeping text before the
		        // root.
		        bool rootSeen = false;
		        while (reader.Read()) {
		            switch (reader.NodeType) {
		                case System.Xml.XmlNodeType.Element:
		                    rootSeen = true;
		                    processStartElement();
		                    break;
		                case System.Xml.XmlNodeType.EndElement:
		                    processEndElement();
		                    break;
		                case System.Xml.XmlNodeType.Text:
		                case System.Xml.XmlNodeType.CDATA:
		                case System.Xml.XmlNodeType.Whitespace:
		                case System.Xml.XmlNodeType.SignificantWhitespace:
		                    if (!rootSeen || reader.Depth > 0)
		                        processCharacters();
		                    break;
		            }
		        }
		        processEndDocument();
		    }
		    catch (System.Xml.XmlException e) {
		        // An XmlException from malformed input becomes a ParserException carrying only its
		        // message.
		        throw new ParserException(e.Message);
		    }
		    finally {
		        // CloseInput stays at its default, so this does not close the java Reader, which
		        // the extract overloads close themselves.
		        reader.Close();
		        reader = null;
		    }
		}
		
		/// <summary>
		/// Schema errors stop the parse; warnings, such as a schema that cannot be found, do not.
		/// </summary>
		private void validationError(object sender, System.Xml.Schema.ValidationEventArgs e) {
		    if (e.Severity == System.Xml.Schema.XmlSeverityType.Error)
		        throw new ParserException(e.Message);
		}
		
		[com.ms.vjsharp.cor.JavaFlags(4227077)]
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		public virtual object MemberwiseClone() {
		    com.ms.vjsharp.lang.ObjectImpl.clone(this);
		    return base.MemberwiseClone();
		}

		[com.ms.vjsharp.cor.JavaFlags(4227073)]
		public override string ToString() {
		    return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
		}
		
		[com.ms.vjsharp.cor.InnerAttribute]
		[com.ms.vjsharp.cor.JavaFlags(33)]
		public class MyResolver : System.Xml.XmlUrlResolver
		{
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			[com.ms.vjsharp.cor.JavaFlags(32770)]
			private XmlParser _outer;

			/// <summary>
			/// Uses only the text after the last slash of relativeURI, or the whole of it when
			/// there is no slash, and ignores baseUri. That file name is tried in each directory of
			/// the schema location, split by the platform path separator. Example: "a/b/order.xsd"
			/// with location "d1;d2" on Windows tries d1\order.xsd and then d2\order.xsd, returning
			/// the first that exists. It returns null when there is no schema location or no file
			/// matches.
			/// </summary>
			public override System.Uri ResolveUri(System.Uri baseUri, string relativeURI) {
			    if (XmlParser.mon.isTracing(2))
			        XmlParser.mon.traceText(new java.lang.StringBuffer().append("XmlParser ResolveUri baseUri=").append(baseUri).append(" relativeURI=").append(relativeURI).ToString());
			    string s = _outer.parser.getSchemaLocation();
			    if (s == null)
			        return null;
			    int i = relativeURI.LastIndexOf('/');
			    string s1 = relativeURI.Substring(i + 1);
			    java.util.StringTokenizer st = new java.util.StringTokenizer(s, java.io.File.pathSeparator);
			    while (st.hasMoreTokens()) {
			        java.io.File file = new java.io.File(new java.lang.StringBuffer().append(st.nextToken()).append(java.io.File.separator).append(s1).ToString());
			        if (file.exists())
			            return new System.Uri(file.getAbsolutePath());
			    }
			    return null;
			}

			public MyResolver(XmlParser _parent) {
			    _outer = _parent;
			    if (_parent == null) throw new System.NullReferenceException();
			    }
			
			[com.ms.vjsharp.cor.JavaFlags(4227077)]
			[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
			public virtual object MemberwiseClone() {
			    com.ms.vjsharp.lang.ObjectImpl.clone(this);
			    return base.MemberwiseClone();
			}

			[com.ms.vjsharp.cor.JavaFlags(4227073)]
			public override string ToString() {
			    return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
			}
		}

		[com.ms.vjsharp.cor.InnerAttribute]
		[com.ms.vjsharp.cor.JavaFlags(33)]
		public class MyReader : System.IO.TextReader
		{
			private java.io.Reader jreader;
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			[com.ms.vjsharp.cor.JavaFlags(32770)]
			private XmlParser _outer;

			public MyReader(XmlParser _parent, java.io.Reader jreader) {
			    _outer = _parent;
			    if (_parent == null) throw new System.NullReferenceException();
			    this.jreader = jreader;
			    }
			
			/// <summary>
			/// An IOException reads as the end of input (-1) rather than reaching XmlReader.
			/// </summary>
			public override int Read() {
			    try {
			        return jreader.read();
			    }
			    catch (java.io.IOException e) {
			        return -1;
			    }
			}
			
			/// <summary>
			/// A TextReader ends its input with 0 where a java Reader returns -1.
			/// </summary>
			public override int Read(char[] ch, int offset, int length) {
			    try {
			        // An IOException likewise returns 0, so a read failure looks to XmlReader like
			        // the end of the text.
			        return System.Math.Max(jreader.read(ch, offset, length), 0);
			    }
			    catch (java.io.IOException e) {
			        return 0;
			    }
			}
			
			[com.ms.vjsharp.cor.JavaFlags(4227077)]
			[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
			public virtual object MemberwiseClone() {
			    com.ms.vjsharp.lang.ObjectImpl.clone(this);
			    return base.MemberwiseClone();
			}

			[com.ms.vjsharp.cor.JavaFlags(4227073)]
			public override string ToString() {
			    return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
			}
		}
	}
}
