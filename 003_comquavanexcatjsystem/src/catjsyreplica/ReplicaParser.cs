/*
 * Turns a replica XML document into a Replica object by handling the parse events a SAX-style
 * parser reports. The schema part is handled first: each tag becomes a token that is pushed on an
 * integer stack and handed to the schema object on top of the schema stack. Once the schema tag
 * closes, a ReplicaData object is pushed on the data stack, and every later tag, end tag and text
 * goes to the top data object. The document may also hold only data and name its schema file on
 * the root tag. startDocument must come first because it creates the per-document state, and
 * endDocument resolves instance references, publishes the replica and drops that state.
 */
using System;
using System.Runtime.InteropServices;
using com.ms.vjsharp.lang;

using com.quavanex.catjsystem.catjsyxmlparser;

namespace com.quavanex.catjsystem.catjsyreplica
{
	[ComVisible(true)]
	
    /// <summary>
    /// Replica parser implementation.<br>
    /// Reads a replica xml file and creates the associated Replica object.<br>
    /// </summary>
    public partial class ReplicaParser : ISaxParser
    {
        /// <summary>
        /// Returns null until endDocument has seen a schema part, and keeps the last published
        /// replica between documents.
        /// </summary>
        public virtual Replica getReplica()
        {
            return _replica;
        }

        private partial class GenericObjectStack
        {
            /// <summary>
            /// Backing array; slots above _cursor are nulled by pop.
            /// </summary>
            private GenericObject[] _elts;
            /// <summary>
            /// Index of the top element, -1 when the stack is empty.
            /// </summary>
            private int _cursor;
            /// <summary>
            /// Callers must check isEmpty first, because on an empty stack this reads index -1 and
            /// the array access throws.
            /// </summary>
            public virtual GenericObject peek()
            {
                return _elts[_cursor];
            } //-----------------------------------------------------------------

            public virtual GenericObject pop()
            {
                GenericObject elt = _elts[_cursor];
                // The slot is cleared so the stack no longer refers to the popped object.
                _elts[_cursor--] = null;
                return elt;
            } //-----------------------------------------------------------------

            public virtual void push(GenericObject o)
            {
                // Grows by 16 slots only when the top is already the last slot: with 16 slots and
                // _cursor at 15, the array becomes 32 long and the new element goes to index 16.
                if (_cursor >= _elts.Length - 1)
                {
                    GenericObject[] tmp = _elts;
                    _elts = new GenericObject[tmp.Length + 16];
                    Array.Copy(tmp,0,_elts,0,tmp.Length);
                }
                _elts[++_cursor] = o;
            } //-----------------------------------------------------------------

            public virtual bool isEmpty()
            {
                return _cursor == -1;
            } //-----------------------------------------------------------------

			public GenericObjectStack()
			{{
					_cursor = -1;
					_elts = new GenericObject[16];
				}}
            //-----------------------------------------------------------------
        }

        private partial class GenericDataStack
        {
            /// <summary>
            /// Backing array; slots above _cursor are nulled by pop.
            /// </summary>
            private GenericData[] _elts;
            /// <summary>
            /// Index of the top element, -1 when empty; peek and pop need a non-empty stack.
            /// </summary>
            private int _cursor;
            public virtual GenericData peek()
            {
                return _elts[_cursor];
            } //-----------------------------------------------------------------

            public virtual GenericData pop()
            {
                GenericData elt = _elts[_cursor];
                // The slot is cleared so the stack no longer refers to the popped object.
                _elts[_cursor--] = null;
                return elt;
            } //-----------------------------------------------------------------

            public virtual void push(GenericData o)
            {
                // Grows by 16 slots when full, copying existing elements so their indexes stay the
                // same.
                if (_cursor >= _elts.Length - 1)
                {
                    GenericData[] tmp = _elts;
                    _elts = new GenericData[tmp.Length + 16];
                    Array.Copy(tmp,0,_elts,0,tmp.Length);
                }
                _elts[++_cursor] = o;
            } //-----------------------------------------------------------------

            public virtual bool isEmpty()
            {
                return _cursor == -1;
            } //-----------------------------------------------------------------

