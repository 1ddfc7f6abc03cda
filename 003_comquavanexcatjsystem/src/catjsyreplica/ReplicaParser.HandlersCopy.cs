/*
 * Builds replica schema objects and instance data from SAX-style parse events, using two families
 * of handler objects. Schema handlers (GenericObject) sit on xml.schemaObjectStack and count
 * nesting in _depth. A parent that meets a child element gives it to a new handler with forward.
 * When the child's depth returns to zero, it builds its result and hands it back with backward.
 * Data handlers (GenericData) sit on a GenericDataStack. ReplicaData maps element names to class
 * definitions, and InstanceData fills Instances, pushing further InstanceData objects for nested
 * instances and sharing id, ref and composed-instance tables.
 */
using System;
using java.util;
using com.quavanex.catjsystem.catjsyxmlparser;

namespace com.quavanex.catjsystem.catjsyreplica
{
	public partial class ReplicaParser : ISaxParser
	{
		//-------------------------------------------------------------------------
		// Replica schema object stuff
		//-------------------------------------------------------------------------
		public abstract partial class GenericObject
		{
			/// <summary>
			/// The default ignores character data; only handlers that collect value or
			/// documentation text override it.
			/// </summary>
			public virtual void setValue(char[] ch, int start, int length){}

			/// <summary>
			/// The caller has already incremented its own _depth for this element, so the decrement
			/// afterwards undoes that. The element, and later its end tag, then count only in the
			/// child's depth.
			/// </summary>
			public virtual void forward(GenericObject iGenericObject, int iSchemaToken, ParserAttributes iAttributes, Xml xml)
			{
				xml.schemaObjectStack.push(iGenericObject);
				iGenericObject.startElement(iSchemaToken, iAttributes, xml);
				_depth--;
			}
		
			/// <summary>
			/// A finished handler calls this on itself. The pop must come first so that peek
			/// reaches the parent, which receives the result through addChildObject and must be a
			/// GenericObject.
			/// </summary>
			public virtual void backward(object iResult, Xml xml)
			{
				xml.schemaObjectStack.pop();
				((GenericObject)(xml.schemaObjectStack.peek())).addChildObject(iResult);
			}
			
			/// <summary>
			/// This text is filled in by a PropertyCollectionObject that was created with this
			/// object as its documentation target.
			/// </summary>
			public virtual string getDocumentation() {return _documentation;}
		}

		private partial class PropertyFieldObject : GenericObject
		{
			/// <summary>
			/// This is true once the current value element has received a text chunk, so further
			/// chunks extend that value instead of starting a new one.
			/// </summary>
			private bool _inValueText;

			/// <summary>
			/// Depth 1 is the field element itself and depth 2 is one of its value elements; any
			/// other tag at these depths throws.
			/// </summary>
			public override void startElement(int iSchemaToken, ParserAttributes iAttributes, Xml xml)
			{
				_depth++;
				if (_depth == 1)
				{
					if (iSchemaToken != SC_FIELD) throw new ParserException("expecting \"field\" tag");
					for (int i = 0; i < iAttributes.getLength(); i++)
						if (iAttributes.getQName(i).Equals(SC_NAME)) _name = iAttributes.getValue(i);
						else if (iAttributes.getQName(i).Equals(SC_TYPE))
						{
							string val = iAttributes.getValue(i);
							// The type must start with the schema prefix, which is then stripped.
							// For example, with prefix "xs:" the type "xs:string" passes "string"
							// to getValueTypeFromXsd.
							if (!val.StartsWith(xml.schemaPrefix, StringComparison.Ordinal)) throw new ParserException("Invalid prefix in attribute type");
							_type = ValueType.getValueTypeFromXsd(val.Substring(xml.schemaPrefix.Length));
						}
						else if (iAttributes.getQName(i).Equals("multiValuated")) _multiValuated = string.Equals("true", iAttributes.getValue(i), StringComparison.OrdinalIgnoreCase);
				}
				else
				{
					if (iSchemaToken != SC_FIELDVALUE) throw new ParserException("expecting \"value\" tag");
					// Each new value element starts a fresh value; text chunks arriving for it are
					// joined until the next value element opens.
					_inValueText = false;
				}
			}

