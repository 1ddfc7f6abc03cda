namespace com.quavanex.catjsystem.catjsyreplica
{
	using java.io;
	using java.lang;
	using Date = java.util.Date;
	using Hashtable = java.util.Hashtable;
	using StringTokenizer = java.util.StringTokenizer;

	using CATUtilities = com.quavanex.catjsystem.CATUtilities;
	using CATEnvironment = com.quavanex.catjsystem.catjsyenv.CATEnvironment;
	using CATIMonitor = com.quavanex.catjsystem.catjsymonitor.CATIMonitor;
	using HttpSoapXmlFormatter = com.quavanex.catjsystem.catjsyhttp.HttpSoapXmlFormatter;
	using ObjectInputStream = com.quavanex.catjsystem.binarystream.ObjectInputStream;
	using ObjectOutputStream = com.quavanex.catjsystem.binarystream.ObjectOutputStream;
	using Streamable = com.quavanex.catjsystem.binarystream.Streamable;
	using Util = com.quavanex.catjsystem.catjsyxmlparser.Util;
	using JavaFlags = com.ms.vjsharp.cor.JavaFlagsAttribute;
	using JavaInterfaces = com.ms.vjsharp.cor.JavaInterfacesAttribute;
	using JavaThrownExceptions = com.ms.vjsharp.cor.JavaThrownExceptionsAttribute;
	using StringImpl = com.ms.vjsharp.lang.StringImpl;
	using __n214b0f1c28eed475ce67c68b = com.ms.vjsharp.lang.__n214b0f1c28eed475ce67c68b;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Class representing a Replica in memory.
	/// <p>A Replica is a set of structured Java objects that can be linked together. The Replica concept is generic and can be
	/// applied to any object model methodology thanks to an API independent of the application programming
	/// language used in the domains (Business and Technical Class ).
	/// <p>The Replica mechanism offers the full set of services in order:
	/// <UL>
	/// <LI>To transform a Java object from a Replica into XML
	/// <LI>To manage automatic mapping
	/// <LI>To detect or create missing components, which the object is linked to, according to the model description
	/// <LI>To manage trans-isomorphic object transfer in remote mode
	/// <p>To create a Replica:
	/// <pre>
	/// Replica r = new Replica("name");
	/// </pre>
	/// </UL>
	/// 
	/// </summary>
	/// <seealso cref= ClassDef </seealso>
	/// <seealso cref= Document </seealso>
	/// <seealso cref= Instance </seealso>
	/// <seealso cref= CATSlaveSession </seealso>
	[JavaInterfaces("2;com/quavanex/catjsystem/binarystream/Streamable;com/quavanex/catjsystem/catjsyreplica/IReplica;")]
	[ComVisible(true)]
	public class Replica : Element, Streamable, IReplica
	{
		[JavaFlags(8)]
		public static CATIMonitor mon = com.quavanex.catjsystem.catjsymonitor.CATMonitorManager.get("com.quavanex.catjsystem.catjsyreplica.Replica");
		/// <summary>
		/// Constant that contains the namespace constraint
		/// </summary>
		public const string NSREPLICA = "urn:com:quavanex:plmdataset";
		/// <summary>
		/// Constant that contains the namespace constraint
		/// </summary>
		public const string NSPROPERTIES = "urn:com:quavanex:plmdataset-properties";
		// Features
		/// <summary>
		/// Constant to enable light parsing of xml file
		/// </summary>
		public const string FASTPARSER = "FastParser";
		/// <summary>
		/// Constant to enable the caching of xml schemas
		/// </summary>
		public const string XSDCACHE = "XsdCache";
		/// <summary>
		/// Constant to enable/disable validation against xml schema
		/// </summary>
		public const string VALIDATEXML = "ValidateXml";
		/// <summary>
		/// Location of xsd schema, used with Send and Receive methods
		/// </summary>
		[JavaFlags(8)]
		public static string _schemaLocation = null;
		[JavaFlags(8)]
		public static bool bFastParser = true;
		[JavaFlags(8)]
		public static bool bXsdCache = true;
		[JavaFlags(8)]
		public static bool bValidateXml = true;
		private string _runtimeViewXsd = null; //not null if Replica created from a Xml
		private ClassDefSet _classDefSet;
		private string _documentation = null; // store the documentation, used in resolveDocumentation
		[JavaFlags(4)]
		public NullInstance _nullInstance;
		/// <summary>
		/// Creates an empty Replica with _name as name.
		/// </summary>
		/// <param name="iName"> Name of the Replica, must not be empty nor null
		/// </param>
		/// <exception cref="IllegalArgumentException"> if name is empty or null </exception>
		public Replica(string iName) : base()
		{
			_classDefSet = new ClassDefSet(this);
			_nullInstance = new NullInstance();
			setName(iName);
			// register information
			PropertyField version = new PropertyField("Version", ValueType.String, false);
			// Only this public constructor records the creation property. The parser constructor
			// leaves the properties empty.
			version.setValue("2.0");
			PropertyField date = new PropertyField("Date", ValueType.Date, false);
			date.setValue(new Date());
			Property prop = new Property("CreationProperty");
			prop.addField(version);
			prop.addField(date);
			addProperty(prop);
		}

		/// <summary>
		/// Used when building from parsed XML. It skips the creation property that the parser
		/// supplies from the document.
		/// </summary>
		[JavaFlags(4)]
		public Replica(string iName, bool bFromParser) : base()
		{
			_classDefSet = new ClassDefSet(this);
			_nullInstance = new NullInstance();
			setName(iName);
		}

		/// <summary>
		/// Returns the classes owned by the Replica. The returned object can be
		/// modified
		/// </summary>
		public virtual ClassDefSet getClasses()
		{
			return _classDefSet;
		}

		/// <summary>
		/// Creates a ClassDef in this Replica.
		/// </summary>
		/// <param name="iClassName"> the name of the ClassDef </param>
		/// <exception cref="IllegalArgumentException"> if the name is empty or the Replica
		/// contains already a ClassDef with the same name
		/// </exception>
		public virtual ClassDef createClassDef(string iClassName)
		{
			ClassDef classDef = new ClassDef(iClassName);
			_classDefSet.add(classDef);
			return classDef;
		}

		/// <summary>
		/// Creates a new Class that extends the specified master class.
		/// </summary>
		/// <param name="iClassName"> the name of the Class </param>
		/// <param name="iMaster"> the Class to extend </param>
		/// <exception cref="IllegalArgumentException"> if the name is empty or the Replica
		/// contains already a Class with the same name </exception>
		public virtual ClassDef createClassDef(string iClassName, ClassDef iMaster)
		{
			// The master must already belong to this Replica, so inheritance never points to a
			// class held in another set.
			if (_classDefSet.indexOf(iMaster) == -1)
			{
				throw new IllegalArgumentException("replica does not own " + iMaster.getName() + " ClassDef");
			}
			ClassDef classDef = new ClassDef(iClassName, iMaster);
			_classDefSet.add(classDef);
			return classDef;
		}

		/// <summary>
		/// Writes the Xml schema matching this Replica.
		/// </summary>
		/// <returns> Xml representation of the schema. The Xml is encoded in UTF-8 </returns>
		public virtual string getXsd()
		{
			Replica r = this;
			StringWriter sw = new StringWriter();
			Writer formatter = new HttpSoapXmlFormatter(sw);
			try
			{
				// The header is written to sw directly and bypasses the formatter, while the
				// schema passes through the formatter.
				sw.write("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n");
				r.appendSchema(formatter);
			}
			catch (IOException e)
			{
				// Any write failure is reported as a null result, not as an exception.
				return null;
			}
			return sw.ToString();
		}

		/// <summary>
		/// Writes the Xml matching this Replica.
		/// </summary>
		/// <param name="bSchema">
		///            true to write schema, false to write instances only </param>
		/// <returns> Xml representation of the Replica. </returns>
		public virtual string getXml(bool bSchema)
		{
			return getXml(bSchema, true);
		}

		/// <summary>
		/// Writes the Xml matching this Replica.
		/// </summary>
		/// <param name="bSchema">
		///            true to write schema, false to write instances only </param>
		/// <param name="bFirstLine">
		///            true to write the first line of the xml file, false
		///            otherwise </param>
		/// <returns> Xml representation of the Replica. </returns>
		public virtual string getXml(bool bSchema, bool bFirstLine)
		{
			StringWriter sw = new StringWriter();
			Writer formatter = new HttpSoapXmlFormatter(sw);
			try
			{
				this.marshall(formatter, bSchema, bFirstLine);
			}
			catch (IOException e)
			{
				// On failure the partial text written so far is still returned.
				e.printStackTrace();
			}
			return sw.ToString();
		}


		/// <summary>
		/// Returns a deep copy of this Replica: classes, attributes, properties and instances,
		/// made through the binary stream.
		/// </summary>
		public virtual Replica cloneReplica()
		{
			try
			{
				ByteArrayOutputStream bytes = new ByteArrayOutputStream();
				stream(bytes);
				return unstream(new ByteArrayInputStream(bytes.toByteArray()));
			}
			catch (IOException e)
			{
				throw new RuntimeException("cannot clone replica " + getName() + ": " + e.getMessage());
			}
		}

		/// <summary>
		/// Reads a Replica from an XML file holding its schema (an .xsd file, or the output of
		/// getXml(true)) and its instances. Returns null for a document without schema.
		/// </summary>
		/// <param name="file"> the file to read </param>
		public static Replica readFromXmlFile(string file)
		{
			ReplicaParser parser = new ReplicaParser();
			com.quavanex.catjsystem.catjsyxmlparser.XmlParserStuff.extract(parser, new File(file), bValidateXml, bFastParser);
			return parser.getReplica();
		}

		/// <summary>
		/// Reads a Replica from XML text, as readFromXmlFile does from a file.
		/// </summary>
		/// <param name="xml"> the xml text </param>
		public static Replica readFromXmlString(string xml)
		{
			ReplicaParser parser = new ReplicaParser();
			com.quavanex.catjsystem.catjsyxmlparser.XmlParserStuff.extract(parser, xml, bValidateXml, bFastParser);
			return parser.getReplica();
		}

		/// <summary>
		/// Reads an XML schema file and insert its definition into this Replica.
		/// Only add new ClassDef, if a Class already exists in both Replicas, no
		/// Class will be added. If rollback is needed, it must be done by the user. </summary>
		/// <param name="file">
		///            the file to read </param>
		/// <returns> Returns true if all Classes were successfully added, false if some
		///         parts were not imported. </returns>
		public virtual bool insertSchemaFile(string file)
		{
			Replica r = this;
			Replica replica = readFromXmlFile(file);
			return r.mergeReplica(replica);
		}

		/// <summary>
		/// Reads a XML schema string and insert its definition into this Replica.
		/// Only add new ClassDef, if a Class already exists in both Replicas, no
		/// Class will be added. If rollback is needed, it must be done by the user. </summary>
		/// <param name="xml">
		///            the xml string </param>
		/// <returns> Returns true if all Classes were successfully added, false if some
		///         parts were not imported. </returns>
		public virtual bool insertSchemaString(string xml)
		{
			Replica r = this;
			Replica replica = readFromXmlString(xml);
			return r.mergeReplica(replica);
		}

		/// <summary>
		/// The merge is all or nothing. A single name clash rejects it before any class is added.
		/// </summary>
		private bool mergeReplica(Replica iReplica)
		{
			if (iReplica == null)
			{
				return false;
			}
			ClassDefSet set = iReplica.getClasses();
			for (int i = 0; i < set.getCount(); i++)
			{
				ClassDef classDef = set.getItem(i);
				if (_classDefSet.getItem(classDef.getName()) != null)
				{
					return false;
				}
			}
			for (int i = 0; i < set.getCount(); i++)
			{
				ClassDef classDef = set.getItem(i);
				// Only the definitions are imported. Instances read together with the schema are
				// discarded before the classes are added.
				classDef.getInstances().removeAll();
				_classDefSet.add(classDef);
			}
			return true;
		}

		/// <summary>
		/// Defines the external Xml schema file location.<br>
		/// This information will be used by __Send__ and __Receive__ methods in order to
		/// retrieve the external Xml schema file.<br>
		/// If set, the default location will be replaced by this one.<br>
		/// If set to null, the original location will be reset.<br>
		/// By default, the original location is defined. In this case, the Xml schema
		/// file must be present in the same directory as the Object Model one.
		/// <pre>
		/// Replica.setSchemaLocation("\\Myserver\\Myschemas\\");
		/// </pre>
		/// </summary>
		/// <param name="iSchemaLocation">
		///            External Xml schema file location. </param>
		public static void setSchemaLocation(string iSchemaLocation)
		{
			// This is static, so it changes the schema location for every Replica in the process.
			_schemaLocation = iSchemaLocation;
		}

		/// <summary>
		/// Returns the schema location of this Replica.
		/// </summary>
		/// <returns> schema location </returns>
		/// <seealso cref= #setSchemaLocation(String) </seealso>
		public virtual string getSchemaLocation()
		{
			return _schemaLocation;
		}

		/// <summary>
		/// Allow to create a Replica from an input stream <br>
		/// This method allows to create a Replica even on an optimized
		/// environment.<br>
		/// Only methods/attributes defined in the public scope will be available,
		/// no reverse-engineering will be done <br>
		/// You must know what is the expected content.
		/// </summary>
		/// <param name="iStream"> Binary input stream </param>
		/// <exception cref="IOException">
		/// </exception>
		[JavaThrownExceptions("1;java/io/IOException;")]
		public static Replica unstream(InputStream iStream)
		{
			ObjectInputStream os = new ObjectInputStream(iStream);
			Replica replica = (Replica) os.readObject();
			// finish is called only after readObject succeeds. If readObject throws, the stream is
			// not finished here.
			os.finish();
			return replica;
		}

		/// <summary>
		/// Allow to write a Replica instance into a java.io.OutputStream
		/// </summary>
		/// <param name="oStream">
		/// </param>
		/// <exception cref="IOException">
		/// </exception>
		[JavaThrownExceptions("1;java/io/IOException;")]
		public virtual void stream(OutputStream oStream)
		{
			ObjectOutputStream os = new ObjectOutputStream(oStream);
			os.writeObject(this);
			os.finish();
		}

		/// <summary>
		/// Allows the user to set a feature<br>
		/// __Parameters__: <br>
		/// - Replica.FASTPARSER: flag used to enable or disable
		/// the new (lightweight) xml parser <br>
		/// - Replica.XSDCACHE flag used to enable or disable caching
		/// of xml schemas <br>
		/// - Replica.VALIDATEXML flag used to enable or disable
		/// validation of xml schema against xml schema </summary>
		/// <param name="featureName">
		///            name of the feature you want to set </param>
		/// <param name="b">
		///            true to activate the feature, false otherwise </param>
		public static void setFeature(string featureName, bool b)
		{
			if (StringImpl.equals(featureName, FASTPARSER))
			{
				// The trace is written only when the value actually changes.
				if (b != bFastParser)
				{
					if (mon.isTracing(1))
					{
						mon.traceText((b ? "Activating" : "Deactivating") + " light xml parsing");
					}
					bFastParser = b;
				}
			}
			else
			{
				if (StringImpl.equals(featureName, XSDCACHE))
				{
					if (b != bXsdCache)
					{
						if (mon.isTracing(1))
						{
							mon.traceText((b ? "Activating" : "Deactivating") + " xml caching");
						}
						bXsdCache = b;
					}
				}
				else
				{
					if (StringImpl.equals(featureName, VALIDATEXML))
					{
						if (b != bValidateXml)
						{
							if (mon.isTracing(1))
							{
								mon.traceText((b ? "Activating" : "Deactivating") + " xml validating");
							}
							bValidateXml = b;
						}
					}
					else
					{
						if (mon.isTracing(1))
						{
							mon.traceText("Unknown feature " + featureName);
						}
					}
				}
			}
		}

		/// <summary>
		/// Marshall a Replica in an xml form to the writer
		/// </summary>
		/// <param name="iWriter">
		///            the writer will contain the xml </param>
		[JavaThrownExceptions("1;java/io/IOException;")]
		public virtual void marshall(Writer iWriter, bool bSchema, bool bFirstline)
		{
			marshall(iWriter, bSchema, bFirstline, false, null);
		}

		/// <summary>
		/// Marshall a Replica in an xml form to the writer
		/// </summary>
		/// <param name="iWriter">
		///            the writer will contain the xml </param>
		/// <param name="bSchema">
		///            write the schema and the instances or the instance only </param>
		[JavaThrownExceptions("1;java/io/IOException;")]
		public virtual void marshall(Writer iWriter, bool bSchema, bool bFirstline, bool bOmitFirstTag, NamespaceRegistry registry)
		{
			Replica r = this;
			// The instance lookup table lives only for the duration of marshalling. If a write
			// throws, deleteInstanceHashtable is skipped and the table stays built.
			_classDefSet.createInstanceHashtable();
			if (bOmitFirstTag)
			{
				// Elements only
				for (int i = 0; i < _classDefSet.getCount(); i++)
				{
					ClassDef classDef = _classDefSet.getItem(i);
					classDef.marshall(iWriter, false);
				}
			}
			else
			{
				if (bFirstline)
				{
					// The header is written without its trailing newline: the length minus one
					// cuts off the last character.
					iWriter.write(
						StringImpl.substring("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n", 0,
							StringImpl.length("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n") -1));
				}
				if (bSchema)
				{
					iWriter.write('<');
					iWriter.write(getXmlEncodedName());
					// The default namespace is declared only when a registry is given. Its
					// contents are not used here.
					if (registry != null)
					{
						iWriter.write(" xmlns=\"");
						iWriter.write(NSREPLICA);
						iWriter.write(':');
						iWriter.write(getXmlEncodedName());
						iWriter.write("\"");
					}
					iWriter.write(" xmlns:xsi=\"");
					iWriter.write("http://www.w3.org/2001/XMLSchema-instance");
					iWriter.write("\">");

					r.appendSchema(iWriter);
					// Elements only
					for (int i = 0; i < _classDefSet.getCount(); i++)
					{
						ClassDef classDef = _classDefSet.getItem(i);
						classDef.marshall(iWriter, false);
					}
					iWriter.write("</");
					iWriter.write(getXmlEncodedName());
					iWriter.write('>');
				}
				else
				{
					iWriter.write("<q:");
					iWriter.write(getXmlEncodedName());
					iWriter.write(" xmlns:q=\"");
					iWriter.write(NSREPLICA);
					iWriter.write(':');
					iWriter.write(getXmlEncodedName());
					iWriter.write("\"");
					iWriter.write(" xmlns:xsi=\"");
					iWriter.write("http://www.w3.org/2001/XMLSchema-instance");
					iWriter.write("\" xsi:schemaLocation=\"");
					iWriter.write(NSREPLICA);
					iWriter.write(' ');
					// A runtime-view XSD name replaces the default schema file name, which is the
					// Replica name plus ".xsd".
					if (_runtimeViewXsd != null)
					{
						// handle case of specific xsd name
						iWriter.write(_runtimeViewXsd);
						iWriter.write("\">");
					}
					else
					{
						iWriter.write(getXmlEncodedName());
						iWriter.write(".xsd \">");
					}
					// Elements only
					for (int i = 0; i < _classDefSet.getCount(); i++)
					{
						ClassDef classDef = _classDefSet.getItem(i);
						classDef.marshall(iWriter, false);
					}
					iWriter.write("</q:");
					iWriter.write(getXmlEncodedName());
					iWriter.write('>');
				}
			}
			_classDefSet.deleteInstanceHashtable();
		}

		[JavaThrownExceptions("1;java/io/IOException;")]
		private void appendSchema(Writer iWriter)
		{
			iWriter.write("<xs:schema id=\"");
			iWriter.write(getXmlEncodedName());
			iWriter.write("\" xmlns=\"");
			iWriter.write(NSREPLICA);
			iWriter.write(':');
			iWriter.write(getXmlEncodedName());
			iWriter.write("\" ");
			// targetNamespace must be present because xmlns cannot be defined because xmlns would be overidden when instances are defined
			iWriter.write("targetNamespace=\"");
			iWriter.write(NSREPLICA);
			iWriter.write(':');
			iWriter.write(getXmlEncodedName());
			iWriter.write("\" ");
			iWriter.write("xmlns:xs=\"");
			iWriter.write("http://www.w3.org/2001/XMLSchema");
			iWriter.write("\" xmlns:xsi=\"");
			iWriter.write("http://www.w3.org/2001/XMLSchema-instance");
			iWriter.write("\" xmlns:ds=\"");
			iWriter.write(NSPROPERTIES);
			iWriter.write("\" attributeFormDefault=\"qualified\" elementFormDefault=\"qualified\">");

			iWriter.write("<xs:element name=\"");
			iWriter.write(getXmlEncodedName());
			iWriter.write("\" type=\"");
			iWriter.write(getXmlEncodedName());
			iWriter.write("\">");
			// write keys
			_classDefSet.marshallKeys(iWriter);
			iWriter.write("</xs:element>");

			iWriter.write("<xs:complexType name=\"");
			iWriter.write(getXmlEncodedName());
			iWriter.write("\">");
			// The base element writes its own content inside the complexType, before the sequence
			// of class elements.
			base.marshall(iWriter);
			iWriter.write("<xs:sequence maxOccurs=\"unbounded\">");
			_classDefSet.marshallElements(iWriter);
			iWriter.write("</xs:sequence>");
			iWriter.write("</xs:complexType>");
			// The complex types of the classes come after the Replica type, still inside
			// xs:schema.
			_classDefSet.marshallComplexTypes(iWriter);
			iWriter.write("</xs:schema>");
		}

		/// <summary>
		/// Returns a String representing the state of this instance usefull for
		/// debugging </summary>
		/// <returns> a string describing the state of this instance </returns>
		public override string ToString()
		{
			StringBuffer sb = new StringBuffer();
			sb.append("Replica ").append(base.ToString()).append(" ").append(_classDefSet);
			return sb.ToString();
		}

		public override bool isEqual(object anotherObject)
		{
			if (anotherObject == null || !(anotherObject is Replica))
			{
				return false;
			}
			Replica replica = (Replica) anotherObject;
			// Equality covers the class sets only. The name and the properties are not compared.
			return _classDefSet.isEqual(replica._classDefSet);
		}

		[JavaFlags(12)]
		public static File getAbsoluteFile(string iFileName, ReplicaParser iReplicaParser)
		{
			if (_schemaLocation == null)
			{
				// Names that contain a path separator, or that do not end in ".xsd", are used as
				// given and are never searched for.
				if (StringImpl.indexOf(iFileName,'\\') != -1 || StringImpl.indexOf(iFileName,'/') != -1 || (!StringImpl.endsWith(StringImpl.toLowerCase(iFileName),".xsd")))
				{
					return new File(iFileName);
				}
				else
				{
					CATSession session = CATSession.getCurrentSession();
					if (session != null)
					{
						CATEnvironment env = session.getEnv();
						if (env != null)
						{
							//CATInstallPath environment variable
							string installPath = env.getValue("CATInstallPath", null);

							if (installPath != null)
							{
								//file searched relative to CATInstallPath
								StringBuffer filePath = new StringBuffer();
								filePath.append("resources").append(File.separatorChar).append("xsd")
									.append(File.separatorChar);
								filePath.append(iFileName);
								string relativeFile = filePath.ToString();
								File externalXsd = CATUtilities.searchFile(installPath, relativeFile);
								if (externalXsd != null && externalXsd.exists())
								{
									// The parser is told about the external XSD only when it was
									// found under the install path.
									iReplicaParser.setExternalXsd(iFileName);
									return externalXsd;
								}
							}
						}
					}
					return new File(iFileName);
				}
			}
			else
			{
				// Each path-separated entry is tried in order, and the first existing file wins.
				// If none exists, the bare name is used.
				StringTokenizer tok = new StringTokenizer(_schemaLocation, File.pathSeparator);
				while (tok.hasMoreTokens())
				{
					File retour = new File(tok.nextToken() + File.separator + iFileName);
					if (retour.exists())
					{
						return retour;
					}
				}
				return new File(iFileName);
			}
		}

		/// <summary>
		/// Reads the object from the stream.
		/// </summary>
		/// <param name="iStream"> the stream containing the object
		/// </param>
		/// <exception cref="IOException"> an IO Error occured. </exception>
		[JavaThrownExceptions("1;java/io/IOException;")]
		public override void readObject(ObjectInputStream iStream)
		{
			base.readObject(iStream);
			// Reading a Replica overwrites the static settings shared by every Replica in the
			// process.
			_schemaLocation = __n214b0f1c28eed475ce67c68b.genCastToString(iStream.readObject());
			bFastParser = iStream.readBoolean();
			bXsdCache = iStream.readBoolean();
			bValidateXml = iStream.readBoolean();
			_nullInstance = (NullInstance)iStream.readObject();
			_classDefSet = (ClassDefSet) iStream.readObject();
			_runtimeViewXsd = __n214b0f1c28eed475ce67c68b.genCastToString(iStream.readObject());
		}

		/// <summary>
		/// Writes the object to the stream.
		/// </summary>
		/// <param name="oStream"> the stream that will contain the current object
		/// </param>
		/// <exception cref="IOException"> an IO Error occured.
		/// </exception>
		[JavaThrownExceptions("1;java/io/IOException;")]
		public override void writeObject(ObjectOutputStream oStream)
		{
			// The field order must match readObject exactly, because nothing in the stream labels
			// the fields.
			base.writeObject(oStream);
			oStream.writeObject(_schemaLocation);
			oStream.writeBoolean(bFastParser);
			oStream.writeBoolean(bXsdCache);
			oStream.writeBoolean(bValidateXml);
			oStream.writeObject(_nullInstance);
			oStream.writeObject(_classDefSet);
			oStream.writeObject(_runtimeViewXsd);
		}

		/// <summary>
		/// For unserialization
		/// </summary>
		[JavaFlags(4)]
		public Replica() : base()
		{
			_classDefSet = new ClassDefSet(this);
			_nullInstance = new NullInstance();
		}

		/// <summary>
		/// Check if the replica has a Runtime View attached to it
		/// </summary>
		/// <returns> true if a runtime view has been set on the replica </returns>
		public virtual bool isRuntimeViewDefined()
		{
			return (_runtimeViewXsd != null);
		}

		//------------------------------------------------------------------------------
		// Set hidden methods
		//------------------------------------------------------------------------------

		/// <summary>
		/// Set The Runtime View Xsd ignoring all checks
		/// </summary>
		[JavaFlags(4)]
		public virtual void setRuntimeView(string iXsd)
		{
			_runtimeViewXsd = iXsd;
		}

		//------------------------------------------------------------------------------
		// Get Hidden methods
		//------------------------------------------------------------------------------

		/// <summary>
		/// Return The Runtime View xsd attached to replica
		/// </summary>
		/// <returns> null if no Runtime View is attached
		///  </returns>
		[JavaFlags(4)]
		public virtual string getRuntimeView()
		{
			return _runtimeViewXsd;
		}

		/// <summary>
		/// Remove the Runtime View references: the Replica will become an Object Model
		/// This allows to change the Runtime View on the fly for a specific instance
		/// </summary>
		[JavaFlags(4)]
		public virtual void clearRuntimeViewReference()
		{
			_runtimeViewXsd = null;
		}

		/// <summary>
		/// Set the specified Documentation string
		/// Used in resolveDocumentation
		/// </summary>
		[JavaFlags(4)]
		public virtual void setDocumentation(string documentation)
		{
			_documentation = documentation;
		}
		/// <summary>
		/// Get the current documentation
		/// Used in resolveDocumentation
		/// </summary>
		public virtual string getDocumentation()
		{
			return _documentation;
		}
	}

}