			public GenericDataStack()
			{{
					_cursor = -1;
					_elts = new GenericData[16];
				}}
            //-----------------------------------------------------------------
        }

        /// <summary>
        /// Holds the schema token of each open schema tag. Its emptiness marks the end of the
        /// schema part in endElement.
        /// </summary>
        private class IntegerStack
        {
            private int _cursor;
            private int[] _elts;
			
            public virtual int peek()
            {
                return _elts[_cursor];
            } //-----------------------------------------------------------------

            /// <summary>
            /// The old value stays in the array because only the cursor moves.
            /// </summary>
            public virtual int pop()
            {
                return _elts[_cursor--];
            } //-----------------------------------------------------------------

            public virtual void push(int o)
            {
                if (_cursor >= _elts.Length - 1)
                {
                    int[] tmp = _elts;
                    _elts = new int[tmp.Length + 16];
                    Array.Copy(tmp,0,_elts,0,tmp.Length);
                }
                _elts[++_cursor] = o;
            } //-----------------------------------------------------------------

            public virtual bool isEmpty()
            {
                return _cursor == -1;
            } //-----------------------------------------------------------------

            public virtual int size()
            {
                return _cursor + 1;
            } //-----------------------------------------------------------------

            /// <summary>
            /// Indexes from the bottom, where 0 is the first value pushed.
            /// </summary>
            public virtual int elementAt(int i)
            {
                return _elts[i];
            } //-----------------------------------------------------------------

			public IntegerStack()
			{{
					_cursor = -1;
					_elts = new int[16];
				}}
			//-----------------------------------------------------------------
		}

		[ComVisible(true)]
		
        private class HashClassDef
        {
            public ClassDef classdef;
            public java.util.Hashtable attributes;

			public HashClassDef()
			{{
				}}
		}

		[ComVisible(true)]
		
        private class HashAttributeDef
        {
            public AttributeDef attributeDef;
            public int index;

			public HashAttributeDef()
			{{
				}}
		}

        /// <summary>
        /// Per-document parse state: created by startDocument, shared with the schema and data
        /// objects through their startElement and endElement calls, and set to null by endDocument.
        /// </summary>
        private class Xml
        {
            /// <summary>
            /// Maps each prefix currently in scope to its namespace URI and holds one URI per
            /// prefix.
            /// </summary>
            public java.util.Hashtable namespaces;
            public IntegerStack stackinst;
            public GenericObjectStack schemaObjectStack;
            public GenericDataStack dataObjectStack;
            public java.util.Hashtable schemaKeyrefs;
            public string schemaPrefix;
            /// <summary>
            /// True while tags are inside the schema part, from the schema start tag until
            /// stackinst empties.
            /// </summary>
            public bool bSchema;

			public Xml()
			{{
					namespaces = new java.util.Hashtable();
					stackinst = new IntegerStack();
					schemaObjectStack = new GenericObjectStack();
					dataObjectStack = new GenericDataStack();
					schemaKeyrefs = new java.util.Hashtable();
				}}
		}

        private const string SC_NIL = "nil";
        private const string SC_NAME = "name";
        private const string SC_BASE = "base";
        private const string SC_TYPE = "type";
        private const string SC_VALUE = "value";
        private const string SC_REFER = "refer";
        private const string SC_XPATH = "xpath";
        private const string SC_MAXOCCURS = "maxOccurs";
        private const string SC_UNBOUNDED = "unbounded";
        private const string SC_SCHEMALOCATION = "schemaLocation"; 
        private const string SC_NAMESPACE = "namespace";
        /// <summary>
        /// Tokens for tags in the Replica.NSPROPERTIES namespace, handed to the schema objects the
        /// same way as the tokens Schema.getSchemaToken returns.
        /// </summary>
        private const int SC_PROPERTY = 2004;
        private const int SC_FIELD = 2005;
        private const int SC_FIELDVALUE = 2006;
        private string _externalXsd;
		
		private	Replica	_replica;
		private	Xml		_xml;

		public ReplicaParser()
		{
		}