			public override void endElement(Xml xml)
			{
				_depth--;
				// Closing a value element only brings the depth from 2 to 1; the PropertyField is
				// built when the field element itself closes.
				if (_depth == 0)
				{
					// create a result "Property" object
					PropertyField property = new PropertyField(_name, _type, _multiValuated);
					if (_multiValuated)
					{
						// Collected strings become an array for the type to convert. A field with
						// no value text yields an empty array, and copyInto is skipped for length
						// zero.
						Vector v = _value != null ? (Vector) _value : new Vector();
						string[] sa = new string[v.size()];
						if (sa.Length > 0) v.copyInto(sa);
						_value = _type.getObjectFromStrings(sa);
					}
					else
					{
						// For a single value, _value holds the joined text of the value elements,
						// or null if none received text.
						_value = _type.getObjectFromString((string)_value);
					}
					// The value is set only when conversion returns non-null.
					if (_value != null)
					property.setValue(_value);
					_name = null;
					_type = null;
					_value = null;
					// PropertyObject.addChildObject appends this PropertyField to its _fields.
					backward(property, xml);
				}
			}
			
			public override void addChildObject(object iChild){} // nothing to do
			
			public override void setValue(char[] ch, int start, int length)
			{
				// Only text inside a value element (depth 2) is kept. For example, chunks "ab" and
				// "c" in one value give "abc". When multi-valued, value elements "x" and "y" give
				// the Vector ["x","y"].
				if (_depth == 2)
				{
				if (!_multiValuated)
				_value = _inValueText ? (string)_value + new string(ch, start, length) : new string(ch, start, length);
				else
				{
					if (_value == null) _value = new Vector();
					Vector v = (Vector) _value;
					// A continued chunk is appended to the last Vector entry in place.
					if (_inValueText) v.setElementAt((string)v.lastElement() + new string(ch, start, length), v.size() - 1);
					else v.addElement(new string(ch, start, length));
				}
				_inValueText = true;
				}
			}
		}

		private partial class PropertyObject : GenericObject
		{
			/// <summary>
			/// A property tag starts a new field list and reads the name, and field tags are
			/// delegated to a PropertyFieldObject. Other tags only raise the depth.
			/// </summary>
			public override void startElement(int iSchemaToken, ParserAttributes iAttributes, Xml xml)
			{
				_depth++;
				if (iSchemaToken == SC_PROPERTY)
				{
					_fields = new Vector();
					for (int i = 0; i < iAttributes.getLength(); i++)
						if (iAttributes.getQName(i).Equals(SC_NAME)) _name = iAttributes.getValue(i);
				}
				else if (iSchemaToken == SC_FIELD) forward(new PropertyFieldObject(), iSchemaToken, iAttributes, xml);
			}
		
			public override void endElement(Xml xml)
			{
				_depth--;
				// Depth 0 means the property element closed; fields are added in the order they
				// were received.
				if (_depth == 0)
				{
					// create a result "Property" object
					Property property = new Property(_name);
					Enumeration e = _fields.elements();
					while (e.hasMoreElements())
					{
						PropertyField f = (PropertyField) e.nextElement();
						property.addField(f);
					}
					_name = null;
					_fields = null;
					// The Property goes to PropertyCollectionObject.addChildObject.
					backward(property, xml);
				}
			}
		
			public override void addChildObject(object iChild)
			{ 
				// _fields exists only after the property tag has been seen.
				_fields.addElement(iChild);
			}
		}

		private partial class PropertyCollectionObject : GenericObject
		{
			/// <summary>
			/// _toDocument is the handler whose _documentation receives the annotation's
			/// documentation text; it may be null.
			/// </summary>
			public PropertyCollectionObject(GenericObject toDocument)
			{ 
				_properties = new Vector();
				_toDocument = toDocument;
			}
			
			public override void startElement(int iSchemaToken, ParserAttributes iAttributes, Xml xml)
			{
				_depth++;
				if (iSchemaToken == SC_PROPERTY) {
					forward(new PropertyObject(), iSchemaToken, iAttributes, xml);
				}
				else if (iSchemaToken == 11) {
					_inDocumentation = true;
				}
			}
		
			public override void endElement(Xml xml)
			{
				_depth--;
				if (_depth == 0)
				{
					// create a result array of Property
					Property[] p = new Property[_properties.size()];
					// When there are no properties, the result is a zero-length array, and
					// copyInto is skipped.
					if (p.Length > 0) _properties.copyInto(p);
					_properties = null;
					// Parents test the result with "is Property[]" to tell it apart from their
					// other children.
					backward(p, xml);
				}
			}
		
			public override void addChildObject(object iChild)
			{ 
				_properties.addElement(iChild);
			}
			
			public override void setValue(char[] ch, int start, int length) {
				// Only the first non-empty chunk after the documentation tag is stored. Clearing
				// _toDocument makes every later chunk, from the same or any later documentation
				// tag, be ignored.
				if (_toDocument != null && length > 0 && _inDocumentation) {
					_toDocument._documentation = new string(ch, start, length);
					_inDocumentation = false;
					_toDocument = null;
				}
			}
		}

