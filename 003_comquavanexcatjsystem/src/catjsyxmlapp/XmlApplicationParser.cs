/*
 * Turns SAX-style callbacks into application objects. startElement and endElement work on the
 * per-document Xml context on top of _xmlstack. That context holds an object stack (stackppr) of
 * markers, XsdNode and XmlNode entries and, inside an XML Schema, an integer stack (stackinst) of
 * schema tokens. Schema elements, whether inline or loaded through insertSchema from
 * xsi:schemaLocation, are read for JavaMapping elements and become CATXmlElement trees registered
 * on _xmlapp. Instance elements are matched to helpers from _xmlapp, whose createInstance builds
 * each ICATXml and links it to its parent. startDocument must run before any other callback, since
 * each of them reads the current context.
 */
using com.quavanex.catjsystem.catjsyxmlparser;

namespace com.quavanex.catjsystem.catjsyxmlapp
{
    /*
     * Helper used to build Java objects.
     * Only one instance of helper per JavaMapping necessary.
     */
    public class XmlApplicationParser : Schema, ISaxParser {
        /*
         * Stack of schema elements
         */
        public java.util.Vector _xsdNodes = new java.util.Vector();
        /*
         * Returned object
         */
        public ICATXml _firstNode;

        /*
         * Shared pool to get nodes
         */
        public LightStack _freeNodes = new LightStack();

        public static com.quavanex.catjsystem.catjsymonitor.CATIMonitor mon = com.quavanex.catjsystem.catjsymonitor.CATMonitorManager.get("com.quavanex.catjsystem.catjsyxmlapp.XmlApplicationParser");

        /*
         * Location of schema files
         */
        public string _schemaLocation;

        /*
         * True if the parser is in hurry
         */
        public bool _bFastParser;

        /// <summary>
        /// Scratch arrays shared by every XmlNode.init call of this parser. One element's attribute
        /// names and values are copied here and passed to createInstance with a count, so entries
        /// past that count are left over from earlier elements. They start with 20 slots and are
        /// replaced by arrays of twice the needed size when an element has more.
        /// </summary>
        public string[] _attributeNames;
        public string[] _attributeValues;
        /// <summary>
        /// startDocument pushes a context here and endDocument pops it. A document started while
        /// another is open gets its own context on top, and the outer one becomes current again
        /// once it ends.
        /// </summary>
        public XmlApplicationParser.XmlStack _xmlstack;
        /// <summary>
        /// Every Xml context created by startDocument, in creation order; the array grows by one
        /// per document and nothing here removes entries.
        /// </summary>
        public Xml[] _xmls;

        /*
         * Shared helper.
         */
        public CATXmlApplication _xmlapp;
        /// <summary>
        /// When true, elements in the W3C schema namespace met outside a schema are treated as
        /// inline schemas; isNamespaceAware reports the same flag.
        /// </summary>
        public bool _bProcessSchema;

        /*
         * Constructor
         */
        public XmlApplicationParser() {
            _attributeNames = new string[20];
            _attributeValues = new string[20];
            _xmlstack = new XmlStack(this);
            // Starts empty so the first startDocument has nothing to copy.
            _xmls = new Xml[0];
            _bProcessSchema = true;
        }

        /*
         * Gets the current schema location path
         */
        public virtual string getSchemaLocation() {
            return _schemaLocation;
        }

        /// <summary>
        /// Creates a fresh context and appends it to _xmls by copying into an array one longer. For
        /// example, with two earlier documents _xmls grows from length 2 to 3 and the new context
        /// lands at index 2.
        /// </summary>
        public virtual void startDocument() {
            Xml xml = new Xml(this);
            Xml[] xmls = _xmls;
            _xmls = new Xml[_xmls.Length+1];
            if (xmls.Length > 0)
                java.lang.System.arraycopy(xmls, 0, _xmls, 0, xmls.Length);
            _xmls[xmls.Length] = xml;
            // init must come before the push because every callback reads the context's stacks and
            // namespace table, which stay null until init.
            xml.init();
            _xmlstack.push(xml);
        }