		/// <summary>
		/// The schema part starts at the schema tag and lasts until it ends. Its tags are turned
		/// into schema tokens (the ds: property tags into SC_PROPERTY, SC_FIELD and SC_FIELDVALUE)
		/// and given to the handler on top of the schema stack. Other tags are instances, given to
		/// the data stack once the schema is read.
		/// </summary>
		/// <exception cref="com.quavanex.catjsystem.catjsyxmlparser.ParserException"></exception>
		public virtual void startElement(string uri, string localName, string qName, ParserAttributes attributes)
		{
			// Inside the schema part, each tag's namespace decides its token.
			if (_xml.bSchema)
			{
				// The enclosing tag's token gives context to the token lookup and to the check on
				// foreign tags.
				int previous = _xml.stackinst.peek();
				int token;
				if (StringImpl.equals(uri, Replica.NSPROPERTIES))
					token = StringImpl.equals(localName, "property") ? SC_PROPERTY : (StringImpl.equals(localName, "field") ? SC_FIELD : SC_FIELDVALUE);
				else if (StringImpl.equals(uri, Schema.W3CSCHEMA))
					token = Schema.getSchemaToken(localName, previous);
				else if (previous == Schema.TOK_NONE || previous == Schema.TOK_APPINFO || previous == Schema.TOK_DOCUMENTATION)
					token = Schema.TOK_NONE;
				else
					throw new ParserException("Unexpected tag " + qName);
				// Pushed before the handler runs, so every start tag in the schema part, including
				// a TOK_NONE one, is matched by the pop in endElement.
				_xml.stackinst.push(token);
				// The imported schema is read and stored before the schema object sees the import
				// tag, so its namespace is already in _referencedReplicas.
				if (token == Schema.TOK_IMPORT)
					importReplica(attributes);
				((GenericObject) _xml.schemaObjectStack.peek()).startElement(token, attributes, _xml);
			}
			else if (StringImpl.equals(uri, Schema.W3CSCHEMA) && StringImpl.equals(localName, Schema.SCHEMAWORDS[Schema.TOK_SCHEMA]))
			{
				// Entering schema mode with TOK_SCHEMA as the only token means the matching schema
				// end tag empties stackinst and ends the schema part.
				_xml.bSchema = true;
				_xml.stackinst.push(Schema.TOK_SCHEMA);
				_xml.schemaObjectStack.push(new ReplicaSchemaObject());
				((GenericObject) _xml.schemaObjectStack.peek()).startElement(Schema.TOK_SCHEMA, attributes, _xml);
			}
			else if (!_xml.dataObjectStack.isEmpty())
				_xml.dataObjectStack.peek().startElement(localName, attributes, _xml.dataObjectStack);
			else if (getAttributeValue(attributes, "xsi:" + SC_SCHEMALOCATION) != null)
			{
				// The root of a data-only document names its schema file after the namespace in
				// xsi:schemaLocation. That file is read as the schema part, and the data follows.
				string location = getAttributeValue(attributes, "xsi:" + SC_SCHEMALOCATION);
				ReplicaSchemaObject schema = new ReplicaSchemaObject();
				// The attribute value is cut at its first space, and the trimmed rest is taken as
				// the file location, resolved with this parser through Replica.getAbsoluteFile.
				schema._replica = Replica.readFromXmlFile(Replica.getAbsoluteFile(StringImpl.trim(StringImpl.substring(location, StringImpl.indexOf(location, ' '))), this).getPath());
				_xml.schemaObjectStack.push(schema);
				// Data tags go straight to a ReplicaData built on the loaded replica; bSchema
				// stays false because no schema tags follow.
				_xml.dataObjectStack.push(new ReplicaData(schema._replica, schema._subclasses));
			}
			// Other tags before the schema, such as the root tag of a replica document, are skipped.
		}
		//-----------------------------------------------------------------

		/// <summary>
		/// An imported schema is read as a Replica of its own and kept under its namespace, for
		/// the classes that extend or reuse its classes.
		/// </summary>
		private void importReplica(ParserAttributes iAttributes)
		{
			// Both attributes are looked up by exact qualified name, so prefixed forms of them are
			// not matched.
			string ns = getAttributeValue(iAttributes, SC_NAMESPACE);
			string location = getAttributeValue(iAttributes, SC_SCHEMALOCATION);
			// A missing attribute or an unreadable schema stops the parse with a ParserException.
			if (ns == null || location == null)
				throw new ParserException("import needs namespace and schemaLocation");
			java.io.File file = Replica.getAbsoluteFile(location, this);
			Replica replica = Replica.readFromXmlFile(file.getPath());
			if (replica == null)
				throw new ParserException("no replica schema in " + location);
			((ReplicaSchemaObject) _xml.schemaObjectStack.peek())._referencedReplicas.put(ns, replica);
		}