		public partial class AttributeDefObject : GenericObject
		{		
			/// <summary>
			/// The element declaration and its nested restriction tags all count in this handler's
			/// depth; only the annotation is delegated.
			/// </summary>
			public override void startElement(int iSchemaToken, ParserAttributes iAttributes, Xml xml)
			{
				_depth++;
				if (iSchemaToken == SC_ELEMENT)
				{
					for (int i = 0; i < iAttributes.getLength(); i++)
						if (iAttributes.getQName(i).Equals(SC_NAME))
						_name = Util.decodeName(iAttributes.getValue(i));
						else if (iAttributes.getQName(i).Equals(SC_TYPE))
						{
							string val = iAttributes.getValue(i);
							if (!val.StartsWith(xml.schemaPrefix, StringComparison.Ordinal)) throw new ParserException("Invalid prefix in attribute type");
							_type = AttributeType.getAttributeTypeFromXsd(val.Substring(xml.schemaPrefix.Length));
							// A type attribute resets the length to -1. This is the unset value
							// that the attribute-copying code in this file skips, and a later
							// maxLength tag overrides it.
							_length = -1;
						}
						else if (iAttributes.getQName(i).Equals(SC_MAXOCCURS))
						_multiValuated = iAttributes.getValue(i).Equals(SC_UNBOUNDED);
				}
				else if (iSchemaToken == SC_ENUM)
				{
					for (int i = 0; i < iAttributes.getLength(); i++)
						if (iAttributes.getQName(i).Equals(SC_BASE))
						{
							string val = iAttributes.getValue(i);
							if (!val.StartsWith(xml.schemaPrefix, StringComparison.Ordinal)) throw new ParserException("Invalid prefix in attribute type");
							// For an enumeration restriction, the base type replaces the type,
							// under the same prefix rule.
							_type = AttributeType.getAttributeTypeFromXsd(val.Substring(xml.schemaPrefix.Length));
						}
				}
				else if (iSchemaToken == SC_MAXLENGTH)
				{
					for (int i = 0; i < iAttributes.getLength(); i++)
						if (iAttributes.getQName(i).Equals(SC_VALUE)) 
							_length = java.lang.Integer.parseInt(iAttributes.getValue(i));
				}
				else if (iSchemaToken == ReplicaParser.SC_ANNOREF)
				{
					// This tag overrides any type read earlier, making the attribute a composition
					// relationship with an unset length.
					_type = AttributeType.Relationship;
					_length = -1;
					_compositionMode = true;
				}
				else if (iSchemaToken == SC_ANNOTATION) 
					forward(new PropertyCollectionObject(this), iSchemaToken, iAttributes, xml);
			}
		
			public override void endElement(Xml xml)
			{
				_depth--;
				if (_depth == 0)
				{
					// create a result AttributeDef object
					AttributeDef attributeDef = new AttributeDef(_name, _type);
					attributeDef.setLength(_length);
					attributeDef.setMultiValuation(_multiValuated);
					attributeDef.setCompositionMode(_compositionMode);
					attributeDef.setDocumentation(_documentation);
					// Annotation properties are merged onto those the new AttributeDef already
					// carries.
					if (_properties != null)
					ReplicaParser.setProperties(attributeDef, ReplicaParser.mergeProperties(attributeDef.getProperties(), _properties));
					_name = null;
					_type = null;
					// ClassDefObject.addChildObject appends this definition to the class's
					// attributes.
					backward(attributeDef, xml);
				}
			}
		
			public override void addChildObject(object iChild)
			{ 
				// Only the annotation's Property[] is kept; any other child is ignored.
				if (iChild is Property[]) _properties = (Property[]) iChild;
			}
		}

		public partial class ClassDefObject : GenericObject
		{
			/// <summary>
			/// Both collections are held by reference, so the subclass entries added here land in
			/// the caller's vector.
			/// </summary>
			public ClassDefObject(Vector iSubClasses, Hashtable iReferencedReplicas)
			{
				_subclasses = iSubClasses;
				_referencedReplicas = iReferencedReplicas;
			}