        /// <summary>
        /// term drops the context's stacks and namespace table, and the pop makes the enclosing
        /// document's context current; the context itself stays in _xmls.
        /// </summary>
        public virtual void endDocument() {
            Xml xml = _xmlstack.getCurrentXml();
            xml.term();
            _xmlstack.pop();
        }

        /// <summary>
        /// Declarations are kept per document context. Declaring a prefix again replaces the
        /// earlier URI in the table, and endPrefixMapping removes the prefix entirely.
        /// </summary>
        public virtual void startPrefixMapping(string prefix,
                                               string uri) {
            _xmlstack.getCurrentXml().getNamespaces().put(prefix, uri);
        }

        public virtual void endPrefixMapping(string prefix) {
            _xmlstack.getCurrentXml().getNamespaces().remove(prefix);
        }

        /// <summary>
        /// Dispatches on the state of the current context. Inside a schema it records schema
        /// structure; at a W3C schema element it opens an inline schema; at the first instance
        /// element it sets up the root; otherwise it creates an object under the entry on top of
        /// stackppr.
        /// </summary>
        public virtual void startElement(string uri, string localName,
                                         string qName,
                                         ParserAttributes attributes) {
            XmlApplicationParser parser = this;
            Xml xml = _xmlstack.getCurrentXml();
            LightStack stack = xml.getStackppr();
            // In schema mode each element is checked against its parent token by getSchemaToken.
            // Its token is pushed on stackinst after the switch, so endElement can pop one token
            // per end tag.
            if (xml.isSchema()) {
                // Raw parsing of the schema
                if (!xml.isAppInfo()) {
                    // Inside appinfo, elements of any namespace are accepted; elsewhere in a
                    // schema only W3C schema elements are.
                    if (!uri.Equals(W3CSCHEMA))
                        throw new ParserException("expected xsd tag");
                }
                // Throws for an element that is not allowed under the current parent token. elt is
                // the innermost object entry: either the parser itself as schema marker or the
                // enclosing XsdNode.
                int schemaToken = parser.getSchemaToken(localName);
                object elt = stack.peek();
                switch (schemaToken) {
                    case 0:
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                        break;

                    case 5:
                        // Appinfo mode lasts until endElement sees a local name of appinfo. While
                        // it is on, getSchemaToken gives unknown names token 0 instead of
                        // throwing.
                        xml.setAppInfo(true);
                        break;

                    case 6:
                        string attributeName = parser.getXmlAttributeValue("name", attributes);
                        // Only an element whose name attribute is JavaMapping, anywhere under an
                        // XsdNode, gives that node its CATXmlElement. The element is built from
                        // the node's name and the fixed attribute, which is null if absent.
                        if (elt is XsdNode && "JavaMapping".Equals(attributeName)) {
                            string fixedValue = parser.getXmlAttributeValue("fixed", attributes);
                            XsdNode mappedNode = (XsdNode)elt;
                            mappedNode._xmlElement = new CATXmlElement(mappedNode._name, fixedValue);
                        }
                        break;

                    case 7:
                    case 8:
                    case 9:
                        break;

                    case 10:
                        // Token 10 directly under the schema marker opens a root XsdNode. Deeper
                        // token-10 elements see an XsdNode on top and only get their token pushed.
                        if (elt == (object)this) {
                            XsdNode rootNode = new XsdNode(this);
                            rootNode._name = parser.getXmlAttributeValue("name", attributes);
                            _xsdNodes.addElement(rootNode);
                            stack.push(rootNode);
                        }
                        break;

                    case 11:
                        break;

                    case 12:
                        string xmlName = parser.getXmlAttributeValue("name", attributes);
                        // At top level, token 12 must carry the schema's id as its name and
                        // becomes a new XsdNode; for example, with schema id Order an element
                        // named Order passes and one named Item throws. Nested under an XsdNode,
                        // its name is recorded as content of that node and linked when the schema
                        // ends.
                        if (elt == (object)this) {
                            if (xmlName == null || !xmlName.Equals(xml.getId()))
                                throw new ParserException("invalid element " +
                                        "name " + xmlName);
                            XsdNode xsdNode = new XsdNode(this);
                            xsdNode._name = parser.getXmlAttributeValue("name",
                                                                        attributes);
                            _xsdNodes.addElement(xsdNode);
                            stack.push(xsdNode);
                        } else if (elt is XsdNode) {
                            XsdNode parentNode = (XsdNode)elt;
                            parentNode._contents.addElement(xmlName);
                        } else
                            throw new ParserException("invalid element");
                        break;

                    case 13:
                        break;

                    case 14:
                        break;

                    case 15:
                        break;

                    case 16:
                        break;

                    case 17:
                        break;

                    case 18:
                        break;

                    case 19:
                        break;

                    case 20:
                        break;

                    case 21:
                        break;

                    case 22:
                        break;

                    case 23:
                        break;

                    case 24:
                        break;

                    case 25:
                        break;

                    case 26:
                        break;

                    case 27:
                        break;

                    case 28:
                        break;

                    case 29:
                        break;

                    case 30:
                        break;

                    case 31:
                        break;

                    case 32:
                        break;

                    case 33:
                        break;

                    case 35:
                        break;

                    case 36:
                        break;

                    case 37:
                        break;

                    case 38:
                        break;

                    case 39:
                        break;

                    case 40:
                        break;

                    case 41:
                        break;

                    case 42:
                        break;

                }
                // Pushed for every schema element, including those the switch ignores, because
                // getSchemaToken reads the top token as the parent of the next element and
                // endElement pops one token per end tag.
                xml.getStackinst().push(new java.lang.Integer(schemaToken));
            } else if (_bProcessSchema && uri.Equals(W3CSCHEMA)) {
                // Outside a schema, only the element with token 34 may appear in the W3C
                // namespace; it starts schema mode with 34 as the bottom token.
                if (localName.Equals(Schema.SCHEMAWORDS[34])) {
                    xml.setSchema(true);
                    xml.getStackinst().push(new java.lang.Integer(34));
                    string xmlName = parser.getXmlAttributeValue("id",
                                                                 attributes);
                    xml.setId(xmlName);
                    // The parser itself is pushed as the schema marker; when the document stack
                    // is empty the id may be null. Where the stack is not empty, the id
                    // is required.
                    if (!stack.isEmpty() && xmlName == null)
                        throw new ParserException("invalid schema id " + xmlName);
                    stack.push(this);
                } else
                    throw new ParserException("unknown tag " + localName);
            } else if (stack.isEmpty()) {
                // First instance element of the document. When the application already knows
                // elements or accepts any, the parser is pushed as root marker. The element gets
                // an object only when its name differs from the application name, so an element
                // named like the application acts as a wrapper whose children become top-level
                // objects.
                if (_xmlapp._children != null || _xmlapp._bAllowAny) {
                    stack.push(this);
                    if (!localName.Equals(_xmlapp._name)) {
                        XmlNode xmlNode = getXmlNode(null, localName, attributes);
                        _firstNode = xmlNode._node;
                        stack.push(xmlNode);
                    }
                } else if (uri.Length != 0) {
                    string f = null;
                    string locations = parser.getXmlAttributeValue("xsi:schemaLocation",
                                                                   attributes);
                    if (locations != null) {
                        java.util.StringTokenizer xsdTokenizer = new java.util.StringTokenizer(
                                locations);
                        while (xsdTokenizer.hasMoreTokens()) {
                            if (xsdTokenizer.nextToken().Equals(uri)) {
                                f = xsdTokenizer.nextToken();
                                break;
                            }
                        }
                    }
                    if (f == null)
                        throw new ParserException("invalid tag " + localName);
                    // insertSchema fails unless the application has known elements afterwards.
                    // Only the marker is pushed, so this root element gets no object and its
                    // children become top-level objects.
                    if (!insertSchema(f))
                        throw new ParserException("invalid schema file " + f);
                    stack.push(this);
                } else
                    throw new ParserException("invalid tag " + localName);
            } else {
                object top = stack.peek();
                XmlNode node = null;
                // Directly under the marker the element is a top-level object and is stored in
                // _firstNode, so with several such siblings the last one is kept. Under an XmlNode
                // it is created through the parent's helper; any other entry on top is rejected.
                if (top == (object)this) {
                    node = getXmlNode(null, localName, attributes);
                    _firstNode = node._node;
                } else if (top is XmlNode)
                    node = getXmlNode((XmlNode)top, localName, attributes);
                else
                    throw new ParserException("unexpected tag " + localName);
                stack.push(node);
            }
        }