		/// <summary>
		/// Returns the value of the first attribute whose qualified name equals iQName, or null
		/// when none does. The match is on the literal prefix, so a root tag that binds the
		/// schema-instance namespace to a prefix other than xsi is not matched.
		/// </summary>
		private static string getAttributeValue(ParserAttributes iAttributes, string iQName)
		{
			for (int i = 0; i < iAttributes.getLength(); i++)
			{
				if (StringImpl.equals(iAttributes.getQName(i), iQName))
					return iAttributes.getValue(i);
			}
			return null;
		}

		/// <summary>
		/// @exception com.quavanex.catjsystem.catjsyxmlparser.ParserException
		/// </summary>
		public virtual void endElement(string uri, string localName, string qName)
		{
			// The token is popped before the schema object's endElement runs, so stackinst then
			// holds the tokens of the enclosing tags.
			if (_xml.bSchema)
			{
				_xml.stackinst.pop();
				((GenericObject) _xml.schemaObjectStack.peek()).endElement(_xml);
				// An empty stackinst means the schema tag itself has closed, and the data part
				// begins with a ReplicaData built on the finished replica and its subclasses.
				if (_xml.stackinst.isEmpty())
				{
					_xml.bSchema = false;
					Replica replica = ((ReplicaSchemaObject) _xml.schemaObjectStack.peek()).getReplica();
					java.util.Vector subclasses = ((ReplicaSchemaObject) _xml.schemaObjectStack.peek()).getSubClasses();
					_xml.dataObjectStack.push(new ReplicaData(replica,subclasses));
				}
			}
			else
			{
				// End tags outside the schema part before any data object exists, such as those of
				// the wrapper tags before the schema, are ignored.
				if (!_xml.dataObjectStack.isEmpty())
					_xml.dataObjectStack.peek().endElement(_xml.dataObjectStack);
			}
		}
		//-----------------------------------------------------------------

		/// <summary>
		/// @exception com.quavanex.catjsystem.catjsyxmlparser.ParserException
		/// </summary>
		public virtual void characters(char[] ch, int start, int length)
		{
			// Text goes to the top data object as a string and also, when one exists, to the top
			// schema object as the raw character range. After the schema part, both get the same
			// text.
			if (!_xml.dataObjectStack.isEmpty())
			{
				GenericData data = (GenericData) _xml.dataObjectStack.peek();
				string str = new string(ch,start,length);
				data.setValue(str);
			}
			if (!_xml.schemaObjectStack.isEmpty())
				((GenericObject) _xml.schemaObjectStack.peek()).setValue(ch,start,length);
		}
		//-----------------------------------------------------------------

		/// <summary>
		/// @exception com.quavanex.catjsystem.catjsyxmlparser.ParserException
		/// </summary>
		public virtual void startDocument()
		{
			// Starts from empty stacks and no namespaces, so a parser instance can be reused for
			// another document.
			_xml = new Xml();
		}
		//-----------------------------------------------------------------