			public override void startElement(int iSchemaToken, ParserAttributes iAttributes, Xml xml)
			{
				_depth++;
				
				if (iSchemaToken == SC_COMPLEXTYPE)
				{
					// Only the first complexType creates the ClassDef; later complexType tags
					// still count in the depth but do nothing else.
					if (_classDef == null)
					{
						for (int i = 0; i < iAttributes.getLength(); i++)
							if (iAttributes.getQName(i).Equals(SC_NAME))
							{
								_classDef = new ClassDef(Util.decodeName(iAttributes.getValue(i)));
								string parentName = (string)xml.schemaKeyrefs.get(_classDef.getName());
								// Subclass links are recorded as "parent child" strings, with the
								// parent taken from xml.schemaKeyrefs. For example, parent
								// "Vehicle" and class "Car" give "Vehicle Car".
								if (parentName != null) _subclasses.addElement(parentName + ' ' + _classDef.getName());
								break;
							}
					}
				}
				else if (iSchemaToken == SC_ELEMENT) forward(new AttributeDefObject(), iSchemaToken, iAttributes, xml);
				else if (iSchemaToken == SC_EXTENSION)
				{
					// An extension copies a base class from a referenced replica into _classDef,
					// so the complexType tag must have created _classDef first.
					string baseName = null;
					for (int i = 0; i < iAttributes.getLength(); i++) if (iAttributes.getQName(i).Equals(SC_BASE)) baseName = iAttributes.getValue(i);
					if (baseName == null) throw new ParserException("base ClassDef not defined");
					int index = baseName.IndexOf(':');
					if (index == -1) throw new ParserException("base ClassDef must be qualified");
					// For example, base "p:Person" resolves prefix "p" through xml.namespaces to a
					// namespace URI. That URI finds a Replica in _referencedReplicas, in which the
					// class with the decoded name "Person" is searched.
					string nsvalue = (string) xml.namespaces.get(baseName.Substring(0, index));
					if (nsvalue == null) throw new ParserException("namespace not defined");
					Replica replica = (Replica) _referencedReplicas.get(nsvalue);
					if (replica == null) throw new ParserException("extended replica not found");
					ClassDefSet cdefs = replica.getClasses();
					baseName = Util.decodeName(baseName.Substring(index + 1));
					// The first class with a matching name is copied; if none matches, nothing is
					// copied and no error is raised.
					for (int i = 0; i < cdefs.getCount(); i++)
					if (cdefs.getItem(i).getName().Equals(baseName))
					{
						ClassDef classDef = cdefs.getItem(i);
						if (classDef.isAnExtension()) _subclasses.addElement(classDef.getExtendedClassDef().getName() + ' ' + _classDef.getName());
						setProperties(_classDef, classDef.getProperties());
						AttributeDefList attrDefList = classDef.getAttributes();
						for (int j = 0; j < attrDefList.getCount(); j++)
						{
							AttributeDef attrDef = attrDefList.getItem(j);
							// Each inherited attribute gets a new AttributeDef. Flags and length
							// are copied only when set, with -1 meaning an unset length.
							AttributeDef attributeDef = new AttributeDef(attrDef.getName(), attrDef.getAttributeType());
							if (attrDef.isMultiValuated()) attributeDef.setMultiValuation(true);
							if (attrDef.isCompositionMode()) attributeDef.setCompositionMode(true);
							if (attrDef.getLength() != -1) attributeDef.setLength(attrDef.getLength());
							setProperties(attributeDef, ReplicaParser.mergeProperties(attributeDef.getProperties(), attrDef.getProperties()));
							_classDef.getAttributes().add(attributeDef);
						}
						break;
					}
				}
				else if (iSchemaToken == SC_ANNOTATION) forward(new PropertyCollectionObject(this), iSchemaToken, iAttributes, xml);
			}
		
			public override void endElement(Xml xml)
			{
				_depth--;
				if (_depth == 0)
				{
					_classDef.setDocumentation(_documentation);
					backward(_classDef, xml);
				}
			}
		
			public override void addChildObject(object iChild)
			{
				// Annotation properties merge into the class's properties; every other child is
				// treated as an AttributeDef from AttributeDefObject.
				if (iChild is Property[])
				{
					Property[] p = (Property[]) iChild;
					ReplicaParser.setProperties(_classDef, ReplicaParser.mergeProperties(_classDef.getProperties(), p));
				}
				else _classDef.getAttributes().add((AttributeDef)iChild);
			}

		}

		private partial class ReplicaObject : GenericObject
		{
			/// <summary>
			/// _importedClassDefs receives copied class definitions, and _classes receives the
			/// names this replica exports; all three collections belong to the caller.
			/// </summary>
			public ReplicaObject(Vector iImportedClassDefs, Vector iSubClasses, Hashtable iReferencedReplicas)
			{
				_importedClassDefs = iImportedClassDefs;
				_subclasses = iSubClasses;
				_referencedReplicas = iReferencedReplicas;
			}