        /// <summary>
        /// Text is gathered on the element being read, outside of schemas; its helper receives it
        /// when the element ends.
        /// </summary>
        public virtual void characters(char[] ch, int start, int length) {
            Xml xml = _xmlstack.getCurrentXml();
            // Text in schema mode or before the root is dropped, and so is text whose top entry is
            // the parser marker rather than an XmlNode.
            if (xml.isSchema() || xml.getStackppr().isEmpty())
                return;
            XmlNode node = xml.getStackppr().peek() as XmlNode;
            if (node == null)
                return;
            string text = new string(ch, start, length);
            // Chunks are concatenated, so text split across calls and text before and after child
            // elements end up in one string, whitespace included.
            node._value = (node._value == null) ? text : node._value + text;
        }

        /// <summary>
        /// Reads the schema file f, found through getAbsoluteFile, as a nested document of this
        /// parser: its JavaMapping attributes declare the elements of the application. Returns
        /// false when the file does not exist or declares no element.
        /// </summary>
        public virtual bool insertSchema(string f) {
            // Bare names are resolved against _schemaLocation first.
            java.io.File file = getAbsoluteFile(f);
            if (!file.exists())
                return false;
            // This parser is passed along with the application's validation setting and the fast
            // flag. The result only checks whether _xmlapp has children afterwards, which is also
            // true if it had them before the call.
            XmlParserStuff.extract(this, file, _xmlapp._bValidateXml, _bFastParser);
            return _xmlapp._children != null;
        }

