namespace com.quavanex.catjsystem.catjsyxmlapp
{
	
	using CATIMonitor = com.quavanex.catjsystem.catjsymonitor.CATIMonitor;
	
	using StringImpl = com.ms.vjsharp.lang.StringImpl;
	
	using ObjectImpl = com.ms.vjsharp.lang.ObjectImpl;
	
	using Util = com.quavanex.catjsystem.catjsyxmlparser.Util;
	
	using StringPool = com.quavanex.catjsystem.catjsyxmlparser.StringPool;

	
	/// <summary>
	/// A configurable XML Application. It contains XML Schema generation and<br>
	/// transformation methods (toXml).<br>
	/// <br>
	/// A XML Application has a name and a collection of XmlElements. Typically,<br>
	/// the name is applied to the root element and each root element can hold<br>
	/// several children.<br>
	/// <br>
	/// Each element can be associated with :<br>
	/// - a specified Java class<br>
	/// - a Java bean (that match the xml document exactly)<br>
	/// - a field name<br>
	/// - a method name<br>
	/// - a specific content handler<br>
	/// <br>
	/// To fill a CATXmlApplication, you may want to use the constructor of<br>
	/// the CATXmlParser which takes a CATXmlApplication as a parameter.<br>
	/// Calling this constructor will give you an XML application that fulfills<br>
	/// the structure of any given XML stream<br>
	/// <br>
	/// CATXmlApplication does not work with XML documents that do not have a root.<br>
	/// <br>
	/// </summary>
	public class CATXmlApplication : IXmlHelper
	{
		/// <summary> monitoring</summary>
		public static CATIMonitor mon = com.quavanex.catjsystem.catjsymonitor.CATMonitorManager.get("com.quavanex.catjsystem.catjsyxmlapp.CATXmlApplication");
		
		/// <summary>the name of the Xml application </summary>
		public System.String _name;
		
		/// <summary>usefull in order to remember the different elements </summary>
		public java.util.Vector _children;
		
		public bool _bAllowAny;
		public CATXmlAnyElement _any;
		
		private const System.String  AML = "urn:com:quavanex:xmlapplication";
		
		public const System.String FASTPARSER = "FastParser";
		public const System.String VALIDATEXML = "ValidateXml";
		
		public bool _bFastParser = true;
		public bool _bValidateXml;
		public System.String _xmlLocation;
		
		public CATXmlApplication(System.String name)
		{
			// The name is interned through the string pool, so it can be compared with pooled tag
			// strings.
			this._name = StringPool.addString(name);
		}
		
		/// <summary> Add a CATXmlElement to the CATXmlApplication.
		/// 
		/// </summary>
		/// <param name="root">the CATXmlElement to be added.<br>
		/// The root controls the name of the XML application.
		/// 
		/// </param>
		public virtual void  addRootElement(CATXmlElement root)
		{
			if (root == null)
			{
				throw new java.lang.RuntimeException("child cannot be null");
			}
			if (_children == null)
			{
				_children = new java.util.Vector();
			}
			_children.addElement(root);
		}
		
		/// <summary> Allow any element without detailed structure.</summary>
		public virtual void  allowAnyElement()
		{
			// After this, unknown tags and classes resolve to the any-element handler instead of
			// null in both getHelper lookups.
			_any = new CATXmlAnyElement(java.lang.Class.FromType(typeof(CATXmlDefaultNode)));
			_bAllowAny = true;
		}
		
		/// <summary> Allow any element without detailed structure but of one class</summary>
		public virtual void  allowAnyElement(java.lang.Class cls)
		{
			// Only subclasses of CATXmlDefaultNode are accepted, so that the any-element handler
			// can build its nodes from this class.
			if (!java.lang.Class.FromType(typeof(CATXmlDefaultNode)).isAssignableFrom(cls))
			{
				throw new java.lang.RuntimeException("class " + cls + " does not extend CATXmlDefaultNode");
			}
			_any = new CATXmlAnyElement(cls);
			_bAllowAny = true;
		}
		