			public override void startElement(int iSchemaToken, ParserAttributes iAttributes, Xml xml)
			{
				_depth++;
				// Only the depth-1 complexType names the replica and creates _classes, which the
				// extension and element branches then rely on.
				if (iSchemaToken == SC_COMPLEXTYPE && _depth == 1)
				{
					for (int i = 0; i < iAttributes.getLength(); i++)
						if (iAttributes.getQName(i).Equals(SC_NAME))
						{
							_name = Util.decodeName(iAttributes.getValue(i));
							_classes = new Vector();
							break;
						}
				}
				else if (iSchemaToken == SC_EXTENSION)
				{
					string baseName = null;
					for (int i = 0; i < iAttributes.getLength(); i++) if (iAttributes.getQName(i).Equals(SC_BASE)) baseName = iAttributes.getValue(i);
					if (baseName == null) throw new ParserException("base Replica not defined");
					int index = baseName.IndexOf(':');
					if (index == -1) throw new ParserException("base Replica must be qualified");
					string nsvalue = (string) xml.namespaces.get(baseName.Substring(0, index));
					if (nsvalue == null) throw new ParserException("namespace not defined");
					Replica replica = (Replica) _referencedReplicas.get(nsvalue);
					if (replica == null) throw new ParserException("extended replica not found");
					// The local part of the base name must equal the referenced replica's name
					// exactly; unlike class names, it is not decoded.
					if (!replica.getName().Equals(baseName.Substring(index + 1))) throw new ParserException("extended replica not found");
					ClassDefSet cdefs = replica.getClasses();
					// Every class of the base replica is copied under its own name, imported and
					// exported. Its extension link survives only as a "parent child" string, since
					// the copy is built without a parent.
					for (int i = 0; i < cdefs.getCount(); i++)
					{
						ClassDef classDef = cdefs.getItem(i);
						ClassDef classDef2 = new ClassDef(classDef.getName());
						if (classDef.isAnExtension()) _subclasses.addElement(classDef.getExtendedClassDef().getName() + ' ' + classDef2.getName());
						setProperties(classDef2, classDef.getProperties());
						AttributeDefList attrDefList = classDef.getAttributes();
						for (int j = 0; j < attrDefList.getCount(); j++)
						{
							AttributeDef attrDef = attrDefList.getItem(j);
							AttributeDef attributeDef = new AttributeDef(attrDef.getName(), attrDef.getAttributeType());
							if (attrDef.isMultiValuated()) attributeDef.setMultiValuation(true);
							if (attrDef.isCompositionMode()) attributeDef.setCompositionMode(true);
							if (attrDef.getLength() != -1) attributeDef.setLength(attrDef.getLength());
							setProperties(attributeDef, ReplicaParser.mergeProperties(attributeDef.getProperties(), attrDef.getProperties()));
							classDef2.getAttributes().add(attributeDef);
						}
						_importedClassDefs.addElement(classDef2);
						_classes.addElement(classDef2.getName());
					}
				}
				else if (iSchemaToken == SC_ELEMENT)
				{
					// Each element's decoded name is exported. If its qualified type resolves to a
					// class in a referenced replica, that class is copied under the element's
					// name.
					string nameValue = null;
					// check the name attribute
					for (int i = 0; i < iAttributes.getLength(); i++)
					if (iAttributes.getQName(i).Equals(SC_NAME))
					{
						nameValue = Util.decodeName(iAttributes.getValue(i));
						break;
					}
					// look for an exported top element
					if (nameValue != null) _classes.addElement(nameValue);
					// look for type attribute (defined in this or referenced replicas)
					ClassDef originalClassDef = null;
					for (int i = 0; i < iAttributes.getLength(); i++)
					if (iAttributes.getQName(i).Equals(SC_TYPE))
					{
						string typeValue = iAttributes.getValue(i);
						// have a fully qualified name
						int index = typeValue.IndexOf(':');
						// An unqualified type, or an unknown prefix or namespace, leaves
						// originalClassDef null, so only the name is recorded.
						if (index != -1)
						{
							string prefix = typeValue.Substring(0, index);
							string typeName = Util.decodeName(typeValue.Substring(index + 1));
							string nsvalue = (string) xml.namespaces.get(prefix);
							if (nsvalue != null)
							{
								Replica replica = (Replica) _referencedReplicas.get(nsvalue);
								if (replica != null) originalClassDef = replica.getClasses().getItem(typeName);
							}
						}
						break;
					}
					// if a definition is found, copy both type name and type definition
					if (originalClassDef != null)
					{
						ClassDef classDef = null;
						// When the original extends another class, that parent is copied first
						// under its own name, exported and imported, and the new class extends the
						// copy. For example, an element "Car" of type "v:Sedan", where Sedan
						// extends Vehicle, yields copies "Vehicle" and "Car" extending it.
						if (originalClassDef.isAnExtension())
						{
							ClassDef extendedClassDef = originalClassDef.getExtendedClassDef();
							classDef = new ClassDef(extendedClassDef.getName());
							ReplicaParser.setProperties(classDef, extendedClassDef.getProperties());
							AttributeDefList extendedAttrDefList = extendedClassDef.getAttributes();
							for (int i = 0; i < extendedAttrDefList.getCount(); i++)
							{
								AttributeDef attrDef = extendedAttrDefList.getItem(i);
								AttributeDef attributeDef = new AttributeDef(attrDef.getName(), attrDef.getAttributeType());
								if (attrDef.isMultiValuated()) attributeDef.setMultiValuation(true);
								if (attrDef.isCompositionMode()) attributeDef.setCompositionMode(true);
								if (attrDef.getLength() != -1) attributeDef.setLength(attrDef.getLength());
								ReplicaParser.setProperties(attributeDef, ReplicaParser.mergeProperties(attributeDef.getProperties(), attrDef.getProperties()));
								classDef.getAttributes().add(attributeDef);
							}
							_classes.addElement(classDef.getName());
							_importedClassDefs.addElement(classDef);
							classDef = new ClassDef(nameValue, classDef);
						}
						else classDef = new ClassDef(nameValue);
						// Afterwards the original's own properties and attributes are copied onto
						// the new class.
						ReplicaParser.setProperties(classDef, originalClassDef.getProperties());
						AttributeDefList attrDefList = originalClassDef.getAttributes();
						for (int i = 0; i < attrDefList.getCount(); i++)
						{
							AttributeDef attrDef = attrDefList.getItem(i);
							AttributeDef attributeDef = new AttributeDef(attrDef.getName(), attrDef.getAttributeType());
							if (attrDef.isMultiValuated()) attributeDef.setMultiValuation(true);
							if (attrDef.isCompositionMode()) attributeDef.setCompositionMode(true);
							if (attrDef.getLength() != -1) attributeDef.setLength(attrDef.getLength());
							ReplicaParser.setProperties(attributeDef, ReplicaParser.mergeProperties(attributeDef.getProperties(), attrDef.getProperties()));
							classDef.getAttributes().add(attributeDef);
						}
						_importedClassDefs.addElement(classDef);
					}
				}
				else if (iSchemaToken == SC_ANNOTATION) forward(new PropertyCollectionObject(this), iSchemaToken, iAttributes, xml);
			}
		