        /// <summary>
        /// Linear search by qualified name, so a prefixed attribute must be asked for with its
        /// prefix. The first match is decoded with Util.decodeName, and null means the attribute is
        /// absent.
        /// </summary>
        private string getXmlAttributeValue(string name,
                                            ParserAttributes attributes) {
            for (int i = 0; i < attributes.getLength(); i++) {
                if (attributes.getQName(i).Equals(name))
                    return Util.decodeName(attributes.getValue(i));
            }
            return null;
        }

        /// <summary>
        /// Mirrors startElement. In schema mode it pops one token per end tag, closes XsdNodes and
        /// links the schema; otherwise it hands the gathered text to the element's helper and
        /// recycles the node.
        /// </summary>
        public virtual void endElement(string uri, string localName,
                                       string qName) {
            Xml xml = _xmlstack.getCurrentXml();
            LightStack stack = xml.getStackppr();
            if (xml.isSchema()) {
                xml.getStackinst().pop();
                if (localName.Equals("appinfo"))
                    xml.setAppInfo(false);
                // An empty token stack after the pop means the token-34 element just ended, so
                // schema mode is switched off here, before the linking below runs.
                if (xml.getStackinst().isEmpty())
                    xml.setSchema(false);
                // A size of 1 after the pop means only token 34 remains, so the element was a
                // direct child of the schema and pushed an XsdNode in startElement. Nested
                // elements with the same name pushed nothing and must not pop.
                if (localName.Equals(Schema.SCHEMAWORDS[12]) && xml.getStackinst().size() == 1)
                    stack.pop();
                else if (localName.Equals(Schema.SCHEMAWORDS[10]) &&
                        xml.getStackinst().size() == 1) {
                    stack.pop();
                } else if (localName.Equals(Schema.SCHEMAWORDS[34])) {
                    // Linking first maps each XsdNode name to its CATXmlElement, leaving out nodes
                    // without JavaMapping; a repeated name keeps the later element. For example, R
                    // (no mapping, contents [A]), A (mapping, contents [B]) and B (mapping) make A
                    // a root element of the application and B a child of A's element.
                    java.util.Hashtable elements = new java.util.Hashtable();
                    java.util.Enumeration nodes = _xsdNodes.elements();
                    while (nodes.hasMoreElements()) {
                        XsdNode node = (XsdNode)nodes.nextElement();
                        if (node._xmlElement != null)
                            elements.put(node._name, node._xmlElement);
                    }
                    nodes = _xsdNodes.elements();
                    while (nodes.hasMoreElements()) {
                        XsdNode solo = (XsdNode)nodes.nextElement();
                        for (int i = 0; i < solo._contents.size(); i++) {
                            if (solo._xmlElement == null)
                                _xmlapp.addRootElement((CATXmlElement)elements.get(solo._contents.elementAt(i)));
                            else
                                solo._xmlElement.addChildElement((CATXmlElement)elements.get(solo._contents.elementAt(i)));
                        }
                    }
                    // _xsdNodes is emptied here, so a second inline schema in this parser
                    // starts with no nodes.
                    _xsdNodes = new java.util.Vector();
                    // Removes the parser marker pushed when the schema began.
                    stack.pop();
                }
            } else {
                // Only XmlNode entries carry objects; a marker on top is just popped.
                object top = stack.peek();
                if (top is XmlNode) {
                    XmlNode node = (XmlNode)top;
                    // setValue gets the concatenated text, or null when the element had none. The
                    // node is then reset and pooled, so it must not be used after this.
                    node._elt.setValue(node._node, node._value);
                    releaseXmlNode(node);
                }
                stack.pop();
            }
        }