		/// <summary>
		/// @exception com.quavanex.catjsystem.catjsyxmlparser.ParserException
		/// </summary>
		public virtual void endDocument()
		{
			// This expects the top data object to be the ReplicaData pushed when the schema ended
			// or for a data-only root.
			if(!_xml.dataObjectStack.isEmpty())
			{
				ReplicaData replicaData = (ReplicaData)_xml.dataObjectStack.peek();
				java.util.Hashtable instancesWithId		= replicaData._instancesWithId;
				java.util.Hashtable instancesWithRef	= replicaData._instancesWithRef;
				java.util.Vector	subclasses			= replicaData._subclasses;
				Replica				replica				= replicaData._replica;

				// References are resolved before temporary instances are removed, so the
				// resolution can still use them.
				replica.getClasses().resolveInstanceReferences(
					subclasses,instancesWithId,instancesWithRef);

				java.util.Enumeration tmpInstances =
					replicaData._temporaryInstances.elements();
				while(tmpInstances.hasMoreElements())
				{
					Instance tmpInstance = (Instance) tmpInstances.nextElement();
					// A temporary instance with no related instances is taken out of its class's
					// instance list. Otherwise only its related instances are taken out of their
					// classes' lists.
					if(tmpInstance._relatedInstances == null)
					{
						java.util.List _temporaryVectorOfTemporaryInstances =
							tmpInstance.getClassDef().getInstances()._items;
						int _positionInVectorOfTemporaryInstances =
							_temporaryVectorOfTemporaryInstances.indexOf(tmpInstance);
						// indexOf gives -1 for an instance that is not listed, and that case is
						// skipped.
						if(_positionInVectorOfTemporaryInstances != -1)
						{
							_temporaryVectorOfTemporaryInstances.remove(
								_positionInVectorOfTemporaryInstances);
						}
					}
					else
					{
						for(int i=0;i<tmpInstance._relatedInstances.Length;i++)
						{
							Instance relatedInstance =
								tmpInstance._relatedInstances[i];
							java.util.List _temporaryVectorOfTemporaryInstances =
								relatedInstance.getClassDef().getInstances()._items;
							int _positionInVectorOfTemporaryInstances =
								_temporaryVectorOfTemporaryInstances.indexOf(
								relatedInstance);
							if(_positionInVectorOfTemporaryInstances != -1)
							{
								_temporaryVectorOfTemporaryInstances.remove(
									_positionInVectorOfTemporaryInstances);
							}
						}
					}
				}
			}
			// The replica is published only if a schema part was read, in the document or from the
			// file that a data-only root names. Any other document leaves getReplica returning null.
			if(!_xml.schemaObjectStack.isEmpty())
			{
				_replica = ((ReplicaSchemaObject) _xml.schemaObjectStack.peek()).getReplica();
				// Passes whatever setExternalXsd last stored, which is null if it was never
				// called.
				_replica.setRuntimeView(_externalXsd);
			}
			// Dropping the state means any further event needs startDocument to run again.
			_xml = null;
		} //-----------------------------------------------------------------

		/// <summary>
		/// @exception com.quavanex.catjsystem.catjsyxmlparser.ParserException
		/// </summary>
		public virtual void startPrefixMapping(string prefix, string uri)
		{
			_xml.namespaces.put(prefix, uri);
			// The prefix bound to the W3C schema namespace is kept with its colon: prefix "xs"
			// gives "xs:".
			if (StringImpl.equals("http://www.w3.org/2001/XMLSchema", uri))
				_xml.schemaPrefix = prefix + ":";
		}
		//-----------------------------------------------------------------
		
		/// <summary>
		/// @exception com.quavanex.catjsystem.catjsyxmlparser.ParserException
		/// </summary>
		public virtual void endPrefixMapping(string prefix)
		{
			// The URI is read before the mapping is removed, so the schema prefix is cleared only
			// when the prefix that ends is bound to the schema namespace.
			string uri = (string) _xml.namespaces.get(prefix);
			if (StringImpl.equals("http://www.w3.org/2001/XMLSchema", uri))
				_xml.schemaPrefix = null;
			_xml.namespaces.remove(prefix);
		}
		//-----------------------------------------------------------------

		public virtual string getSchemaLocation()
		{
			return null;
		}
		//-----------------------------------------------------------------

		public virtual bool isNamespaceAware()
		{
			return true;
		}
		//-----------------------------------------------------------------

		public virtual void setExternalXsd(string iExternalXsd)
		{
			_externalXsd = iExternalXsd;
		}