			public override void endElement(Xml xml)
			{
				_depth--;
				// The handler passes itself up, and ReplicaSchemaObject.addChildObject recognizes
				// it by its type.
				if (_depth == 0) backward(this, xml);
			}
		
			/// <summary>
			/// The only delegated child is a PropertyCollectionObject, whose result is a
			/// Property[].
			/// </summary>
			public override void addChildObject(object iChild) { _properties = (Property[]) iChild; }
			public override string getName() { return _name; }
			public override Enumeration getClasses() { return _classes.elements(); }
		}

		private partial class ReplicaSchemaObject : GenericObject
		{
			/// <summary>
			/// As the root handler, it does not call backward; its result is read through
			/// getReplica after the root element closes.
			/// </summary>
			public override void endElement(Xml xml)
			{
				_depth--;
				if (_depth == 0)
				{
					_replica = new Replica(_replicaObject.getName(), true);
					_replica.setDocumentation(_replicaObject.getDocumentation());
					// Null property arrays become empty ones before merging, with the schema-level
					// properties passed first.
					Property[] p = _properties != null ? _properties : new Property[0];
					Property[] p2 = _replicaObject._properties != null ? _replicaObject._properties : new Property[0];
					ReplicaParser.setProperties(_replica, ReplicaParser.mergeProperties(p, p2));
					// Classes enter the replica in the order of the exported names. Each name
					// takes the first ClassDef in _classes with that name, and names with no match
					// are skipped.
					Enumeration e = _replicaObject.getClasses();
					while (e.hasMoreElements())
					{
						string name = (string) e.nextElement();
						Enumeration e2 = _classes.elements();
						while (e2.hasMoreElements())
						{
							ClassDef cdef = (ClassDef) e2.nextElement();
							if (cdef.getName().Equals(name))
							{
								_replica.getClasses().add(cdef);
								break;
							}
						}
					}
					
					_name = null;
					_replicaObject = null;
					_classes = null;
				}
			}

			public override void addChildObject(object iChild)
			{
				// Apart from the ReplicaObject, every child is added to _classes and later cast to
				// ClassDef.
				if (iChild is ReplicaObject) _replicaObject = (ReplicaObject) iChild;
				else _classes.addElement(iChild);
			}
		
			/// <summary>
			/// This returns null until the root element has closed.
			/// </summary>
			public override Replica getReplica() { return _replica; }
			public override Vector getSubClasses() { return _subclasses; }
		}

		//-------------------------------------------------------------------------
		// Replica data object stuff
		//-------------------------------------------------------------------------
		public abstract partial class GenericData
		{
		}