        /// <summary>
        /// schemaTree maps a schema element name to an array: its first entry is the element's
        /// token and the rest are tokens of allowed parents, the parent being the top of stackinst.
        /// For example, an entry {12, 34} gives 12 under token 34 and throws under any other.
        /// Unknown names give 0 only inside appinfo or under token 11.
        /// </summary>
        private int getSchemaToken(string name) {
            int[] parents = (int[])Schema.schemaTree.get(name);
            Xml xml = _xmlstack.getCurrentXml();
            int i = ((java.lang.Integer)xml.getStackinst().peek()).intValue();
            if (parents == null) {
                if (xml.isAppInfo() || i == 11)
                    return 0;
                throw new ParserException("Unexpected tag " + name);
            }
            int token = parents[0];
            for (int j = 1; j < parents.Length; j++) {
                if (parents[j] == i)
                    return token;
            }
            throw new ParserException(name + " cannot be child of " + Schema.SCHEMAWORDS[i]);
        }

        /// <summary>
        /// A name containing a separator or '/' is used as given. Otherwise each entry of
        /// _schemaLocation, split on the platform path separator, is tried in order and the first
        /// existing file wins; for example, "/a:/b" on Unix with x.xsd tries /a/x.xsd, then
        /// /b/x.xsd. If none exists, the bare name is returned, relative to the working directory.
        /// </summary>
        public virtual java.io.File getAbsoluteFile(string file) {
            if (_schemaLocation == null || file.IndexOf(java.io.File.separatorChar) != -1 || file.IndexOf('/') != -1)
                return new java.io.File(file);
            java.util.StringTokenizer st = new java.util.StringTokenizer(_schemaLocation,
                                                                         java.io.File.pathSeparator);
            while (st.hasMoreTokens()) {
                java.io.File f = new java.io.File(st.nextToken() + java.io.File.separator +
                                                  file);
                if (f.exists())
                    return f;
            }
            return new java.io.File(file);
        }

        /*
         * Gets an XmlNode instance.
         * Use a shared pool to get nodes.
         */
        public virtual XmlNode getXmlNode(XmlNode parent, string xmlName,
                                          ParserAttributes attributes) {
            XmlNode node;
            // A released node is reused when the pool has one. Its _value was already cleared by
            // reset, and init sets its helper and object.
            if (_freeNodes.isEmpty())
                node = new XmlNode(this);
            else
                node = (XmlNode)_freeNodes.pop();
            node.init(parent, xmlName, attributes);
            return node;
        }

        /*
         * Releases a node to share its state for later use.
         */
        public virtual void releaseXmlNode(XmlNode node) {
            // Clearing the fields before pooling drops the node's references to the helper, the
            // object and the text.
            node.reset();
            _freeNodes.push(node);
        }

        /// <summary>
        /// With this off, W3C schema elements go through the instance branches of startElement like
        /// any other element.
        /// </summary>
        public virtual void processSchema(bool value) {
            _bProcessSchema = value;
        }

