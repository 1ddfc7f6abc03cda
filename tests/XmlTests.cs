/*
 * Checks that a small shop model survives XML, XSD, binary streaming and cloning, and that both
 * XML parsers read it back. Also checks that an object stream keeps shared references and value
 * kinds, and that a declared vocabulary maps XML onto plain classes and back. Further tests read a
 * config file into a node tree, compare the events of the fast and full SAX parsers, and check the
 * errors raised for bad input. BuildReplica supplies the model to the first and last tests. The
 * first test changes Replica's static parser and schema settings and resets them in a finally
 * block.
 */
using System.Collections.Generic;
using System.IO;
using com.quavanex.catjsystem;
using com.quavanex.catjsystem.binarystream;
using com.quavanex.catjsystem.catjsyreplica;
using com.quavanex.catjsystem.catjsyxmlapp;
using com.quavanex.catjsystem.catjsyxmlparser;
using Xunit;

namespace BackEnd.Tests
{
    public class XmlTests
    {
        // A model with the attribute types, a reference, a composition and an extension class.
        static Replica BuildReplica()
        {
            Replica r = new Replica("Shop Model");
            ClassDef person = r.createClassDef("Person");
            AttributeDef name = Add(person, "name", AttributeType.String, false);
            AttributeDef age = Add(person, "age", AttributeType.Integer, false);
            AttributeDef nicks = Add(person, "nick names", AttributeType.String, true);
            AttributeDef born = Add(person, "born", AttributeType.Date, false);
            AttributeDef photo = Add(person, "photo", AttributeType.Binary, false);
            AttributeDef code = Add(person, "code", AttributeType.String, false);
            // Code is the sixth attribute added to Person (index 5); the XSD test reads this
            // length back from that index.
            code.setLength(8);
            // The label holds '&' and '<', so writing the model has to escape them.
            ReplicaUtils.setProperty("Label", person, "People & <co>");
            ClassDef line = r.createClassDef("Line");
            AttributeDef qty = Add(line, "qty", AttributeType.Short, false);
            ClassDef order = r.createClassDef("Order");
            AttributeDef customer = Add(order, "customer", AttributeType.Relationship, false);
            AttributeDef lines = Add(order, "lines", AttributeType.Relationship, true);
            // Lines is Order's second attribute (index 1); the XSD test expects this composition
            // flag there.
            lines.setCompositionMode(true);
            ClassDef vip = r.createClassDef("Vip", person);
            AttributeDef level = Add(vip, "level", AttributeType.Double, false);
            AttributeDef bonus = Add(vip, "bonus", AttributeType.Double, false);

            Instance ann = person.createInstance();
            // The value mixes raw markup characters, a quote and the literal text "&lt;". The
            // first test expects exactly this string back, so it must be escaped once and
            // unescaped once.
            ann.setValue(name, "Ann <&> \"x &lt; y\"");
            ann.setValue(age, new java.lang.Integer(42));
            ann.setValue(nicks, new string[] { "an", "nie" });
            ann.setValue(born, new java.util.Date(1000000000000L));
            ann.setValue(photo, new sbyte[] { 1, -2, 127 });
            ann.setValue(code, "AB12");
            // A second Person with age cleared, so an unset value is part of every round trip.
            person.createInstance().clearValue(age);
            Instance l1 = line.createInstance();
            l1.setValue(qty, new java.lang.Short((short)-3));
            Instance o = order.createInstance();
            o.setValue(customer, ann);
            o.setValue(lines, new Instance[] { l1 });
            // After this the line instance is reachable only through the order's composed "lines"
            // value.
            line.getInstances().remove(l1);
            Instance v = vip.createInstance(ann);
            // A double with many significant digits and a negative zero test how doubles are
            // written as text.
            v.setValue(level, new java.lang.Double(0.84551240822557006));
            v.setValue(bonus, new java.lang.Double(-0.0));
            return r;
        }

        /// <summary>
        /// Builds the attribute, sets whether it holds many values and appends it to the class.
        /// Call order fixes each attribute's index, which the assertions below rely on.
        /// </summary>
        static AttributeDef Add(ClassDef c, string name, AttributeType type, bool multi)
        {
            AttributeDef a = new AttributeDef(name, type);
            a.setMultiValuation(multi);
            c.getAttributes().add(a);
            return a;
        }

