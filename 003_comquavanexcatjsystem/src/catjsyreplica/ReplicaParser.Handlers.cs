/*
 * Builds a replica from schema tags and then fills instances of it from data tags, using two
 * families of nested handlers. Schema handlers derived from GenericObject sit on
 * xml.schemaObjectStack. When one meets a tag it does not own, forward pushes a child handler.
 * That child consumes tags until its depth returns to zero, then backward pops it and gives its
 * result (PropertyField, Property[], AttributeDef, ClassDef, or the ReplicaObject itself) to the
 * handler below. ReplicaSchemaObject is the root and assembles the Replica plus "parent child"
 * subclass pairs. Data handlers use a GenericDataStack the same way: ReplicaData maps a class tag
 * to an InstanceData, and each nested instance tag pushes another InstanceData that shares the id,
 * ref and class tables.
 */
using System;
using com.ms.vjsharp.lang;
using com.ms.vjsharp.cor;
using com.quavanex.catjsystem.catjsytransaction;
using com.quavanex.catjsystem.catjsyxmlparser;
namespace com.quavanex.catjsystem.catjsyreplica
{
	[JavaInterfaces("1;com/quavanex/catjsystem/catjsyxmlparser/ISaxParser;")]
	public partial class ReplicaParser : com.quavanex.catjsystem.catjsyxmlparser.ISaxParser
	{
		[JavaFlags(1068)]
		[System.Runtime.InteropServices.ComVisible(true)]
		private abstract partial class GenericObject
		{
			/// <summary>
			/// Nesting of the tags this handler has received and not yet seen end.
			/// </summary>
			public int _depth;
			/// <summary>
			/// Filled by a PropertyCollectionObject constructed with this handler as its target,
			/// and read when the handler builds its result.
			/// </summary>
			public System.String _documentation;
			/// <exception type="com.quavanex.catjsystem.catjsyxmlparser.ParserException"></exception>
			public abstract void startElement(int iSchemaToken, com.quavanex.catjsystem.catjsyxmlparser.ParserAttributes iAttributes, com.quavanex.catjsystem.catjsyreplica.ReplicaParser.Xml xml);
			/// <exception type="com.quavanex.catjsystem.catjsyxmlparser.ParserException"></exception>
			public abstract void endElement(com.quavanex.catjsystem.catjsyreplica.ReplicaParser.Xml xml);
			/// <summary>
			/// Receives the result of a handler this one forwarded to.
			/// </summary>
			public abstract void addChildObject(System.Object iChild);
			/// <summary>
			/// The default ignores character data; handlers that collect text override it. Each
			/// call gets one chunk as an array, offset and length.
			/// </summary>
			public virtual void setValue(char[] ch, int start, int length)
			{
				return;
			}
			/// <exception type="com.quavanex.catjsystem.catjsyxmlparser.ParserException"></exception>
			public virtual void forward(com.quavanex.catjsystem.catjsyreplica.ReplicaParser.GenericObject iGenericObject, int iSchemaToken, com.quavanex.catjsystem.catjsyxmlparser.ParserAttributes iAttributes, com.quavanex.catjsystem.catjsyreplica.ReplicaParser.Xml xml)
			{
				// The child is pushed before its startElement so that every later tag of this
				// subtree reaches it. It receives the opening tag itself, so its depth starts at
				// 1.
				xml.schemaObjectStack.push(iGenericObject);
				iGenericObject.startElement(iSchemaToken, iAttributes, xml);
				// This handler already counted the forwarded tag in its own startElement, but the
				// tag's end will go to the child. The count is undone here so this handler's depth
				// matches the tags whose end it will actually see.
				_depth--;
			}
			public virtual void backward(System.Object iResult, com.quavanex.catjsystem.catjsyreplica.ReplicaParser.Xml xml)
			{
				// The finishing handler must be on top. After the pop, the handler below receives
				// the result, and its endElement is not called for this closing tag.
				xml.schemaObjectStack.pop();
				xml.schemaObjectStack.peek().addChildObject(iResult);
			}
			public virtual System.String getDocumentation()
			{
				return _documentation;
			}
			[JavaFlags(4)]
			public GenericObject()
			{
			}
			[JavaFlags(4227077)]
			/// <exception type="java.lang.CloneNotSupportedException"></exception>
			public virtual System.Object MemberwiseClone()
			{
				ObjectImpl.clone(this);
				return base.MemberwiseClone();
			}
			[JavaFlags(4227073)]
			public override System.String ToString()
			{
				return ObjectImpl.jloToString(this);
			}
		}
		[System.Runtime.InteropServices.ComVisible(true)]
		[JavaFlags(42)]
		private partial class PropertyFieldObject : ReplicaParser.GenericObject
		{
			/// <summary>
			/// Builds one PropertyField. Depth 1 is the field tag and depth 2 a value tag, whose
			/// text setValue collects.
			/// </summary>
			public System.String _name;
			public ValueType _type;
			public System.Object _value;
			/// <summary>
			/// Only the text "true", in any letter case, makes the field multi-valued; any other
			/// value leaves it false.
			/// </summary>
			public bool _multiValuated;
			/// <summary>
			/// True once text has been read inside the current value tag, so later chunks extend
			/// that value instead of starting a new one. Each value start tag resets it.
			/// </summary>
			private bool _inValueText;
			/// <exception type="com.quavanex.catjsystem.catjsyxmlparser.ParserException"></exception>
			public override void startElement(int iSchemaToken, com.quavanex.catjsystem.catjsyxmlparser.ParserAttributes iAttributes, com.quavanex.catjsystem.catjsyreplica.ReplicaParser.Xml xml)
			{
				_depth++;
				// Depth 1 is the tag forwarded by PropertyObject and must be the field tag. Every
				// deeper tag, at any level, must be a value tag, and opening one clears
				// _inValueText so its text starts a new value.
				if (_depth == 1)
				{
					if (iSchemaToken != SC_FIELD)
						throw new com.quavanex.catjsystem.catjsyxmlparser.ParserException("expecting \"field\" tag");
					for (int i = 0; i < iAttributes.getLength(); i++)
					{
						if (StringImpl.equals(iAttributes.getQName(i), SC_NAME))
							_name = iAttributes.getValue(i);
						else if (StringImpl.equals(iAttributes.getQName(i), SC_TYPE))
						{
							System.String typeName = iAttributes.getValue(i);
							// The type must start with the schema prefix, which is stripped before
							// the lookup. For example, with prefix "xs:" the type "xs:int" is
							// looked up as "int".
							if (!StringImpl.startsWith(typeName, xml.schemaPrefix))
								throw new com.quavanex.catjsystem.catjsyxmlparser.ParserException("Invalid prefix in attribute type");
							_type = ValueType.getValueTypeFromXsd(StringImpl.substring(typeName, StringImpl.length(xml.schemaPrefix)));
						}
						else if (StringImpl.equals(iAttributes.getQName(i), "multiValuated"))
							_multiValuated = StringImpl.equalsIgnoreCase("true", iAttributes.getValue(i));
					}
				}
				else if (iSchemaToken != SC_FIELDVALUE)
					throw new com.quavanex.catjsystem.catjsyxmlparser.ParserException("expecting \"value\" tag");
				else
					_inValueText = false;
			}
			public override void endElement(com.quavanex.catjsystem.catjsyreplica.ReplicaParser.Xml xml)
			{
				_depth--;
				// Depth back at 0 means the field tag itself has closed.
				if (_depth == 0)
				{
					PropertyField field = new PropertyField(_name, _type, _multiValuated);
					if (_multiValuated)
					{
						// With no value tags at all, the field is still converted, from an empty
						// array rather than from null.
						java.util.Vector vectorOfStrings = _value != null ? ((java.util.Vector) _value) : new java.util.Vector();
						System.String[] listOfStrings = new System.String[vectorOfStrings.size()];
						if (listOfStrings.Length > 0)
							vectorOfStrings.copyInto(listOfStrings);
						_value = _type.getObjectFromStrings(listOfStrings);
					}
					else
					{
						// In the single-valued case, _value holds the joined text, or null when no
						// value text was read. The type converts it either way.
						_value = _type.getObjectFromString((System.String) _value);
					}
					// A null conversion result leaves the field without a value.
					if (_value != null)
						field.setValue(_value);
					_name = null;
					_type = null;
					_value = null;
					// The field goes to the PropertyObject below, which appends it to its _fields.
					backward(field, xml);
				}
			}
			/// <summary>
			/// Field handlers forward nothing, so no child result ever arrives here.
			/// </summary>
			public override void addChildObject(System.Object iChild)
			{
			}
			public override void setValue(char[] ch, int start, int length)
			{
				// Only text directly inside a value tag counts; text between value tags or beside
				// them is ignored.
				if (_depth == 2)
				{
					// A value whose text comes in several chunks, e.g. around a CDATA section, is
					// joined into one string.
					System.String text = StringImpl.createString(ch, start, length);
					// Example for a multi-valued field: chunks "a" and "b" inside one value tag,
					// then "c" in the next, give the vector ["ab", "c"].
					if (_multiValuated)
					{
						if (_value == null)
							_value = new java.util.Vector();
						java.util.Vector values = (java.util.Vector) _value;
						if (_inValueText)
							values.setElementAt((System.String) values.elementAt(values.size() - 1) + text, values.size() - 1);
						else
							values.addElement(text);
					}
					else
						_value = _inValueText ? (System.String) _value + text : text;
					// Marks that the current value tag has text, so the next chunk is appended
					// rather than added as a new value.
					_inValueText = true;
				}
			}
			[JavaFlags(2)]
			public PropertyFieldObject()
			{
			}
		}
		[System.Runtime.InteropServices.ComVisible(true)]
		[JavaFlags(42)]
		private partial class PropertyObject : ReplicaParser.GenericObject
		{
			/// <summary>
			/// Builds a Property from a property tag. Each field tag inside it goes to a new
			/// PropertyFieldObject, whose PropertyField comes back through addChildObject.
			/// </summary>
			public System.String _name;
			public java.util.Vector _fields;
			/// <exception type="com.quavanex.catjsystem.catjsyxmlparser.ParserException"></exception>
			public override void startElement(int iSchemaToken, com.quavanex.catjsystem.catjsyxmlparser.ParserAttributes iAttributes, com.quavanex.catjsystem.catjsyreplica.ReplicaParser.Xml xml)
			{
				_depth++;
				// The property tag is the one forwarded by PropertyCollectionObject. _fields is
				// created here, so fields can only arrive after it. Tags other than property and
				// field only change the depth.
				if (iSchemaToken == SC_PROPERTY)
				{
					_fields = new java.util.Vector();
					for (int i = 0; i < iAttributes.getLength(); i++)
					{
						if (StringImpl.equals(iAttributes.getQName(i), SC_NAME))
							_name = iAttributes.getValue(i);
					}
				}
				else if (iSchemaToken == SC_FIELD)
					forward(new ReplicaParser.PropertyFieldObject(), iSchemaToken, iAttributes, xml);
			}
			public override void endElement(com.quavanex.catjsystem.catjsyreplica.ReplicaParser.Xml xml)
			{
				_depth--;
				if (_depth == 0)
				{
					// Fields are added to the Property in document order.
					Property property = new Property(_name);
					java.util.Enumeration enumOfFields = _fields.elements();
					while (enumOfFields.hasMoreElements())
					{
						PropertyField field = (PropertyField) enumOfFields.nextElement();
						property.addField(field);
					}
					_name = null;
					_fields = null;
					// The Property goes to the PropertyCollectionObject below.
					backward(property, xml);
				}
			}
			public override void addChildObject(System.Object iChild)
			{
				// Receives the PropertyField of each forwarded field tag.
				_fields.addElement(iChild);
			}
			[JavaFlags(2)]
			public PropertyObject()
			{
			}
		}
		[System.Runtime.InteropServices.ComVisible(true)]
		[JavaFlags(42)]
		private partial class PropertyCollectionObject : ReplicaParser.GenericObject
		{
			/// <summary>
			/// Properties returned by PropertyObject children, in document order.
			/// </summary>
			public java.util.Vector _properties;
			/// <summary>
			/// The handler whose documentation the text of a documentation tag becomes.
			/// </summary>
			public com.quavanex.catjsystem.catjsyreplica.ReplicaParser.GenericObject _toDocument;
			/// <summary>
			/// Set by a tag with token 11. The next non-empty text chunk then becomes the target's
			/// documentation.
			/// </summary>
			public bool _inDocumentation;
			[JavaFlags(0)]
			public PropertyCollectionObject(com.quavanex.catjsystem.catjsyreplica.ReplicaParser.GenericObject toDocument)
			{
				// The target may be null, in which case no documentation is captured.
				_properties = new java.util.Vector();
				_toDocument = toDocument;
			}
			/// <exception type="com.quavanex.catjsystem.catjsyxmlparser.ParserException"></exception>
			public override void startElement(int iSchemaToken, com.quavanex.catjsystem.catjsyxmlparser.ParserAttributes iAttributes, com.quavanex.catjsystem.catjsyreplica.ReplicaParser.Xml xml)
			{
				_depth++;
				// A property tag is forwarded to a new PropertyObject. Token 11 only arms
				// documentation capture, and any other tag only changes the depth.
				if (iSchemaToken == SC_PROPERTY)
					forward(new ReplicaParser.PropertyObject(), iSchemaToken, iAttributes, xml);
				else if (iSchemaToken == 11)
					_inDocumentation = true;
			}
			public override void endElement(com.quavanex.catjsystem.catjsyreplica.ReplicaParser.Xml xml)
			{
				_depth--;
				if (_depth == 0)
				{
					// The result is a Property array, empty when no property tag was read. Parents
					// recognise it by its array type.
					Property[] properties = new Property[_properties.size()];
					if (properties.Length > 0)
						_properties.copyInto(properties);
					_properties = null;
					backward(properties, xml);
				}
			}
			public override void addChildObject(System.Object iChild)
			{
				_properties.addElement(iChild);
			}
			public override void setValue(char[] ch, int start, int length)
			{
				// Documentation is taken at most once: after the first non-empty chunk that
				// follows token 11, _toDocument is cleared and later text is ignored. Empty chunks
				// leave capture armed, and only that one chunk is stored.
				if (_toDocument != null)
				{
					if (length > 0)
					{
						if (_inDocumentation)
						{
							_toDocument._documentation = StringImpl.createString(ch, start, length);
							_inDocumentation = false;
							_toDocument = null;
						}
					}
				}
			}
		}
		[System.Runtime.InteropServices.ComVisible(true)]
		[JavaFlags(44)]
		private partial class AttributeDefObject : ReplicaParser.GenericObject
		{
			/// <summary>
			/// Builds an AttributeDef. Token 12 supplies the name, type and maxOccurs, token 33 a
			/// base type, and token 26 a length. Token 3 marks a composed relationship, and token 2
			/// opens a property collection documenting this attribute.
			/// </summary>
			public System.String _name;
			public AttributeType _type;
			/// <summary>
			/// -1 stands for no length. It is passed to setLength as it is, while the copying code
			/// elsewhere skips -1.
			/// </summary>
			public int _length = - 1;
			public bool _multiValuated;
			public bool _compositionMode;
			public Property[] _properties;
			/// <exception type="com.quavanex.catjsystem.catjsyxmlparser.ParserException"></exception>
			public override void startElement(int iSchemaToken, com.quavanex.catjsystem.catjsyxmlparser.ParserAttributes iAttributes, com.quavanex.catjsystem.catjsyreplica.ReplicaParser.Xml xml)
			{
				_depth++;
				if (iSchemaToken == 12)
				{
					for (int i = 0; i < iAttributes.getLength(); i++)
					{
						if (StringImpl.equals(iAttributes.getQName(i), SC_NAME))
							_name = Util.decodeName(iAttributes.getValue(i));
						else if (StringImpl.equals(iAttributes.getQName(i), SC_TYPE))
						{
							System.String typeName = iAttributes.getValue(i);
							if (!StringImpl.startsWith(typeName, xml.schemaPrefix))
								throw new com.quavanex.catjsystem.catjsyxmlparser.ParserException("Invalid prefix in attribute type");
							_type = AttributeType.getAttributeTypeFromXsd(StringImpl.substring(typeName, StringImpl.length(xml.schemaPrefix)));
							// A type attribute resets any length read earlier.
							_length = - 1;
						}
						else if (StringImpl.equals(iAttributes.getQName(i), SC_MAXOCCURS))
							_multiValuated = StringImpl.equals(iAttributes.getValue(i), SC_UNBOUNDED);
					}
				}
				else if (iSchemaToken == 33)
				{
					for (int i = 0; i < iAttributes.getLength(); i++)
					{
						if (StringImpl.equals(iAttributes.getQName(i), SC_BASE))
						{
							System.String typeName = iAttributes.getValue(i);
							if (!StringImpl.startsWith(typeName, xml.schemaPrefix))
								throw new com.quavanex.catjsystem.catjsyxmlparser.ParserException("Invalid prefix in attribute type");
							// This uses the same prefix rule as the type attribute. The type read
							// last wins.
							_type = AttributeType.getAttributeTypeFromXsd(StringImpl.substring(typeName, StringImpl.length(xml.schemaPrefix)));
						}
					}
				}
				else if (iSchemaToken == 26)
				{
					for (int i = 0; i < iAttributes.getLength(); i++)
					{
						if (StringImpl.equals(iAttributes.getQName(i), SC_VALUE))
							_length = java.lang.Integer.parseInt(iAttributes.getValue(i));
					}
				}
				else if (iSchemaToken == 3)
				{
					// Token 3 overrides any earlier type and length and makes the attribute a
					// composed relationship.
					_type = AttributeType.Relationship;
					_length = - 1;
					_compositionMode = true;
				}
				else if (iSchemaToken == 2)
					forward(new ReplicaParser.PropertyCollectionObject(this), iSchemaToken, iAttributes, xml);
			}
			public override void endElement(com.quavanex.catjsystem.catjsyreplica.ReplicaParser.Xml xml)
			{
				_depth--;
				if (_depth == 0)
				{
					// The properties read are merged over those the new AttributeDef already
					// holds. The documentation is the one a forwarded property collection wrote
					// into this handler.
					AttributeDef attrDef = new AttributeDef(_name, _type);
					attrDef.setLength(_length);
					attrDef.setMultiValuation(_multiValuated);
					attrDef.setCompositionMode(_compositionMode);
					attrDef.setDocumentation(_documentation);
					if (_properties != null)
						ReplicaParser.setProperties(attrDef, mergeProperties(attrDef.getProperties(), _properties));
					_name = null;
					_type = null;
					backward(attrDef, xml);
				}
			}
			public override void addChildObject(System.Object iChild)
			{
				// Only property arrays are kept. Any other child result is dropped, and a second
				// array replaces the first.
				if (iChild is Property[])
					_properties = (Property[]) iChild;
			}
			[JavaFlags(4)]
			public AttributeDefObject()
			{
			}
		}
		[System.Runtime.InteropServices.ComVisible(true)]
		[JavaFlags(44)]
		private partial class ClassDefObject : ReplicaParser.GenericObject
		{
			public ClassDef _classDef;
			public java.util.Vector _subclasses;
			public java.util.Hashtable _referencedReplicas;
			/// <summary>
			/// Both collections are shared with ReplicaSchemaObject, so pairs added here are
			/// returned by its getSubClasses.
			/// </summary>
			public ClassDefObject(java.util.Vector iSubClasses, java.util.Hashtable iReferencedReplicas)
			{
				_subclasses = iSubClasses;
				_referencedReplicas = iReferencedReplicas;
			}
			/// <exception type="com.quavanex.catjsystem.catjsyxmlparser.ParserException"></exception>
			public override void startElement(int iSchemaToken, com.quavanex.catjsystem.catjsyxmlparser.ParserAttributes iAttributes, com.quavanex.catjsystem.catjsyreplica.ReplicaParser.Xml xml)
			{
				_depth++;
				if (iSchemaToken == 10)
				{
					// Only the first token-10 tag with a name creates the ClassDef; later token-10
					// tags only change the depth. If a keyref read earlier maps this class to a
					// parent, a pair is queued. For example, "Car" mapped to "Vehicle" gives
					// "Vehicle Car".
					if (_classDef == null)
					{
						for (int i = 0; i < iAttributes.getLength(); i++)
						{
							if (StringImpl.equals(iAttributes.getQName(i), SC_NAME))
							{
								_classDef = new ClassDef(Util.decodeName(iAttributes.getValue(i)));
								System.String theFatherClass = (System.String) xml.schemaKeyrefs.get((System.Object) _classDef.getName());
								if (theFatherClass != null)
									_subclasses.addElement(theFatherClass + ' ' + _classDef.getName());
								break;
							}
						}
					}
				}
				else if (iSchemaToken == 12)
					forward(new ReplicaParser.AttributeDefObject(), iSchemaToken, iAttributes, xml);
				else if (iSchemaToken == 14)
				{
					// Token 14 extends one class of a referenced replica. The base must look like
					// prefix:name, and the prefix must resolve through xml.namespaces to a
					// namespace under which a replica was referenced.
					System.String baseName = null;
					for (int i = 0; i < iAttributes.getLength(); i++)
					{
						if (StringImpl.equals(iAttributes.getQName(i), SC_BASE))
							baseName = iAttributes.getValue(i);
					}
					if (baseName == null)
						throw new com.quavanex.catjsystem.catjsyxmlparser.ParserException("base ClassDef not defined");
					// 58 is the character code of ':'.
					int indexOfColon = StringImpl.indexOf(baseName, 58);
					if (indexOfColon == - 1)
						throw new com.quavanex.catjsystem.catjsyxmlparser.ParserException("base ClassDef must be qualified");
					System.String targetNamespace = (System.String) xml.namespaces.get((System.Object) StringImpl.substring(baseName, 0, indexOfColon));
					if (targetNamespace == null)
						throw new com.quavanex.catjsystem.catjsyxmlparser.ParserException("namespace not defined");
					Replica anExtendedReplica = (Replica) _referencedReplicas.get((System.Object) targetNamespace);
					if (anExtendedReplica == null)
						throw new com.quavanex.catjsystem.catjsyxmlparser.ParserException("extended replica not found");
					ClassDefSet classDefs = anExtendedReplica.getClasses();
					// The local part is decoded before class names are compared. If no class
					// matches, nothing is copied and no error is raised.
					baseName = Util.decodeName(StringImpl.substring(baseName, indexOfColon + 1));
					for (int i = 0; i < classDefs.getCount(); i++)
					{
						if (StringImpl.equals(classDefs.getItem(i).getName(), baseName))
						{
							ClassDef extendedClassDef = (ClassDef) classDefs.getItem(i);
							// If the base class itself extends another class, a pair linking that
							// grandparent to this class is queued.
							if (extendedClassDef.isAnExtension())
								_subclasses.addElement(extendedClassDef.getExtendedClassDef().getName() + ' ' + _classDef.getName());
							// This relies on the class name having been read first. Properties are
							// copied from the base, and each AttributeDef is rebuilt with the
							// base's name, type, multi-valuation, composition, length and merged
							// properties.
							ReplicaParser.setProperties(_classDef, extendedClassDef.getProperties());
							AttributeDefList attrDefs = extendedClassDef.getAttributes();
							for (int j = 0; j < attrDefs.getCount(); j++)
							{
								AttributeDef attrDef = (AttributeDef) attrDefs.getItem(j);
								AttributeDef attrDefCopy = new AttributeDef(attrDef.getName(), attrDef.getAttributeType());
								if (attrDef.isMultiValuated())
									attrDefCopy.setMultiValuation(true);
								if (attrDef.isCompositionMode())
									attrDefCopy.setCompositionMode(true);
								// A length of -1 means none, so it is not copied.
								if (attrDef.getLength() != - 1)
									attrDefCopy.setLength(attrDef.getLength());
								ReplicaParser.setProperties(attrDefCopy, mergeProperties(attrDefCopy.getProperties(), attrDef.getProperties()));
								_classDef.getAttributes().add(attrDefCopy);
							}
							break;
						}
					}
				}
				else if (iSchemaToken == 2)
					forward(new ReplicaParser.PropertyCollectionObject(this), iSchemaToken, iAttributes, xml);
			}
			public override void endElement(com.quavanex.catjsystem.catjsyreplica.ReplicaParser.Xml xml)
			{
				_depth--;
				if (_depth == 0)
				{
					// Documentation comes from a property collection forwarded with this handler
					// as its target.
					_classDef.setDocumentation(_documentation);
					backward(_classDef, xml);
				}
			}
			public override void addChildObject(System.Object iChild)
			{
				// A property array is merged into the class's properties. Any other child result
				// is treated as an AttributeDef and appended in document order.
				if (iChild is Property[])
				{
					Property[] properties = (Property[]) iChild;
					ReplicaParser.setProperties(_classDef, mergeProperties(_classDef.getProperties(), properties));
				}
				else
					_classDef.getAttributes().add((AttributeDef) iChild);
			}
		}
		[System.Runtime.InteropServices.ComVisible(true)]
		[JavaFlags(42)]
		private partial class ReplicaObject : ReplicaParser.GenericObject
		{
			/// <summary>
			/// Classes copied from the replicas this one extends or imports from.
			/// </summary>
			public java.util.Vector _importedClassDefs;
			/// <summary>
			/// Shared with ReplicaSchemaObject, and receives "parent child" pairs found while
			/// copying classes.
			/// </summary>
			public java.util.Vector _subclasses;
			public java.util.Hashtable _referencedReplicas;
			public System.String _name;
			/// <summary>
			/// Names of the classes of the replica, in the order of its sequence.
			/// </summary>
			public java.util.Vector _classes;
			public Property[] _properties;
			/// <summary>
			/// The imported list is ReplicaSchemaObject's _classes, so copies made here sit among
			/// the parsed ClassDefs that names are later matched against.
			/// </summary>
			public ReplicaObject(java.util.Vector iImportedClassDefs, java.util.Vector iSubClasses, java.util.Hashtable iReferencedReplicas)
			{
				_importedClassDefs = iImportedClassDefs;
				_subclasses = iSubClasses;
				_referencedReplicas = iReferencedReplicas;
			}
			/// <exception type="com.quavanex.catjsystem.catjsyxmlparser.ParserException"></exception>
			public override void startElement(int iSchemaToken, com.quavanex.catjsystem.catjsyxmlparser.ParserAttributes iAttributes, com.quavanex.catjsystem.catjsyreplica.ReplicaParser.Xml xml)
			{
				_depth++;
				if (iSchemaToken == 10)
				{
					// Only the outermost token-10 tag names the replica and creates the class-name
					// list, which later token-14 and token-12 tags append to.
					if (_depth == 1)
					{
						for (int i = 0; i < iAttributes.getLength(); i++)
						{
							if (StringImpl.equals(iAttributes.getQName(i), SC_NAME))
							{
								_name = Util.decodeName(iAttributes.getValue(i));
								_classes = new java.util.Vector();
								break;
							}
						}
					}
				}
				else if (iSchemaToken == 14)
				{
					// Token 14 extends a whole replica. The base must be qualified, its prefix
					// must resolve to a referenced replica, and that replica's name must equal the
					// undecoded local part.
					System.String baseName = null;
					for (int i = 0; i < iAttributes.getLength(); i++)
					{
						if (StringImpl.equals(iAttributes.getQName(i), SC_BASE))
							baseName = iAttributes.getValue(i);
					}
					if (baseName == null)
						throw new com.quavanex.catjsystem.catjsyxmlparser.ParserException("base Replica not defined");
					int indexOfColon = StringImpl.indexOf(baseName, 58);
					if (indexOfColon == - 1)
						throw new com.quavanex.catjsystem.catjsyxmlparser.ParserException("base Replica must be qualified");
					System.String targetNamespace = (System.String) xml.namespaces.get((System.Object) StringImpl.substring(baseName, 0, indexOfColon));
					if (targetNamespace == null)
						throw new com.quavanex.catjsystem.catjsyxmlparser.ParserException("namespace not defined");
					Replica anExtendedReplica = (Replica) _referencedReplicas.get((System.Object) targetNamespace);
					if (anExtendedReplica == null)
						throw new com.quavanex.catjsystem.catjsyxmlparser.ParserException("extended replica not found");
					if (!StringImpl.equals(anExtendedReplica.getName(), StringImpl.substring(baseName, indexOfColon + 1)))
						throw new com.quavanex.catjsystem.catjsyxmlparser.ParserException("extended replica not found");
					ClassDefSet classDefs = anExtendedReplica.getClasses();
					for (int i = 0; i < classDefs.getCount(); i++)
					{
						ClassDef classDef = classDefs.getItem(i);
						ClassDef classDefCopy = new ClassDef(classDef.getName());
						if (classDef.isAnExtension())
							_subclasses.addElement(classDef.getExtendedClassDef().getName() + ' ' + classDefCopy.getName());
						ReplicaParser.setProperties(classDefCopy, classDef.getProperties());
						AttributeDefList attrDefs = classDef.getAttributes();
						for (int j = 0; j < attrDefs.getCount(); j++)
						{
							AttributeDef attrDef = attrDefs.getItem(j);
							AttributeDef attrDefCopy = new AttributeDef(attrDef.getName(), attrDef.getAttributeType());
							if (attrDef.isMultiValuated())
								attrDefCopy.setMultiValuation(true);
							if (attrDef.isCompositionMode())
								attrDefCopy.setCompositionMode(true);
							if (attrDef.getLength() != - 1)
								attrDefCopy.setLength(attrDef.getLength());
							ReplicaParser.setProperties(attrDefCopy, mergeProperties(attrDefCopy.getProperties(), attrDef.getProperties()));
							classDefCopy.getAttributes().add(attrDefCopy);
						}
						// Every class of the extended replica is copied, and its name is listed,
						// in the order these tags are met.
						_importedClassDefs.addElement(classDefCopy);
						_classes.addElement(classDefCopy.getName());
					}
				}
				else if (iSchemaToken == 12)
				{
					// Each token-12 tag declares one class of the replica, and its decoded name is
					// listed in order. With no usable qualified type, only the name is recorded,
					// and it is later matched against ClassDefs parsed from complex types.
					System.String theClassName = null;
					for (int i = 0; i < iAttributes.getLength(); i++)
					{
						if (StringImpl.equals(iAttributes.getQName(i), SC_NAME))
						{
							theClassName = Util.decodeName(iAttributes.getValue(i));
							break;
						}
					}
					if (theClassName != null)
						_classes.addElement(theClassName);
					ClassDef theClassDef = null;
					for (int i = 0; i < iAttributes.getLength(); i++)
					{
						if (StringImpl.equals(iAttributes.getQName(i), SC_TYPE))
						{
							System.String typeName = iAttributes.getValue(i);
							int indexOfColon = StringImpl.indexOf(typeName, 58);
							if (indexOfColon != - 1)
							{
								System.String nsPrefix = StringImpl.substring(typeName, 0, indexOfColon);
								System.String localName = Util.decodeName(StringImpl.substring(typeName, indexOfColon + 1));
								System.String targetNamespace = (System.String) xml.namespaces.get((System.Object) nsPrefix);
								if (targetNamespace != null)
								{
									Replica anExtendedReplica = (Replica) _referencedReplicas.get((System.Object) targetNamespace);
									// The class is looked up by its decoded local name in the
									// replica referenced under that namespace.
									if (anExtendedReplica != null)
										theClassDef = anExtendedReplica.getClasses().getItem(localName);
								}
							}
							break;
						}
					}
					if (theClassDef != null)
					{
						ClassDef submittedClassDef = null;
						// When the imported class extends another, the parent is copied as a class
						// of its own and listed after the child's name. The new class is then
						// created as an extension of that copy. For example, "Car" typed
						// "ext:Car", whose Car extends Vehicle, lists ["Car", "Vehicle"] and
						// imports the Vehicle copy, then Car.
						if (theClassDef.isAnExtension())
						{
							ClassDef theExtendedClassDef = theClassDef.getExtendedClassDef();
							submittedClassDef = new ClassDef(theExtendedClassDef.getName());
							ReplicaParser.setProperties(submittedClassDef, theExtendedClassDef.getProperties());
							AttributeDefList extendedAttrDefs = theExtendedClassDef.getAttributes();
							for (int j = 0; j < extendedAttrDefs.getCount(); j++)
							{
								AttributeDef attrDef = extendedAttrDefs.getItem(j);
								AttributeDef attrDefCopy = new AttributeDef(attrDef.getName(), attrDef.getAttributeType());
								if (attrDef.isMultiValuated())
									attrDefCopy.setMultiValuation(true);
								if (attrDef.isCompositionMode())
									attrDefCopy.setCompositionMode(true);
								if (attrDef.getLength() != - 1)
									attrDefCopy.setLength(attrDef.getLength());
								ReplicaParser.setProperties(attrDefCopy, mergeProperties(attrDefCopy.getProperties(), attrDef.getProperties()));
								submittedClassDef.getAttributes().add(attrDefCopy);
							}
							_classes.addElement(submittedClassDef.getName());
							_importedClassDefs.addElement(submittedClassDef);
							submittedClassDef = new ClassDef(theClassName, submittedClassDef);
						}
						else 
							submittedClassDef = new ClassDef(theClassName);
						// The imported class's own properties and attributes are then copied onto
						// the new class.
						ReplicaParser.setProperties(submittedClassDef, theClassDef.getProperties());
						AttributeDefList theAttrDefs = theClassDef.getAttributes();
						for (int j = 0; j < theAttrDefs.getCount(); j++)
						{
							AttributeDef attrDef = theAttrDefs.getItem(j);
							AttributeDef attrDefCopy = new AttributeDef(attrDef.getName(), attrDef.getAttributeType());
							if (attrDef.isMultiValuated())
								attrDefCopy.setMultiValuation(true);
							if (attrDef.isCompositionMode())
								attrDefCopy.setCompositionMode(true);
							if (attrDef.getLength() != - 1)
								attrDefCopy.setLength(attrDef.getLength());
							ReplicaParser.setProperties(attrDefCopy, mergeProperties(attrDefCopy.getProperties(), attrDef.getProperties()));
							submittedClassDef.getAttributes().add(attrDefCopy);
						}
						_importedClassDefs.addElement(submittedClassDef);
					}
				}
				else if (iSchemaToken == 2)
					forward(new ReplicaParser.PropertyCollectionObject(this), iSchemaToken, iAttributes, xml);
			}
			public override void endElement(com.quavanex.catjsystem.catjsyreplica.ReplicaParser.Xml xml)
			{
				_depth--;
				if (_depth == 0)
					backward(this, xml);
			}
			public override void addChildObject(System.Object iChild)
			{
				// Any child result is cast to Property[], because the only child this handler
				// forwards is a property collection.
				_properties = (Property[]) iChild;
			}
			public virtual System.String getName()
			{
				return _name;
			}
			public virtual java.util.Enumeration getClasses()
			{
				// Enumerates class names, not ClassDefs.
				return _classes.elements();
			}
		}
		[System.Runtime.InteropServices.ComVisible(true)]
		[JavaFlags(42)]
		private partial class ReplicaSchemaObject : ReplicaParser.GenericObject
		{
			public Replica _replica;
			/// <summary>
			/// Set when the ReplicaObject for the replica's own complex type hands itself back.
			/// </summary>
			public ReplicaParser.ReplicaObject _replicaObject;
			/// <summary>
			/// Parsed and imported ClassDefs.
			/// </summary>
			public java.util.Vector _classes = new java.util.Vector();
			/// <summary>
			/// Encoded name of the replica, from the top-level element of the schema.
			/// </summary>
			public System.String _name;
			/// <summary>
			/// Merged with the ReplicaObject's properties at the end, with null counting as empty.
			/// </summary>
			public Property[] _properties;
			/// <summary>
			/// "parent child" pairs of class names, resolved once the whole document is read.
			/// </summary>
			public java.util.Vector _subclasses = new java.util.Vector();
			/// <summary>
			/// Imported replicas by namespace.
			/// </summary>
			public java.util.Hashtable _referencedReplicas = new java.util.Hashtable();
			/// <summary>
			/// The refer attribute of the keyref being read; null inside a key.
			/// </summary>
			public System.String _refer;
			/// <summary>
			/// Below the schema tag: the top-level element names the replica, and each top-level
			/// complexType is the replica's own type or a class. A keyref records that the class
			/// its selector names extends the class it refers to.
			/// </summary>
			/// <exception type="com.quavanex.catjsystem.catjsyxmlparser.ParserException"></exception>
			public override void startElement(int iSchemaToken, com.quavanex.catjsystem.catjsyxmlparser.ParserAttributes iAttributes, com.quavanex.catjsystem.catjsyreplica.ReplicaParser.Xml xml)
			{
				_depth++;
				// Depth 2 holds the children of the schema tag. The top-level element must come
				// before the complex types, since each complex type's raw name is compared to
				// _name when it opens: a match becomes the ReplicaObject and any other becomes a
				// ClassDefObject.
				if (_depth == 2 && iSchemaToken == 12)
					_name = getAttributeValue(iAttributes, SC_NAME);
				else if (_depth == 2 && iSchemaToken == 10)
				{
					if (StringImpl.equals(getAttributeValue(iAttributes, SC_NAME), _name))
						forward(new ReplicaParser.ReplicaObject(_classes, _subclasses, _referencedReplicas), iSchemaToken, iAttributes, xml);
					else
						forward(new ReplicaParser.ClassDefObject(_subclasses, _referencedReplicas), iSchemaToken, iAttributes, xml);
				}
				else if (iSchemaToken == 20)
					_refer = null;
				else if (iSchemaToken == 21)
					_refer = getAttributeValue(iAttributes, SC_REFER);
				else if (iSchemaToken == 35 && _refer != null)
					xml.schemaKeyrefs.put(Util.decodeName(getAttributeValue(iAttributes, SC_XPATH)), Util.decodeName(_refer));
			}
			public override void endElement(com.quavanex.catjsystem.catjsyreplica.ReplicaParser.Xml xml)
			{
				_depth--;
				if (_depth == 0)
				{
					// This is the root handler and never calls backward; callers read the result
					// through getReplica and getSubClasses. A ReplicaObject must have been
					// returned by now.
					_replica = new Replica(_replicaObject.getName(), true);
					_replica.setDocumentation(_replicaObject.getDocumentation());
					// Both property sets default to empty arrays, and this handler's own set is
					// passed to mergeProperties first.
					Property[] properties = _properties == null?new Property[0]:_properties;
					Property[] schemaProperties = _replicaObject._properties == null?new Property[0]:_replicaObject._properties;
					ReplicaParser.setProperties(_replica, mergeProperties(properties, schemaProperties));
					// Classes enter the replica in the order of the ReplicaObject's name list.
					// Each name takes the first ClassDef with that name among the parsed and
					// imported ones. Names with no match are skipped, and ClassDefs that no name
					// lists are left out.
					java.util.Enumeration enumOfClasses = _replicaObject.getClasses();
					while (enumOfClasses.hasMoreElements())
					{
						System.String className = (System.String) enumOfClasses.nextElement();
						java.util.Enumeration enumOfParsedClasses = _classes.elements();
						while (enumOfParsedClasses.hasMoreElements())
						{
							ClassDef classDef = (ClassDef) enumOfParsedClasses.nextElement();
							if (StringImpl.equals(classDef.getName(), className))
							{
								_replica.getClasses().add(classDef);
								break;
							}
						}
					}
					// _subclasses is kept, so getSubClasses still returns the pairs after the end.
					_name = null;
					_replicaObject = null;
					_classes = null;
				}
			}
			public override void addChildObject(System.Object iChild)
			{
				// The ReplicaObject is kept aside, and every other result is a ClassDef from a
				// ClassDefObject.
				if (iChild is ReplicaParser.ReplicaObject)
					_replicaObject = (ReplicaParser.ReplicaObject) iChild;
				else
					_classes.addElement(iChild);
			}
			public virtual Replica getReplica()
			{
				return _replica;
			}
			public virtual java.util.Vector getSubClasses()
			{
				return _subclasses;
			}
			[JavaFlags(2)]
			public ReplicaSchemaObject()
			{
			}
		}
		[JavaFlags(1068)]
		[System.Runtime.InteropServices.ComVisible(true)]
		private abstract partial class GenericData
		{
			/// <summary>
			/// Counts the tags open inside this handler; an InstanceData is finished when the count
			/// drops back to 0.
			/// </summary>
			public int _depth;
			/// <exception type="com.quavanex.catjsystem.catjsyxmlparser.ParserException"></exception>
			public abstract void startElement(System.String iLocalName, com.quavanex.catjsystem.catjsyxmlparser.ParserAttributes iAttributes, com.quavanex.catjsystem.catjsyreplica.ReplicaParser.GenericDataStack iStack);
			public abstract void endElement(com.quavanex.catjsystem.catjsyreplica.ReplicaParser.GenericDataStack iStack);
			/// <summary>
			/// Receives text as one string, unlike the schema handlers, which receive a char array.
			/// </summary>
			public abstract void setValue(System.String iValue);
			[JavaFlags(4)]
			public GenericData()
			{
			}
			[JavaFlags(4227077)]
			/// <exception type="java.lang.CloneNotSupportedException"></exception>
			public virtual System.Object MemberwiseClone()
			{
				ObjectImpl.clone(this);
				return base.MemberwiseClone();
			}
			[JavaFlags(4227073)]
			public override System.String ToString()
			{
				return ObjectImpl.jloToString(this);
			}
		}
		[System.Runtime.InteropServices.ComVisible(true)]
		[JavaFlags(42)]
		private partial class ReplicaData : ReplicaParser.GenericData
		{
			/// <summary>
			/// HashClassDef by encoded class name.
			/// </summary>
			public java.util.Hashtable _classTable;
			/// <summary>
			/// Instance by the value of its id attribute.
			/// </summary>
			public java.util.Hashtable _instancesWithId;
			/// <summary>
			/// Value of the ref attribute, keyed by the instance carrying it.
			/// </summary>
			public java.util.Hashtable _instancesWithRef;
			/// <summary>
			/// Instances read inside a composed relationship, taken out of their class at the end.
			/// </summary>
			public java.util.Vector _temporaryInstances;
			public java.util.Vector _subclasses;
			public Replica _replica;
			/// <summary>
			/// One InstanceData is reused for every top-level instance, and setInstance resets it
			/// before each.
			/// </summary>
			public ReplicaParser.InstanceData _instanceData;
			public ReplicaData(Replica iReplica, java.util.Vector iSubClasses)
			{
				_classTable = new java.util.Hashtable();
				_instancesWithId = new java.util.Hashtable();
				_instancesWithRef = new java.util.Hashtable();
				_temporaryInstances = new java.util.Vector();
				_subclasses = iSubClasses;
				_replica = iReplica;
				_classTable = new java.util.Hashtable();
				ClassDefSet classDefSet = _replica.getClasses();
				// Attribute index j is the attribute's position in its ClassDef's list and is the
				// slot passed to setValueFromParser. Both tables are keyed by Util.encodeName, so
				// keys match the encoded names used as tags.
				for (int i = 0; i < classDefSet.getCount(); i++)
				{
					ReplicaParser.HashClassDef hashClassDef = new ReplicaParser.HashClassDef();
					hashClassDef.classdef = classDefSet.getItem(i);
					hashClassDef.attributes = new java.util.Hashtable();
					AttributeDefList attributeDefList = hashClassDef.classdef.getAttributes();
					for (int j = 0; j < attributeDefList.getCount(); j++)
					{
						ReplicaParser.HashAttributeDef hashAttributeDef = new ReplicaParser.HashAttributeDef();
						hashAttributeDef.attributeDef = attributeDefList.getItem(j);
						hashAttributeDef.index = j;
						hashClassDef.attributes.put(Util.encodeName(hashAttributeDef.attributeDef.getName()), hashAttributeDef);
					}
					_classTable.put(Util.encodeName(hashClassDef.classdef.getName()), hashClassDef);
				}
				_instanceData = new ReplicaParser.InstanceData(_instancesWithRef, _instancesWithId, _classTable, _temporaryInstances);
			}
			public override void startElement(System.String iLocalName, com.quavanex.catjsystem.catjsyxmlparser.ParserAttributes iAttributes, com.quavanex.catjsystem.catjsyreplica.ReplicaParser.GenericDataStack iStack)
			{
				// The tag name must be a known encoded class name.
				ReplicaParser.HashClassDef hashClassDef = (ReplicaParser.HashClassDef) _classTable.get((System.Object) iLocalName);
				if (hashClassDef == null)
					throw new com.quavanex.catjsystem.catjsyxmlparser.ParserException("ClassDef not defined: " + iLocalName);
				// A fresh instance is created for each class tag. The shared handler is pushed and
				// given the tag, so its depth starts at 1 and it reads id and ref.
				_instanceData.setInstance(hashClassDef.classdef.createInstance(), hashClassDef.attributes);
				iStack.push(_instanceData);
				_instanceData.startElement(iLocalName, iAttributes, iStack);
			}
			public override void endElement(com.quavanex.catjsystem.catjsyreplica.ReplicaParser.GenericDataStack iStack)
			{
				// InstanceData calls this after popping itself; at the top level there is nothing
				// left to finish.
				return;
			}
			public override void setValue(System.String iValue)
			{
				return;
			}
		}
		[System.Runtime.InteropServices.ComVisible(true)]
		[JavaFlags(42)]
		private partial class InstanceData : ReplicaParser.GenericData
		{
			/// <summary>
			/// Values of the current attribute, one per attribute tag with the same name. Each is a
			/// string or a nested Instance.
			/// </summary>
			public java.util.Vector _values;
			public java.util.Hashtable _instancesWithRef;
			public java.util.Hashtable _instancesWithId;
			public java.util.Hashtable _classTable;
			public java.util.Vector _temporaryInstances;
			public Instance _instance;
			/// <summary>
			/// Encoded name of the attribute whose tags are being read, and its entry.
			/// </summary>
			public System.String _attributeName;
			public ReplicaParser.HashAttributeDef _hash;
			public java.util.Hashtable _attrTable;
			/// <summary>
			/// Value of the attribute tag being read: its text, a nested instance, or null.
			/// </summary>
			public System.Object _currentValue;
			/// <summary>
			/// True from an attribute tag's start until its end or a nested instance tag. Text is
			/// taken only while it is set.
			/// </summary>
			public bool _tagOpened;
			/// <summary>
			/// Handler of the instance nested in the current attribute.
			/// </summary>
			public ReplicaParser.InstanceData _instanceData;
			public InstanceData(java.util.Hashtable iInstancesWithRef, java.util.Hashtable iInstancesWithId, java.util.Hashtable iClassTable, java.util.Vector iTemporaryInstances)
			{
				_values = new java.util.Vector();
				_instancesWithRef = iInstancesWithRef;
				_instancesWithId = iInstancesWithId;
				_classTable = iClassTable;
				_temporaryInstances = iTemporaryInstances;
			}
			/// <summary>
			/// Resets the per-instance state so the handler can be reused. The table maps encoded
			/// attribute names to their entries.
			/// </summary>
			public virtual void setInstance(Instance iInstance, java.util.Hashtable iAttrTable)
			{
				_instance = iInstance;
				_attributeName = null;
				_hash = null;
				_attrTable = iAttrTable;
				_values.removeAllElements();
				_currentValue = null;
			}
			public override void startElement(System.String iLocalName, com.quavanex.catjsystem.catjsyxmlparser.ParserAttributes iAttributes, com.quavanex.catjsystem.catjsyreplica.ReplicaParser.GenericDataStack iStack)
			{
				_depth++;
				// Depth 1 is the instance tag, which may carry both id and ref.
				if (_depth == 1)
				{
					for (int i = 0; i < iAttributes.getLength(); i++)
					{
						if (StringImpl.equals(iAttributes.getQName(i), "id"))
							_instancesWithId.put(iAttributes.getValue(i), _instance);
						else if (StringImpl.equals(iAttributes.getQName(i), "ref"))
							_instancesWithRef.put(_instance, iAttributes.getValue(i));
					}
				}
				else if (_depth == 2)
				{
					// Depth 2 is an attribute tag, and consecutive tags with one name are values
					// of one attribute. A new name flushes the previous attribute, so
					// <a>1</a><a>2</a><b>x</b> stores a=["1", "2"] when <b> opens. An unknown name
					// gives a null entry, whose values are never stored.
					if (!StringImpl.equals(iLocalName, _attributeName))
					{
						if (_hash != null)
							setInstanceValue();
						_attributeName = iLocalName;
						_hash = (ReplicaParser.HashAttributeDef) _attrTable.get(_attributeName);
						_values.removeAllElements();
						_currentValue = null;
						for (int i = 0; i < iAttributes.getLength(); i++)
						{
							// xsi:nil="true", in any letter case, stores the replica's
							// _nullInstance in the slot at once. Values collected afterwards still
							// pass through setInstanceValue.
							if (StringImpl.equals(iAttributes.getLocalName(i), SC_NIL) && StringImpl.equals(iAttributes.getURI(i), "http://www.w3.org/2001/XMLSchema-instance") && StringImpl.equalsIgnoreCase(iAttributes.getValue(i), "true"))
								_instance.setValueFromParser(_hash.index, _instance.getClassDef().getReplica()._nullInstance);
						}
					}
					_tagOpened = true;
				}
				else if (_depth > 2)
				{
					// Depth 3 and beyond is a nested instance tag named by its class. A new
					// InstanceData sharing the tables is pushed and takes over until its end tag,
					// and text around it is no longer taken.
					_currentValue = null;
					_tagOpened = false;
					ReplicaParser.HashClassDef hashClassDef = (ReplicaParser.HashClassDef) _classTable.get((System.Object) iLocalName);
					if (hashClassDef == null)
						throw new com.quavanex.catjsystem.catjsyxmlparser.ParserException("ClassDef not defined: " + iLocalName);
					_instanceData = new ReplicaParser.InstanceData(_instancesWithRef, _instancesWithId, _classTable, _temporaryInstances);
					_instanceData.setInstance(hashClassDef.classdef.createInstance(), hashClassDef.attributes);
					iStack.push(_instanceData);
					_instanceData.startElement(iLocalName, iAttributes, iStack);
				}
			}
			public override void endElement(com.quavanex.catjsystem.catjsyreplica.ReplicaParser.GenericDataStack iStack)
			{
				_depth--;
				if (_depth == 0)
				{
					// Flushes the last attribute, which no later change of tag name would flush.
					if (_hash != null)
						setInstanceValue();
					iStack.pop();
					// The handler below raised its depth for this tag, so it is told of the end.
					// An enclosing InstanceData goes from 3 to 2 and picks up the instance, while
					// ReplicaData does nothing.
					iStack.peek().endElement(iStack);
					// The instance is cleared only after the parent's endElement has read it
					// through _instanceData; in the reverse order the parent would get null.
					_instance = null;
					_attributeName = null;
					_values.removeAllElements();
					_currentValue = null;
				}
				else if (_depth == 1)
				{
					// End of an attribute tag appends one value, and an empty tag gives "" rather
					// than null.
					if (_currentValue == null)
						_currentValue = "";
					_values.addElement(_currentValue);
					_currentValue = null;
					_tagOpened = false;
				}
				else if (_depth == 2)
				{
					// A nested instance has just ended and becomes the value. Opening a nested tag
					// clears _currentValue, so when one attribute tag holds several instances the
					// last one is kept.
					if (_currentValue == null)
						_currentValue = _instanceData._instance;
				}
			}
			public override void setValue(System.String iValue)
			{
				// Text is taken only while _tagOpened is set, and each call replaces _currentValue
				// rather than appending.
				if (_tagOpened)
				{
					// Both parsers hand over the text with its entities already replaced, so it is
					// kept as it is; decoding it again would turn a written "&amp;lt;" into "<".
					_currentValue = iValue;
				}
			}
			/// <summary>
			/// Converts the collected values by the attribute's kind and stores them at the
			/// attribute's index. Nothing is stored when no values were collected or the instance
			/// reports the slot as cleared.
			/// </summary>
			private void  setInstanceValue()
			{
				if (_values.size() > 0)
				{
					if (!_instance.isCleared(_hash.index))
					{
						if (_hash.attributeDef.getAttributeType() == AttributeType.Relationship)
						{
							// In a composed relationship the values are nested Instances. They are
							// stored as an array or as the first one, and each is recorded in
							// _temporaryInstances.
							if (_hash.attributeDef.isCompositionMode())
							{
								if (_hash.attributeDef.isMultiValuated())
								{
									Instance[] listOfInstances = new Instance[_values.size()];
									_values.copyInto(listOfInstances);
									_instance.setValueFromParser(_hash.index, listOfInstances);
									for (int i = 0; i < listOfInstances.Length; i++)
										_temporaryInstances.addElement(listOfInstances[i]);
								}
								else
								{
									_instance.setValueFromParser(_hash.index, _values.elementAt(0));
									_temporaryInstances.addElement(_values.elementAt(0));
								}
							}
							else
							{
								// In any other relationship the values are text and are stored as
								// strings, for resolution outside this method.
								if (_hash.attributeDef.isMultiValuated())
								{
									System.String[] listOfStrings = new System.String[_values.size()];
									_values.copyInto(listOfStrings);
									_instance.setValueFromParser(_hash.index, listOfStrings);
								}
								else
									_instance.setValueFromParser(_hash.index, _values.elementAt(0));
							}
						}
						else
						{
							// Other types are converted from text by their attribute type. A
							// single-valued attribute uses only the first value.
							if (_hash.attributeDef.isMultiValuated())
							{
								System.String[] serializedValues = new System.String[_values.size()];
								_values.copyInto(serializedValues);
								_instance.setValueFromParser(_hash.index, _hash.attributeDef.getAttributeType().getObjectFromStrings(serializedValues));
							}
							else
							{
								_instance.setValueFromParser(_hash.index, _hash.attributeDef.getAttributeType().getObjectFromString((System.String) _values.elementAt(0)));
							}
						}
					}
				}
			}
		}
	}
}