		/// <summary> Creates the xsd (text file) corresponding to the
		/// CATXmlApplication.
		/// </summary>
		public virtual System.String getXsd()
		{
			// Element state is cleared first so each schema generation starts fresh; with no root
			// element registered, the loops below over _children fail since the vector is only
			// created by addRootElement.
			reset();
			java.lang.StringBuffer sb = new java.lang.StringBuffer(8192);
			
			// header
			sb.append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n");
			System.String indent = "";
			sb.append(indent);
			sb.append("<xs:schema id=\"");
			sb.append(Util.encodeName(_name));
			sb.append("\" xmlns=\"");
			sb.append(AML);
			sb.append("\" targetNamespace=\"");
			sb.append(AML);
			sb.append("\" xmlns:xs=\"");
			sb.append("http://www.w3.org/2001/XMLSchema");
			sb.append("\"");
			sb.append(" attributeFormDefault=\"qualified\" elementFormDefault=\"qualified\">\n");
			indent = new System.Text.StringBuilder().Append(indent).Append("\t").ToString();
			
			sb.append(indent);
			sb.append("<xs:annotation>\n");
			indent = new System.Text.StringBuilder().Append(indent).Append("\t").ToString();
			
			sb.append(indent);
			sb.append("<xs:appinfo>\n");
			indent = new System.Text.StringBuilder().Append(indent).Append("\t").ToString();
			
			sb.append(indent);
			sb.append("<genApp>CATXmlApplication</genApp>\n");
			sb.append(indent);
			sb.append("<version>1.0</version>\n");
			indent = StringImpl.substring(indent, 1);
			
			sb.append(indent);
			sb.append("</xs:appinfo>\n");
			indent = StringImpl.substring(indent, 1);
			
			sb.append(indent);
			sb.append("</xs:annotation>\n");
			sb.append(indent);
			
			//<xs:element name="ExchangeApplication">
			sb.append(new System.Text.StringBuilder().Append("<xs:element name=\"").Append(Util.encodeName(_name)).Append("\">\n").ToString());
			indent = new System.Text.StringBuilder().Append(indent).Append("\t").ToString();
			
			sb.append(indent);
			sb.append("<xs:complexType>\n");
			indent = new System.Text.StringBuilder().Append(indent).Append("\t").ToString();
			
			sb.append(indent);
			// The root holds exactly one of the registered root elements, each declared with a
			// complex type of the same encoded name, which writeXsd is expected to emit.
			sb.append("<xs:choice maxOccurs=\"1\">\n");
			indent = new System.Text.StringBuilder().Append(indent).Append("\t").ToString();
			for (int i = 0; i < _children.size(); i++)
			{
				System.String tag = Util.encodeName(((CATXmlElement) _children.elementAt(i))._name);
				sb.append(indent);
				sb.append("<xs:element name=\"");
				sb.append(tag);
				sb.append("\" type=\"");
				sb.append(tag);
				sb.append("\"/>\n");
			}
			indent = StringImpl.substring(indent, 1);
			
			sb.append(indent);
			sb.append("</xs:choice>\n");
			indent = StringImpl.substring(indent, 1);
			
			sb.append(indent);
			sb.append("</xs:complexType>\n");
			indent = StringImpl.substring(indent, 1);
			
			sb.append(indent);
			sb.append("</xs:element>\n");
			
			// Each root element writes its own type definitions at the outermost schema level,
			// after the root element declaration is closed.
			for (int i = 0; i < _children.size(); i++)
			{
				CATXmlElement x = (CATXmlElement) _children.elementAt(i);
				x.writeXsd(indent, sb);
			}
			// The Java primitive ranges are declared as named simple types: short is -32768 to
			// 32767, byte is -128 to 127, long uses xs:decimal because its range does not fit
			// xs:int.
			sb.append(indent);
			sb.append("<xs:simpleType name=\"JavaShort\">\n");
			indent = new System.Text.StringBuilder().Append(indent).Append("\t").ToString();
			
			sb.append(indent);
			sb.append("<xs:restriction base=\"xs:int\">\n");
			indent = new System.Text.StringBuilder().Append(indent).Append("\t").ToString();
			
			sb.append(indent);
			sb.append("<xs:minInclusive value=\"-32768\"/>\n");
			sb.append(indent);
			sb.append("<xs:maxInclusive value=\"32767\"/>\n");
			indent = StringImpl.substring(indent, 1);
			
			sb.append(indent);
			sb.append("</xs:restriction>\n");
			indent = StringImpl.substring(indent, 1);
			
			sb.append(indent);
			sb.append("</xs:simpleType>\n");
			sb.append(indent);
			sb.append("<xs:simpleType name=\"JavaByte\">\n");
			indent = new System.Text.StringBuilder().Append(indent).Append("\t").ToString();
			
			sb.append(indent);
			sb.append("<xs:restriction base=\"xs:int\">\n");
			indent = new System.Text.StringBuilder().Append(indent).Append("\t").ToString();
			
			sb.append(indent);
			sb.append("<xs:minInclusive value=\"-128\"/>\n");
			sb.append(indent);
			sb.append("<xs:maxInclusive value=\"127\"/>\n");
			indent = StringImpl.substring(indent, 1);
			
			sb.append(indent);
			sb.append("</xs:restriction>\n");
			indent = StringImpl.substring(indent, 1);
			
			sb.append(indent);
			sb.append("</xs:simpleType>\n");
			sb.append(indent);
			sb.append("<xs:simpleType name=\"JavaLong\">\n");
			indent = new System.Text.StringBuilder().Append(indent).Append("\t").ToString();
			
			sb.append(indent);
			sb.append("<xs:restriction base=\"xs:decimal\">\n");
			indent = new System.Text.StringBuilder().Append(indent).Append("\t").ToString();
			
			sb.append(indent);
			sb.append("<xs:minInclusive value=\"-9223372036854775808\"/>\n");
			sb.append(indent);
			sb.append("<xs:maxInclusive value=\"9223372036854775807\"/>\n");
			indent = StringImpl.substring(indent, 1);
			
			sb.append(indent);
			sb.append("</xs:restriction>\n");
			indent = StringImpl.substring(indent, 1);
			
			sb.append(indent);
			sb.append("</xs:simpleType>\n");
			sb.append(indent);
			sb.append("<xs:simpleType name=\"JavaCharacter\">\n");
			indent = new System.Text.StringBuilder().Append(indent).Append("\t").ToString();
			
			sb.append(indent);
			sb.append("<xs:restriction base=\"xs:string\">\n");
			// Here the indent is appended before it is increased, so the length facet sits at the
			// same depth as the restriction tag.
			sb.append(indent);
			indent = new System.Text.StringBuilder().Append(indent).Append("\t").ToString();
			
			sb.append("<xs:length value=\"1\"/>\n");
			indent = StringImpl.substring(indent, 1);
			
			sb.append(indent);
			sb.append("</xs:restriction>\n");
			indent = StringImpl.substring(indent, 1);
			
			sb.append(indent);
			sb.append("</xs:simpleType>\n");
			// This extra removal can leave the closing schema tag with no indent.
			indent = StringImpl.substring(indent, 1);
			
			sb.append(indent);
			sb.append("</xs:schema>\n");
			return sb.ToString();
		}
		