        public virtual bool isNamespaceAware() {
            return _bProcessSchema;
        }

        /// <summary>
        /// Per-document parsing state: a namespace table, the object stack of markers and nodes,
        /// the token stack of schema elements, and the schema and appinfo flags. The stacks and
        /// table exist only between init and term. id holds the schema's id attribute, which
        /// top-level token-12 elements must match.
        /// </summary>
        public class Xml
        {
            private string id;
            private string file;
            private string version;
            private java.util.Date date;
            private string provider;
            private java.util.Hashtable namespaces;
            private LightStack stackppr;
            private LightStack stackinst;
            private bool bSchema;
            private bool bAppinfo;
            private XmlApplicationParser _parser;

            public virtual void init() {
                namespaces = new java.util.Hashtable();
                stackppr = new LightStack();
                stackinst = new LightStack();
                bSchema = false;
                bAppinfo = false;
            }

            /// <summary>
            /// id and the other descriptive fields are left as they are, so a finished context kept
            /// in _xmls still reports them.
            /// </summary>
            public virtual void term() {
                namespaces = null;
                stackppr = null;
                stackinst = null;
                bSchema = false;
                bAppinfo = false;
            }

            public virtual string getId() {
                return id;
            }

            public virtual void setId(string id) {
                this.id = id;
            }

            public virtual string getFile() {
                return file;
            }

            public virtual void setFile(string file) {
                this.file = file;
            }

            public virtual string getVersion() {
                return version;
            }

            public virtual void setVersion(string version) {
                this.version = version;
            }

            public virtual java.util.Hashtable getNamespaces() {
                return namespaces;
            }

            public virtual LightStack getStackppr() {
                return stackppr;
            }

            public virtual LightStack getStackinst() {
                return stackinst;
            }

            public virtual bool isSchema() {
                return bSchema;
            }

            public virtual void setSchema(bool bSchema) {
                this.bSchema = bSchema;
            }

            public virtual bool isAppInfo() {
                return bAppinfo;
            }

            public virtual void setAppInfo(bool bAppinfo) {
                this.bAppinfo = bAppinfo;
            }

            public virtual void setDate(java.util.Date date) {
                this.date = date;
            }

            public virtual java.util.Date getDate() {
                return date;
            }

            public virtual void setProvider(string provider) {
                this.provider = provider;
            }

            public virtual string getProvider() {
                return provider;
            }

            public Xml(XmlApplicationParser parser) {
                _parser = parser;
            }

            public new virtual object MemberwiseClone() {
                com.ms.vjsharp.lang.ObjectImpl.clone(this);
                return base.MemberwiseClone();
            }

            public override string ToString() {
                return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
            }

        }


        public class XmlStack : LightStack {
            private XmlApplicationParser _parser;

            /// <summary>
            /// With no open document this peeks at slot -1 of the LightStack and throws.
            /// </summary>
            public virtual Xml getCurrentXml() {
                return (Xml)peek();
            }

            public XmlStack(XmlApplicationParser parser) {
                _parser = parser;
            }

        }


        /// <summary>
        /// Stack entry for one instance element: the helper chosen for its name, the object that
        /// helper created and the text gathered by characters. Instances are pooled by the parser
        /// and reused through init and reset.
        /// </summary>
        public class XmlNode
        {
            public IXmlHelper _elt;
            public ICATXml _node;
            public string _value;

            private XmlApplicationParser _parser;

            public XmlNode(XmlApplicationParser parser) {
                _parser = parser;
            }


            public virtual void reset() {
                _elt = null;
                _node = null;
                _value = null;
            }