        /// <summary>
        /// Builds a new array from deep copies of the old properties and their fields, then merges
        /// in the new properties by name. A property whose name is not among the old ones is
        /// appended as a copy, so old order is kept and new names follow in their own order. For a
        /// property that exists, each new field with a known name overwrites that entry in the
        /// fields array, and each unknown field is added. Example: old [A(x)] with new [A(y), B(z)]
        /// gives [A(x, y), B(z)].
        /// </summary>
        private static Property[] mergeProperties(Property[] oldProperties, Property[] newProperties)
        {
            Property[] tmpResult = new Property[oldProperties.Length];
            for (int index1 = 0; index1 < tmpResult.Length; index1++)
            {
                tmpResult[index1] = new Property(oldProperties[index1].getPropertyName());

                PropertyField[] fields = oldProperties[index1].getPropertyFields();
                for (int index2 = 0; index2 < fields.Length; index2++)
                {
                    PropertyField tmpField = new PropertyField(
                        fields[index2].getName(),fields[index2].getType(),
                        fields[index2].isMultiValuated());
                    // A value is copied only when set, so the copy keeps the new field's unset
                    // state otherwise.
                    if (fields[index2].getValue() != null)
                        tmpField.setValue(fields[index2].getValue());
                    tmpResult[index1].addField(tmpField);
                }
            }
            for (int index1 = 0; index1 < newProperties.Length; index1++)
            {
                string name = newProperties[index1].getPropertyName();
                bool bfound = false;
                // Names are looked up among the old properties, and tmpResult starts as a copy of
                // those, so the loop at 498 finds the same name in tmpResult.
                for (int index2 = 0; index2 < oldProperties.Length; index2++)
                {
                    if (StringImpl.equals(name,oldProperties[index2].getPropertyName()))
                    {
                        bfound = true;
                        break;
                    }
                }
                if (!bfound)
                {
                    // Grows the array by one for each appended property.
                    Property[] tmp = tmpResult;
                    tmpResult = new Property[tmp.Length+1];
                    Array.Copy(tmp,0,tmpResult,0,tmp.Length);
                    tmpResult[tmp.Length] = new Property(name);

                    PropertyField[] fields = newProperties[index1].getPropertyFields();
                    for (int index2 = 0; index2 < fields.Length; index2++)
                    {
                        PropertyField tmpField = new PropertyField(
                            fields[index2].getName(),fields[index2].getType(),
                            fields[index2].isMultiValuated());
                        if (fields[index2].getValue() != null)
                            tmpField.setValue(fields[index2].getValue());
                        tmpResult[tmp.Length].addField(tmpField);
                    }
                }
                else
                {
                    for (int index2 = 0; index2 < tmpResult.Length; index2++)
                    {
                        if (StringImpl.equals(name,tmpResult[index2].getPropertyName()))
                        {
                            PropertyField[] oldFields = tmpResult[index2].getPropertyFields();
                            PropertyField[] newFields = newProperties[index1].getPropertyFields();
                            for (int index3 = 0; index3 < newFields.Length; index3++)
                            {
                                // name is reused for the field name here, which is safe because
                                // the property loop breaks right after.
                                name = newFields[index3].getName();
                                bool bnew = true;
                                for (int index4 = 0; index4 < oldFields.Length; index4++)
                                {
                                    if (StringImpl.equals(name,oldFields[index4].getName()))
                                    {
                                        oldFields[index4] = new PropertyField(
                                            newFields[index3].getName(),newFields[index3].getType(),
                                            newFields[index3].isMultiValuated());
                                        if (newFields[index3].getValue() != null)
                                            oldFields[index4].setValue(newFields[index3].getValue());
                                        bnew = false;
                                        break;
                                    }
                                }
                                if (bnew)
                                {
                                    PropertyField tmpField = new PropertyField(
                                        newFields[index3].getName(),newFields[index3].getType(),
                                        newFields[index3].isMultiValuated());
                                    if (newFields[index3].getValue() != null)
                                        tmpField.setValue(newFields[index3].getValue());
                                    tmpResult[index2].addField(tmpField);
                                    // The fields are read again so a later new field with the same
                                    // name finds the one just added.
                                    oldFields = tmpResult[index2].getPropertyFields();
                                }
                            }
                            break;
                        }
                    }
                }
            }
            return tmpResult;
        }

		/// <summary>
		/// Replaces all of the element's properties with iProperties, in array order.
		/// </summary>
		private static void setProperties(Element iElement, Property[] iProperties)
		{
			iElement.clearProperties();
			for (int i = 0; i < iProperties.Length; i++)
				iElement.addProperty(iProperties[i]);
		}
	}
}