		/// <summary> Creates the xml (text file) for an instance of the root node according<br>
		/// to the CATXmlApplication.<br>
		/// In conjonction with the method writeXml, it is possible to generate an<br>
		/// xml document without instantiating the complete model (Lazy behaviour).<br>
		/// </summary>
		public virtual System.String getXml(ICATXml root, bool bRefSchema)
		{
			java.lang.StringBuffer sb = new java.lang.StringBuffer();
			sb.append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n");
			System.String indent = "";
			// With a schema reference, the output is wrapped in an element named after the
			// application, and the schema location pairs the namespace with "<name>.xsd", e.g.
			// "urn:com:quavanex:xmlapplication Sample.xsd" for the name Sample.
			if (bRefSchema)
			{
				sb.append("<");
				sb.append(_name);
				sb.append(" xmlns=\"");
				sb.append(AML);
				sb.append("\" xmlns:xsi=\"");
				sb.append("http://www.w3.org/2001/XMLSchema-instance");
				sb.append("\" xsi:schemaLocation=\"");
				sb.append(AML);
				sb.append(' ');
				sb.append(_name);
				sb.append(".xsd\">\n");
				indent = new System.Text.StringBuilder().Append(indent).Append("\t").ToString();
			}
			if (root != null)
			{
				// A root whose class matches no registered element and no any-element handler is
				// silently left out of the output.
				IXmlHelper helper = getHelper(ObjectImpl.getClass(root));
				if (helper != null)
				{
					helper.writeXml(root, indent, sb);
				}
			}
			if (bRefSchema)
			{
				// The indent is reduced only to balance the earlier increase; the closing tag
				// itself is written without it.
				indent = StringImpl.substring(indent, 1);
				sb.append("</");
				sb.append(_name);
				sb.append(">\n");
			}
			return sb.ToString();
		}
		
		/// <summary> Emit the xml corresponding to one java object (out of by the<br>
		/// CATXmlApplication. <br>
		/// In conjonction with the method getXml, it is possible to generate an<br>
		/// xml document without instantiating the complete model (Lazy behaviour).<br>
		/// </summary>
		public virtual void  writeXml(ICATXml node, java.io.Writer writer, System.String indent)
		{
			if (node != null)
			{
				IXmlHelper helper = getHelper(ObjectImpl.getClass(node));
				// Unlike getXml, the helper is not null-checked, so an object of an unregistered
				// class with any-elements disallowed throws here.
				helper.writeXml(node, writer, indent);
			}
		}
		