            public virtual void init(XmlNode parent, string xmlName,
                                     ParserAttributes attributes) {
                IXmlHelper helper;
                // Top-level elements are resolved by the application and nested ones by the
                // parent's helper, so which child names are allowed depends on the parent.
                if (parent == null)
                    helper = _parser._xmlapp;
                else
                    helper = parent._elt;
                _elt = helper.getHelper(xmlName);
                if (_elt == null)
                    throw new java.lang.RuntimeException("unregistered type " + xmlName);
                int n = attributes.getLength();
                int attrOk = n;
                // In normal mode JavaMapping attributes, matched by local name, are skipped and
                // counted out first so the shared arrays can be sized. In fast mode the raw count
                // is used and JavaMapping is copied like any other attribute.
                if (!_parser._bFastParser) {
                    attrOk = 0;
                    for (int i = 0; i < n; i++) {
                        if (attributes.getLocalName(i).Equals("JavaMapping"))
                            continue;
                        attrOk++;
                    }
                }
                // For example, 25 attributes with one JavaMapping in normal mode give 24, which is
                // more than the 20 starting slots, so both arrays become 48 long; later, smaller
                // elements keep reusing them.
                if (attrOk > _parser._attributeNames.Length) {
                    {
                        _parser._attributeNames = new string[2 * attrOk];
                        _parser._attributeValues = new string[2 * attrOk];
                    }
                }
                attrOk = 0;
                for (int i = 0; i < n; i++) {
                    if (!_parser._bFastParser &&
                            attributes.getLocalName(i).Equals("JavaMapping"))
                        continue;
                    // Local names are copied, so prefixes are dropped.
                    _parser._attributeNames[attrOk] = attributes.getLocalName(i);
                    _parser._attributeValues[attrOk++] = attributes.getValue(i);
                }
                // createInstance gets the parent object, or null at top level, and only the first
                // attrOk entries of the shared arrays are meaningful; the new object is then added
                // to its parent.
                ICATXml parentNode = (parent != null) ? parent._node : null;
                _node = _elt.createInstance(parentNode, xmlName, attrOk,
                                            _parser._attributeNames, _parser._attributeValues);
                if (parentNode != null)
                    parentNode.addChild(_node);
            }

            public new virtual object MemberwiseClone() {
                com.ms.vjsharp.lang.ObjectImpl.clone(this);
                return base.MemberwiseClone();
            }

            public override string ToString() {
                return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
            }

        }

        /*
         * Stack's node used to parse the schema
         */
        public class XsdNode
        {
            /// <summary>
            /// _name comes from the element's name attribute. _xmlElement is set only when a
            /// JavaMapping element is found under the node. _contents lists nested token-12 names
            /// in document order and is resolved when the schema ends.
            /// </summary>
            public string _name;
            public CATXmlElement _xmlElement;
            public java.util.Vector _contents = new java.util.Vector();

            private XmlApplicationParser _parser;

            public XsdNode(XmlApplicationParser parser) {
                _parser = parser;
            }


            public new virtual object MemberwiseClone() {
                com.ms.vjsharp.lang.ObjectImpl.clone(this);
                return base.MemberwiseClone();
            }

            public override string ToString() {
                return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
            }

        }

        /*
         * Usefull to use stack without
         * casting and synchronization
         */
        public class LightStack {
            /// <summary>
            /// _cursor is the index of the top entry and is -1 when the stack is empty; peek and
            /// pop on an empty stack index -1 and throw IndexOutOfRangeException.
            /// </summary>
            private int _cursor = -1;
            private object[] _elts = new object[10];

            public virtual object peek() {
                return _elts[_cursor];
            }

            public virtual object pop() {
                object o = _elts[_cursor];
                // Nulling the freed slot lets the popped object be collected.
                _elts[_cursor--] = null;
                return o;
            }

            public virtual void push(object o) {
                // Capacity doubles when the last slot is taken. For example, with 10 entries
                // _cursor is 9, so the 11th push copies into a 20-slot array.
                if (_cursor >= _elts.Length - 1) {
                    object[] elts = _elts;
                    _elts = new object[2 * elts.Length];
                    java.lang.System.arraycopy(elts, 0, _elts, 0, elts.Length);
                }
                _elts[++_cursor] = o;
            }

            public virtual bool isEmpty() {
                return _cursor == -1;
            }

            public virtual int size() {
                return _cursor + 1;
            }

            public new virtual object MemberwiseClone() {
                com.ms.vjsharp.lang.ObjectImpl.clone(this);
                return base.MemberwiseClone();
            }

            public override string ToString() {
                return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
            }

        }
    }
}