		private partial class ReplicaData : GenericData
		{
			/// <summary>
			/// Builds the lookup tables: encoded class name to HashClassDef, and within it encoded
			/// attribute name to HashAttributeDef. Each HashAttributeDef records the attribute's
			/// position, so a class with attributes [a, b] gives indexes 0 and 1, which
			/// setValueFromParser uses.
			/// </summary>
			public ReplicaData(Replica iReplica, Vector iSubClasses)
			{
				_classTable = new Hashtable();
				_instancesWithId = new Hashtable();
				_instancesWithRef = new Hashtable();
				_temporaryInstances = new Vector();
				_subclasses = iSubClasses;
				_replica = iReplica;
				_classTable = new Hashtable();
				ClassDefSet classdefs = _replica.getClasses();
				for (int i = 0; i < classdefs.getCount(); i++)
				{
					HashClassDef hcd = new HashClassDef();
					hcd.classdef = classdefs.getItem(i);
					hcd.attributes = new Hashtable();
					AttributeDefList attrdefs = hcd.classdef.getAttributes();
					for (int j = 0; j < attrdefs.getCount(); j++)
					{
						HashAttributeDef hattrdef = new HashAttributeDef();
						hattrdef.attributeDef = attrdefs.getItem(j);
						hattrdef.index = j;
						hcd.attributes.put(Util.encodeName(hattrdef.attributeDef.getName()), hattrdef);
					}
					_classTable.put(Util.encodeName(hcd.classdef.getName()), hcd);
				}
				// One InstanceData is reused for every top-level instance and shares all four
				// tables.
				_instanceData = new InstanceData(_instancesWithRef, _instancesWithId, _classTable, _temporaryInstances);
			}
		
			public override void startElement(string iLocalName, ParserAttributes iAttributes, GenericDataStack iStack)
			{
				// Local names are looked up as they stand, so they must match the encoded class
				// names.
				HashClassDef hcd = (HashClassDef) _classTable.get(iLocalName);
				if (hcd == null) throw new ParserException("ClassDef not defined: " + iLocalName);
				_instanceData.setInstance(hcd.classdef.createInstance(), hcd.attributes);
				iStack.push(_instanceData);
				// The handler then sees its own opening tag at depth 1 and reads the id and ref
				// attributes.
				_instanceData.startElement(iLocalName, iAttributes, iStack);
			}
			
			/// <summary>
			/// InstanceData calls this when a top-level instance closes; there is nothing left to
			/// finish here.
			/// </summary>
			public override void endElement(GenericDataStack iStack)
			{
			}
				
			public override void setValue(string iValue)
			{
			}
		}

		private partial class InstanceData : GenericData
		{
			public InstanceData(Hashtable iInstancesWithRef, Hashtable iInstancesWithId, Hashtable iClassTable, Vector iTemporaryInstances)
			{
				_values = new Vector();
				_instancesWithRef = iInstancesWithRef;
				_instancesWithId = iInstancesWithId;
				_classTable = iClassTable;
				_temporaryInstances = iTemporaryInstances;
			}
			
			/// <summary>
			/// Clears the per-attribute state. _depth is not reset, because it is already back at 0
			/// after the previous instance ended.
			/// </summary>
			public override void setInstance(Instance iInstance, Hashtable iAttrTable)
			{
				_instance = iInstance;
				_attributeName = null;
				_hash = null;
				_attrTable = iAttrTable;
				_values.removeAllElements();
				_currentValue = null;
			}
			
			/// <summary>
			/// Depth 1 is the instance element and depth 2 is an attribute element; anything deeper
			/// is a nested instance handed to a new handler.
			/// </summary>
			public override void startElement(string iLocalName, ParserAttributes iAttributes, GenericDataStack iStack)
			{
				_depth++;
				if (_depth == 1)
				{
					for (int i = 0; i < iAttributes.getLength(); i++)
						if (iAttributes.getQName(i).Equals("id")) _instancesWithId.put(iAttributes.getValue(i), _instance);
						else if (iAttributes.getQName(i).Equals("ref")) _instancesWithRef.put(_instance, iAttributes.getValue(i));
				}
				else if (_depth == 2)
				{
					// Consecutive elements with the same name are values of one multi-valued
					// attribute, and a different name flushes the collected values. For example,
					// <tag>a</tag><tag>b</tag><size>3</size> flushes ["a","b"] for tag when size
					// opens.
					if (!iLocalName.Equals(_attributeName))
					{
						if (_hash != null) setInstanceValue();
						_attributeName = iLocalName;
						_hash = (HashAttributeDef) _attrTable.get(_attributeName);
						_values.removeAllElements();
						_currentValue = null;
						// xsi:nil="true", in any letter case, stores the replica's _nullInstance
						// at the attribute's index.
						for (int i = 0; i < iAttributes.getLength(); i++)
						if (iAttributes.getLocalName(i).Equals(SC_NIL) && iAttributes.getURI(i).Equals("http://www.w3.org/2001/XMLSchema-instance") && iAttributes.getValue(i).Equals("true", StringComparison.OrdinalIgnoreCase)) 
							_instance.setValueFromParser(_hash.index, _instance.getClassDef().getReplica()._nullInstance);
					}
					// Text is captured only while an attribute element is open.
					_tagOpened = true;
				}
				else if (_depth > 2)
				{
					// A nested instance needs a new handler because this one still owns the
					// enclosing instance. Text around the nested element is no longer captured.
					_currentValue = null;
					_tagOpened = false;
					HashClassDef hcd = (HashClassDef) _classTable.get(iLocalName);
					if (hcd == null) throw new ParserException("ClassDef not defined: " + iLocalName);
					_instanceData = new InstanceData(_instancesWithRef, _instancesWithId, _classTable, _temporaryInstances);
					_instanceData.setInstance(hcd.classdef.createInstance(), hcd.attributes);
					iStack.push(_instanceData);
					_instanceData.startElement(iLocalName, iAttributes, iStack);
				}
			}
			