        [Fact]
        public void ReplicaComesBackEqualFromXmlXsdAndStream()
        {
            Replica r = BuildReplica();
            // With true the output reads back with no schema file; the false form used below needs
            // the separate .xsd.
            Replica fromXml = Replica.readFromXmlString(r.getXml(true));
            Assert.True(r.isEqual(fromXml));
            Assert.Equal("Shop Model", fromXml.getName());
            Assert.Equal("Person", fromXml.getClasses().getItem("Vip").getExtendedClassDef().getName());
            Assert.Equal("Ann <&> \"x &lt; y\"", fromXml.getClasses().getItem("Person").getInstances().getItem(0).getValue(0));

            // Reading the schema alone gives class definitions; the four classes are Person, Line,
            // Order and Vip.
            Replica fromXsd = Replica.readFromXmlString(r.getXsd());
            Assert.Equal(4, fromXsd.getClasses().getCount());
            Assert.Equal(8, fromXsd.getClasses().getItem("Person").getAttributes().getItem(5).getLength());
            Assert.True(fromXsd.getClasses().getItem("Order").getAttributes().getItem(1).isCompositionMode());

            java.io.ByteArrayOutputStream bytes = new java.io.ByteArrayOutputStream();
            r.stream(bytes);
            // Binary round trip through an in-memory byte array, with no file involved.
            Assert.True(r.isEqual(Replica.unstream(new java.io.ByteArrayInputStream(bytes.toByteArray()))));
            Assert.True(r.isEqual(r.cloneReplica()));
            // A document of instances only is read with the schema file it names, found in the
            // schema location; both parsers give the replica back.
            string doc = Tools.TempFile("doc.xml");
            File.WriteAllText(doc, r.getXml(false));
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(doc), r.getXmlEncodedName() + ".xsd"), r.getXsd());
            Replica.setSchemaLocation(Path.GetDirectoryName(doc));
            try
            {
                // Reads with the full parser first and then the fast one, so both are checked
                // against the same model.
                foreach (bool fast in new[] { false, true })
                {
                    Replica.setFeature(Replica.FASTPARSER, fast);
                    Assert.True(r.isEqual(Replica.readFromXmlString(r.getXml(true))));
                    Assert.True(r.isEqual(Replica.readFromXmlFile(doc)));
                }
            }
            finally { Replica.setFeature(Replica.FASTPARSER, true); Replica.setSchemaLocation(null); }
        }

        [Fact]
        public void ObjectStreamKeepsSharingKindsAndLongReferences()
        {
            java.util.Vector v = new java.util.Vector();
            // 300 distinct strings, then the same 300 objects appended again. Indices 300 to 599
            // therefore repeat 0 to 299 by reference.
            for (int i = 0; i < 300; i++)
                v.addElement("s" + i);
            for (int i = 0; i < 300; i++)
                v.addElement(v.elementAt(i));
            java.util.Hashtable h = new java.util.Hashtable();
            // Each value has a different kind: a Timestamp, an int array with a negative and a
            // 17-bit value, a string array with non-ASCII text and a null, and a Character.
            h.put("ts", new java.sql.Timestamp(123456789L));
            h.put("ints", new int[] { -1, 65536 });
            h.put("names", new string[] { "é€", null });
            h.put("c", new java.lang.Character('\u20ac'));
            v.addElement(h);
            java.io.ByteArrayOutputStream bytes = new java.io.ByteArrayOutputStream();
            ObjectOutputStream os = new ObjectOutputStream(bytes);
            os.writeObject(v);
            // A primitive written after the object checks that reads stay in step; long.MinValue
            // also checks the sign bit.
            os.writeLong(long.MinValue);
            os.finish();
            ObjectInputStream ins = new ObjectInputStream(new java.io.ByteArrayInputStream(bytes.toByteArray()));
            java.util.Vector back = (java.util.Vector)ins.readObject();
            Assert.Equal(long.MinValue, ins.readLong());
            // Same object, not just an equal one: the shared reference is rebuilt on reading.
            Assert.Same(back.elementAt(299), back.elementAt(599));
            Assert.Equal("s299", back.elementAt(599));
            java.util.Hashtable hb = (java.util.Hashtable)back.elementAt(600);
            // The Timestamp comes back as a Timestamp, not as a plain Date.
            Assert.IsType<java.sql.Timestamp>(hb.get("ts"));
            Assert.Equal(123456789L, ((java.util.Date)hb.get("ts")).getTime());
            Assert.Equal(new int[] { -1, 65536 }, (int[])hb.get("ints"));
            Assert.Equal(new string[] { "é€", null }, (string[])hb.get("names"));
            Assert.Equal(new java.lang.Character('\u20ac'), hb.get("c"));
            // Six bytes that are not a valid stream make the constructor throw before any object
            // is read.
            Assert.Throws<java.lang.RuntimeException>(() => new ObjectInputStream(new java.io.ByteArrayInputStream(new sbyte[] { 1, 2, 3, 4, 5, 6 }), false));
        }

        /// <summary>
        /// Target class for the library element. Its public name field takes the attribute, and
        /// each child read is appended to books.
        /// </summary>
        public class Library : ICATXml
        {
            public string name;
            public java.util.Vector books = new java.util.Vector();
            public Library(ICATXml parent) { }
            public java.util.Enumeration getChildren() { return books.elements(); }
            public void addChild(ICATXml child) { books.addElement(child); }
        }

        /// <summary>
        /// Target class for book elements. Title, year and summary are public fields; the stock
        /// flag is reached only through isInStock and setInStock.
        /// </summary>
        public class Book : ICATXml
        {
            public string title;
            public int year;
            public bool stock;
            public string summary;
            public bool isInStock() { return stock; }
            public void setInStock(bool b) { stock = b; }
            public java.util.Enumeration getChildren() { return null; }
            public void addChild(ICATXml child) { }
        }

        /// <summary>
        /// The vocabulary has a single root, library, with book as its only child element. "in
        /// stock" is bound through a getter and setter, and summary is the element's text, not an
        /// attribute.
        /// </summary>
        static CATXmlApplication Catalog()
        {
            CATXmlApplication app = new CATXmlApplication("Catalog");
            CATXmlElement library = new CATXmlElement("library", java.lang.Class.FromType(typeof(Library)));
            library.addAttribute("name", "name", true);
            CATXmlElement book = new CATXmlElement("book", java.lang.Class.FromType(typeof(Book)));
            book.addAttribute("title", "title", true);
            book.addAttribute("year", "year", false);
            // The name contains a space, so it appears in XML as in_x0020_stock, with 0x20 being
            // the space.
            book.addAttribute("in stock", "isInStock", "setInStock", false);
            book.setValue("summary");
            library.addChildElement(book);
            app.addRootElement(library);
            return app;
        }

        [Fact]
        public void VocabularyIsReadIntoObjectsAndWrittenBack()
        {
            CATXmlApplication app = Catalog();
            // The input uses single and double quotes and entity escapes, so the comparison below
            // shows how the writer normalizes them.
            string doc = "<library name=\"A &amp; B\">\n <book title='Dune' year=\"1965\" in_x0020_stock=\"true\">Spice &lt;flow&gt;</book>\n</library>";
            Library lib = (Library)app.readXmlStream(new java.io.StringReader(doc));
            Book b = (Book)lib.books.elementAt(0);
            Assert.Equal("A & B", lib.name);
            // The text "1965" becomes an int and "true" becomes a bool, following the field and
            // setter types.
            Assert.Equal(new object[] { "Dune", 1965, true, "Spice <flow>" }, new object[] { b.title, b.year, b.stock, b.summary });
            string xml = app.getXml(lib, false);
            // The writer adds a declaration, uses double quotes and tab indentation, and escapes
            // '<', '>' and '&' again.
            Assert.Equal("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<library name=\"A &amp; B\">\n"
                + "\t<book title=\"Dune\" year=\"1965\" in_x0020_stock=\"true\">Spice &lt;flow&gt;</book>\n</library>\n", xml);

            // A document naming its schema is read by an application that only knows the schema.
            string dir = Path.GetDirectoryName(Tools.TempFile("Catalog.xsd"));
            File.WriteAllText(Path.Combine(dir, "Catalog.xsd"), app.getXsd());
            // This application declares no elements; it learns them from Catalog.xsd, found
            // through the location set next.
            CATXmlApplication fromSchema = new CATXmlApplication("Catalog");
            fromSchema.setXmlLocation(dir);
            Library again = (Library)fromSchema.readXmlStream(new java.io.StringReader(app.getXml(lib, true)));
            Assert.Equal(xml, fromSchema.getXml(again, false));
            // The full parser must give the same result as the fast one on the same input.
            app.setFeature(CATXmlApplication.FASTPARSER, false);
            Assert.Equal(xml, app.getXml(app.readXmlStream(new java.io.StringReader(doc)), false));
        }

        [Fact]
        public void ConfigFileIsReadIntoNodeTree()
        {
            string path = Tools.TempFile("demo.XMLServer");
            // One Param carries its value as an attribute on an empty element, the other as text
            // with an entity.
            File.WriteAllText(path, "<?xml version=\"1.0\"?>\n<Server Class=\"a.B\">\n\t<Param Name=\"port\" Value=\"8080\"/>\n\t<Param Name=\"host\">local &amp; host</Param>\n</Server>\n");
            CATXMLNode root = CATXMLNode.createNode(new java.io.File(path));
            Assert.True(root.tagIs("Server"));
            Assert.Equal("a.B", root.getAttr("Class", null));
            // The root has child elements and whitespace only, so it has no content.
            Assert.Null(root.getContent());
            List<CATXMLNode> kids = new List<CATXMLNode>();
            for (java.util.Enumeration e = root.getChildren(); e.hasMoreElements(); )
                kids.Add((CATXMLNode)e.nextElement());
            Assert.Equal(2, kids.Count);
            Assert.True(kids[0].attrIs("Value", "8080"));
            Assert.Equal("local & host", kids[1].getFirstContent());
            Assert.False(kids[0].getChildren().hasMoreElements());
            java.io.StringWriter sw = new java.io.StringWriter();
            // The empty string is the starting indent; the expected output shows children written
            // one tab deeper.
            root.streamNode(sw, "");
            Assert.Contains("\t<Param Name=\"host\">local &amp; host</Param>\n", sw.ToString());
            // A missing file gives null rather than an exception.
            Assert.Null(CATXMLNode.createNode(new java.io.File(path + ".missing")));
        }

        /// <summary>
        /// Records each SAX callback as a string so two parsers' event sequences can be compared
        /// item by item. It reports itself namespace-aware and names no schema location.
        /// </summary>
        class Recorder : ISaxParser
        {
            public List<string> events = new List<string>();
            public void startDocument() { events.Add("doc"); }
            public void endDocument() { events.Add("/doc"); }
            public void startPrefixMapping(string prefix, string uri) { events.Add("ns " + prefix + "=" + uri); }
            public void endPrefixMapping(string prefix) { events.Add("/ns " + prefix); }
            public void startElement(string uri, string local, string qName, ParserAttributes a) { events.Add("<{" + uri + "}" + local + " " + qName + " " + a); }
            public void endElement(string uri, string local, string qName) { events.Add("</{" + uri + "}" + local + " " + qName); }
            public void characters(char[] ch, int start, int length) { events.Add("[" + new string(ch, start, length) + "]"); }
            public string getSchemaLocation() { return null; }
            public bool isNamespaceAware() { return true; }
        }

        [Fact]
        public void FastAndFullParserGiveSameEvents()
        {
            // The input covers prefixed names, decimal and hex character references, a
            // single-quoted value holding double quotes, a comment, an empty element and text
            // after the comment. It ends with a nested default namespace that also rebinds prefix
            // a.
            string doc = "<?xml version=\"1.0\"?>\n<a:r xmlns:a=\"urn:a\" x=\"1 &lt; 2\" y='say \"hi\"'>\n"
                + " <a:i k=\"&amp;&#65;&#x42;\">T &amp; J &#169;</a:i><e/><!-- c --> t<f xmlns=\"urn:f\" xmlns:a=\"urn:b\" d=\"1\"><a:j/></f></a:r>";
            Recorder fast = new Recorder(), full = new Recorder();
            XmlFastParser.extract(fast, doc);
            XmlParser.extract(full, doc, false);
            Assert.Equal(fast.events, full.events);
            // &#65; and &#x42; become 'A' and 'B' after the '&' from &amp;.
            Assert.Contains("<{urn:a}i a:i Attributes=([uri=, localName=k, qName=k, type=CDATA, value=&AB])", fast.events);
            Assert.Contains("[T & J \u00a9]", fast.events);
            // the innermost declaration of a prefix wins, and an unprefixed attribute has no namespace
            Assert.Contains("<{urn:f}f f Attributes=([uri=, localName=d, qName=d, type=CDATA, value=1])", fast.events);
            Assert.Contains("<{urn:b}j a:j Attributes=()", fast.events);
            // The last event is the document end, so the end of prefix a's mapping comes just
            // before it.
            Assert.Equal("/ns a", fast.events[fast.events.Count - 2]);
        }

        [Fact]
        public void MalformedDocumentsGiveTheParsersOwnExceptions()
        {
            // The end tag does not match the open b element.
            Assert.Throws<ParserException>(() => XmlParser.extract(new Recorder(), "<a><b></a>", false));
            // An unquoted attribute value.
            Assert.Throws<ParserException>(() => XmlParserStuff.extract(new Recorder(), "<a x=1/>", false, false));
            // Input ending inside a tag gives the fast parser an EOFException, not a
            // ParserException.
            Assert.Throws<java.io.EOFException>(() => XmlFastParser.extract(new Recorder(), "<a><b"));
            // A schema tag out of place is refused by the schema table.
            ParserException e = Assert.Throws<ParserException>(() => Replica.readFromXmlString(
                "<xs:schema xmlns:xs=\"http://www.w3.org/2001/XMLSchema\"><xs:sequence/></xs:schema>"));
            Assert.Equal("sequence cannot be child of schema", e.getMessage());
            // a data element naming a class the replica does not define
            string xml = BuildReplica().getXml(true);
            // Renames Person's start and end tags. The trailing space in "<Person " keeps the
            // first replacement to tags named exactly Person.
            e = Assert.Throws<ParserException>(() => Replica.readFromXmlString(xml.Replace("<Person ", "<Nobody ").Replace("</Person>", "</Nobody>")));
            Assert.Equal("ClassDef not defined: Nobody", e.getMessage());
        }
    }
}