		/// <summary> Reads an xml document into the objects declared by this application and
		/// returns the object of its first element under the root (null when there is none).<br>
		/// A document in a namespace whose root is not declared here is read through the schema
		/// that its xsi:schemaLocation names, looked up in the xml location.<br>
		/// </summary>
		public virtual ICATXml readXmlStream(java.io.Reader rdr)
		{
			XmlApplicationParser parser = newParser();
			com.quavanex.catjsystem.catjsyxmlparser.XmlParserStuff.extract(parser, rdr, _bValidateXml, _bFastParser);
			return parser._firstNode;
		}
		
		/// <summary> Reads an xml file (UTF-8 with the fast parser) like readXmlStream.</summary>
		public virtual ICATXml readXml(java.io.File file)
		{
			XmlApplicationParser parser = newParser();
			com.quavanex.catjsystem.catjsyxmlparser.XmlParserStuff.extract(parser, file, _bValidateXml, _bFastParser);
			return parser._firstNode;
		}
		
		private XmlApplicationParser newParser()
		{
			XmlApplicationParser parser = new XmlApplicationParser();
			parser._xmlapp = this;
			parser._bFastParser = _bFastParser;
			parser._schemaLocation = _xmlLocation;
			return parser;
		}
		
		/// <summary> Reset the current state of each element for a new treatment</summary>
		public virtual void  reset()
		{
			if (_children == null)
			{
				return ;
			}
			for (int i = 0; i < _children.size(); i++)
			{
				CATXmlElement child = (CATXmlElement) _children.elementAt(i);
				child.reset();
			}
		}
		
		public virtual void  setXmlLocation(System.String location)
		{
			_xmlLocation = location;
		}
		
		public virtual void  setFeature(System.String featureName, bool b)
		{
			if (StringImpl.equals(featureName, FASTPARSER))
			{
				if (b != _bFastParser)
				{
					if (mon.isTracing(1))
					{
						mon.traceText(new System.Text.StringBuilder().Append(!b?"Deactivating":"Activating").Append(" light xml parsing").ToString());
					}
					_bFastParser = b;
				}
			}
			else if (StringImpl.equals(featureName, VALIDATEXML))
			{
				if (b != _bValidateXml)
				{
					if (mon.isTracing(1))
					{
						mon.traceText(new System.Text.StringBuilder().Append(!b?"Deactivating":"Activating").Append(" xml validating").ToString());
					}
					_bValidateXml = b;
				}
			}
			else
			{
				if (mon.isTracing(1))
				{
					mon.traceText(new System.Text.StringBuilder().Append("Unknown feature ").Append(featureName).ToString());
				}
			}
		}
		
		public virtual IXmlHelper getHelper(System.String tag)
		{
			if (_children != null)
			{
				for (int i = 0; i < _children.size(); i++)
				{
					CATXmlElement element = (CATXmlElement) _children.elementAt(i);
					// The lookup is linear and the first match wins, so if two root elements share
					// a tag, the later one is never found.
					if (StringImpl.equals(element._name, tag))
					{
						return element;
					}
				}
			}
			return (_bAllowAny)?_any:null;
		}
		
		public virtual IXmlHelper getHelper(java.lang.Class clazz)
		{
			if (_children != null)
			{
				for (int i = 0; i < _children.size(); i++)
				{
					CATXmlElement element = (CATXmlElement) _children.elementAt(i);
					// Classes are compared by reference, so a subclass of a registered class does
					// not match its parent's element.
					if ((object) element._class == (object) clazz)
					{
						return element;
					}
				}
			}
			return (_bAllowAny)?_any:null;
		}
		
		/// <summary> Create an instance of a given node from its name and an array of<br>
		/// attribute names and values..<br>
		/// Parent may be null if there is no constructor with the parent as a<br>
		/// parameter.<br>
		/// </summary>
		public virtual ICATXml createInstance(ICATXml parentxml, System.String tag, int attributeNumber, System.String[] attributeNames, System.String[] attributeValues)
		{
			return null;
		}
		
		/// <summary> affecte une valeur au noeud</summary>
		public virtual void  setValue(ICATXml obj, System.String value)
		{
		}
		
		
		public virtual void  writeXml(ICATXml node, System.String indent, java.lang.StringBuffer sb)
		{
		}
	}
}