			public override void endElement(GenericDataStack iStack)
			{
				_depth--;
				if (_depth == 0) // end of replica instance
				{
					// The last attribute is flushed here, since no following sibling will trigger
					// it.
					if (_hash != null) setInstanceValue();
					iStack.pop();
					// The handler below is told of this closing: ReplicaData ignores it, while an
					// enclosing InstanceData treats it as the end of its nested element.
					iStack.peek().endElement(iStack);
					_instance = null;
					_attributeName = null;
					_values.removeAllElements();
					_currentValue = null;
				}
				else if (_depth == 1) // end of attribute
				{
					// An empty attribute element contributes "", so each element counts as exactly
					// one value.
					if (_currentValue == null) _currentValue = "";
					_values.addElement(_currentValue);
					_currentValue = null;
					_tagOpened = false;
				}
				else if (_depth == 2) // end of nested instance
				{
					// This is reached through a nested handler's notification, and it records the
					// nested instance as the value. If one attribute element holds several nested
					// instances, each start clears _currentValue, so the last one is kept.
					if (_currentValue == null) _currentValue = _instanceData._instance;
				}
			}
			
			public override void setValue(string iValue)
			{
				if (_tagOpened)
				{
					// String attributes are decoded and other types are passed raw; each call
					// replaces _currentValue rather than appending.
					if (_hash != null && _hash.attributeDef.getAttributeType() == AttributeType.String)
					_currentValue = Util.decodeValue(iValue);
					else
					_currentValue = iValue;
				}
			}
			
			private void setInstanceValue()
			{
				// Nothing is stored when no values were collected or when isCleared reports true
				// for the attribute's index.
				if (_values.size() > 0 && !_instance.isCleared(_hash.index))
				{
					if (_hash.attributeDef.getAttributeType() == AttributeType.Relationship)
					{
						// Composition values are the nested Instance objects, which are also added
						// to _temporaryInstances.
						if (_hash.attributeDef.isCompositionMode())
						{
							if (_hash.attributeDef.isMultiValuated())
							{
								Instance[] attr = new Instance[_values.size()];
								_values.copyInto(attr);
								_instance.setValueFromParser(_hash.index, attr);
								for (int i = 0; i < attr.Length; i++) _temporaryInstances.addElement(attr[i]);
							}
							else
							{
								_instance.setValueFromParser(_hash.index, _values.elementAt(0));
								_temporaryInstances.addElement(_values.elementAt(0));
							}
						}
						else
						{
							// A non-composition relationship stores its text values as strings.
							if (_hash.attributeDef.isMultiValuated())
							{
								string[] ids = new string[_values.size()];
								_values.copyInto(ids);
								_instance.setValueFromParser(_hash.index, ids);
							}
							else
							_instance.setValueFromParser(_hash.index, _values.elementAt(0));
						}
					}
					else
					{
						// Other types are converted by the attribute type. A single-valued
						// attribute uses only the first value, so ["3","4"] stores the conversion
						// of "3".
						if (_hash.attributeDef.isMultiValuated())
						{
							string[] attr = new string[_values.size()];
							_values.copyInto(attr);
							_instance.setValueFromParser(_hash.index, _hash.attributeDef.getAttributeType().getObjectFromStrings(attr));
						}
						else
						_instance.setValueFromParser(_hash.index, _hash.attributeDef.getAttributeType().getObjectFromString((string)_values.elementAt(0)));
					}
				}
			}
		}
	}
}
