namespace com.quavanex.catjsystem.catjsyreplica
{
    /// <summary>Definition of an Enovia catalog attribute</summary>
    [com.ms.vjsharp.cor.JavaInterfaces("2;com/quavanex/catjsystem/binarystream/Streamable;com/quavanex/catjsystem/catjsyreplica/IAttributeDef;")]
    public class AttributeDef : com.quavanex.catjsystem.catjsyreplica.Element, com.quavanex.catjsystem.binarystream.Streamable, com.quavanex.catjsystem.catjsyreplica.IAttributeDef
    {
        private com.quavanex.catjsystem.catjsyreplica.AttributeType _attributeType;
        
        private com.quavanex.catjsystem.catjsyreplica.ClassDef _classDef;
        
        private int _length;
        
        private bool _multiValuated;
        
        private bool _compositionMode;
        
        private string _documentation;
        
        /// <summary>AttributeDef constructor</summary>
        /// <param name="iAttributeName">
        /// AttributeDef name
        /// </param>
        /// <param name="iAttributeType">
        /// AttributeDef type
        /// </param>
        public AttributeDef(string iAttributeName, com.quavanex.catjsystem.catjsyreplica.AttributeType iAttributeType) : 
                base()
        {
            // -1 means no length limit. ToString and marshall test for exactly -1.
            _length = -(1);
            // The type is required because the XSD export, ToString and serialization all call
            // into it.
            if (iAttributeType == null)
            {
                throw new java.lang.IllegalArgumentException("AttributeType may not be null");
            }
;
            _attributeType = iAttributeType;
            base.setName(iAttributeName);
        }
        
        /// <summary>Gets the attribute type</summary>
        public virtual com.quavanex.catjsystem.catjsyreplica.AttributeType getAttributeType()
        {
            return _attributeType;
        }

        /// <summary>Gets the containing class definition</summary>
        public virtual com.quavanex.catjsystem.catjsyreplica.ClassDef getClassDef()
        {
            return _classDef;
        }
        
        /// <summary>Gets the max length</summary>
        /// <returns>-1 if not set</returns>
        public virtual int getLength()
        {
            return _length;
        }
        
        /// <summary>
        /// Sets the maximum length of the values for this attribute.
        /// The length is expressed in bytes when using the Unicode
        /// character encoding, ISO Latin-1 character encoding or UTF-8
        /// character encoding.
        /// <p>
        /// The length is interpreted differently for character versus
        /// binary data.  For character data, it represents the maximum
        /// number of characters.  For binary data, it represents the
        /// maximum number of bytes.
        /// </p>
        /// </summary>
        /// <param name="iLength">
        /// The maximum length of the attribute in character/bytes.  The value
        /// -1 is interpreted to mean an unlimited maximum attribute length.
        /// </param>
        public virtual void setLength(int iLength)
        {
            _length = iLength;
        }
        
        /// <summary>Checks if this attribute is multi-valuated</summary>
        public virtual bool isMultiValuated()
        {
            return _multiValuated;
        }
        
        /// <summary>Sets the multi-valuation state of the attribute</summary>
        /// <param name="bMulti">
        /// true if multi-valuated
        /// </param>
        public virtual void setMultiValuation(bool bMulti)
        {
            _multiValuated = bMulti;
        }
        
        /// <summary>Sets the composition mode</summary>
        public virtual void setCompositionMode(bool bCompo)
        {
            _compositionMode = bCompo;
        }
        
        /// <summary>Checks if AttributeDef is in composition mode</summary>
        public virtual bool isCompositionMode()
        {
            return _compositionMode;
        }
        
        /// <summary>
        /// Field order here must match readObject exactly. The type is stored by its XSD name, not
        /// as an object.
        /// </summary>
        [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
        public override void writeObject(com.quavanex.catjsystem.binarystream.ObjectOutputStream oStream)
        {
            base.writeObject(oStream);
            // The type is stored by XSD name so that reading resolves it to the single registered
            // AttributeType instance, which keeps the reference comparisons in isEqual and
            // ToString valid.
            oStream.writeObject(_attributeType.getXsdType());
            oStream.writeObject(_classDef);
            oStream.writeInt(_length);
            oStream.writeBoolean(_multiValuated);
            oStream.writeBoolean(_compositionMode);
        }
        
        [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
        public override void readObject(com.quavanex.catjsystem.binarystream.ObjectInputStream iStream)
        {
            base.readObject(iStream);
            // An XSD name that is not registered gives a null type, and ToString and marshall then
            // fail.
            _attributeType = com.quavanex.catjsystem.catjsyreplica.AttributeType.getAttributeTypeFromXsd(com.ms.vjsharp.lang.__n214b0f1c28eed475ce67c68b.genCastToString(iStream.readObject()));
            _classDef = (com.quavanex.catjsystem.catjsyreplica.ClassDef)iStream.readObject();
            _length = iStream.readInt();
            _multiValuated = iStream.readBoolean();
            _compositionMode = iStream.readBoolean();
        }
        
        /// <summary>
        /// Used for deserialization; it leaves the type null until readObject runs.
        /// </summary>
        [com.ms.vjsharp.cor.JavaFlags(4)]
        public AttributeDef()
        {
            _length = -(1);
        }
        
        public override string ToString()
        {
            java.lang.StringBuffer buff = new java.lang.StringBuffer();
            buff.append("AttributeDef ").append(base.ToString()).append(" Type=").append(_attributeType.getName());
            if (_length != -(1))
                buff.append(" MaxLength=").append(_length);
            buff.append(" MultiValuated=").append(_multiValuated);
            // Composition mode is shown only for relationships, the only type whose export uses
            // it.
            if (_attributeType == com.quavanex.catjsystem.catjsyreplica.AttributeType.Relationship)
                buff.append(" CompositionMode=").append(_compositionMode);
            return buff.ToString();
        }
        
        [com.ms.vjsharp.cor.JavaFlags(4)]
        [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
        public override void marshall(java.io.Writer iWriter)
        {
            // Every element is optional and nillable. Multi-valued attributes become
            // maxOccurs="unbounded".
            iWriter.write("<xs:element name=\"");
            iWriter.write(getXmlEncodedName());
            iWriter.write("\" form=\"unqualified\" nillable=\"true\" minOccurs=\"0\"");
            if (_multiValuated)
                iWriter.write(" maxOccurs=\"unbounded\"");
            // A composed relationship is exported as an element with lax content, with no XSD type
            // on the element.
            if ((_attributeType == com.quavanex.catjsystem.catjsyreplica.AttributeType.Relationship) && _compositionMode)
            {
                iWriter.write(">");
                base.marshall(iWriter);
                iWriter.write("<xs:complexType>");
                iWriter.write("<xs:choice>");
                iWriter.write("<xs:any processContents=\"lax\"/>");
                iWriter.write("</xs:choice>");
                iWriter.write("</xs:complexType>");
                iWriter.write("</xs:element>");
            }
            else
            {
                // A length limit needs an inline simpleType restriction because a type attribute
                // cannot carry maxLength. For example, String with length 40 gives a restriction
                // on xs:string with maxLength 40.
                if (_length != -(1))
                {
                    iWriter.write(">");
                    base.marshall(iWriter);
                    iWriter.write("<xs:simpleType>");
                    iWriter.write("<xs:restriction base=\"xs:");
                    iWriter.write(_attributeType.getXsdType());
                    iWriter.write("\">");
                    iWriter.write("<xs:maxLength value=\"");
                    iWriter.write(com.ms.vjsharp.lang.StringImpl.valueOf(_length));
                    iWriter.write("\"/>");
                    iWriter.write("</xs:restriction>");
                    iWriter.write("</xs:simpleType>");
                    iWriter.write("</xs:element>");
                }
                else
                {
                    iWriter.write(" type=\"xs:");
                    iWriter.write(_attributeType.getXsdType());
                    iWriter.write("\"");
                    // With no properties the element is self-closed. Otherwise the base class
                    // writes them inside the element.
                    if (getProperties().Length == 0)
                        iWriter.write("/>");
                    else
                    {
                        iWriter.write(">");
                        base.marshall(iWriter);
                        iWriter.write("</xs:element>");
                    }
                }
            }
        }
        
        [com.ms.vjsharp.cor.JavaFlags(4)]
        public virtual void setClassDef(com.quavanex.catjsystem.catjsyreplica.ClassDef iClassDef)
        {
            _classDef = iClassDef;
        }
        
        /// <summary>
        /// The owning class and the documentation are left out of the comparison.
        /// </summary>
        public override bool isEqual(object anotherObject)
        {
            if (anotherObject == null || !(anotherObject is com.quavanex.catjsystem.catjsyreplica.AttributeDef))
                return false;
            com.quavanex.catjsystem.catjsyreplica.AttributeDef other = (com.quavanex.catjsystem.catjsyreplica.AttributeDef)anotherObject;
            if (!(base.isEqual(other)))
                return false;
            // Types are compared by reference, which relies on there being one registered instance
            // per XSD name.
            if (_attributeType != other._attributeType)
                return false;
            if (_length != other._length)
                return false;
            if (_multiValuated != other._multiValuated)
                return false;
            if (_compositionMode != other._compositionMode)
                return false;
            return true;
        }
        
        [com.ms.vjsharp.cor.JavaFlags(4)]
        public virtual void setDocumentation(string documentation)
        {
            _documentation = documentation;
        }
        
        public virtual string getDocumentation()
        {
            return _documentation;
        }
    }

    /// <summary>
    /// List of <c><A HREF="com.quavanex.catjsystem.catjsyreplica.AttributeDef.html">AttributeDef</A></c> objects
    /// </summary>
    [com.ms.vjsharp.cor.JavaInterfaces("2;com/quavanex/catjsystem/binarystream/Streamable;com/quavanex/catjsystem/catjsyreplica/IAttributeDefList;")]
    public class AttributeDefList : com.quavanex.catjsystem.binarystream.Streamable, com.quavanex.catjsystem.catjsyreplica.IAttributeDefList
    {
        private java.util.Vector _items;
        
        private com.quavanex.catjsystem.catjsyreplica.ClassDef _classDef;
        
        [com.ms.vjsharp.cor.JavaFlags(4)]
        public AttributeDefList(com.quavanex.catjsystem.catjsyreplica.ClassDef iClassDef)
        {
            _items = new java.util.Vector();
            this._classDef = iClassDef;
        }
        
        /// <summary>Gets the AttributeDef at the specified position</summary>
        public virtual com.quavanex.catjsystem.catjsyreplica.AttributeDef getItem(int iIndex)
        {
            return (com.quavanex.catjsystem.catjsyreplica.AttributeDef)_items.elementAt(iIndex);
        }
        
        /// <summary>
        /// Appends an <c><A HREF="com.quavanex.catjsystem.catjsyreplica.AttributeDef.html">AttributeDef</A></c> to the end of the list.
        /// </summary>
        /// <param name="iAttributeDef">
        /// the AttributeDef object to be appended
        /// </param>
        public virtual void add(com.quavanex.catjsystem.catjsyreplica.AttributeDef iAttributeDef)
        {
            // A null entry or the same object twice is rejected. Duplicates are found by indexOf,
            // which uses the Vector's equality test.
            if (iAttributeDef == null)
                throw new java.lang.IllegalArgumentException();
            if (_items.indexOf(iAttributeDef, 0) != -(1))
                throw new java.lang.IllegalArgumentException();
            _items.addElement(iAttributeDef);
            // Adding sets the attribute's owner, widens the class's instances by one, and clears
            // the replica's runtime view so it is rebuilt.
            iAttributeDef.setClassDef(_classDef);
            _classDef.getInstances().incrementSize();
            com.quavanex.catjsystem.catjsyreplica.Replica rep = _classDef.getReplica();
            if (rep != null)
                rep.clearRuntimeViewReference();
        }
        
        /// <summary>
        /// Searches the list for the specified <c><A HREF="com.quavanex.catjsystem.catjsyreplica.AttributeDef.html">AttributeDef</A></c> object and
        /// returns its position in this list.  If this list contains more than
        /// one element that matches the specified object, the position of the
        /// first matching element is returned.
        /// </summary>
        /// <param name="iAttributeDef">
        /// the AttributeDef object to be searched for.
        /// </param>
        /// <returns>
        /// the index in this list of the first occurrence of the
        /// specified object, or -1 if this list does not contain this object.
        /// </returns>
        public virtual int indexOf(com.quavanex.catjsystem.catjsyreplica.AttributeDef iAttributeDef)
        {
            return _items.indexOf(iAttributeDef, 0);
        }
        
        /// <summary>Removes an <c><A HREF="com.quavanex.catjsystem.catjsyreplica.AttributeDef.html">AttributeDef</A></c> from the list.</summary>
        /// <param name="iAttributeDef">
        /// the AttributeDef to be removed
        /// </param>
        public virtual void remove(com.quavanex.catjsystem.catjsyreplica.AttributeDef iAttributeDef)
        {
            int ir_index = indexOf(iAttributeDef);
            if (ir_index != -(1))
                remove(ir_index);
        }
        
        /// <summary>Removes an <c><A HREF="com.quavanex.catjsystem.catjsyreplica.AttributeDef.html">AttributeDef</A></c> from the list.</summary>
        /// <param name="iIndex">
        /// the position of the AttributeDef to be removed
        /// </param>
        public virtual void remove(int iIndex)
        {
            // An index out of range is ignored without an error.
            if ((iIndex < 0) || (iIndex >= _items.size()))
                return ;
            _items.removeElementAt(iIndex);
            // The instance store is cut at the same index, so list positions and instance slots
            // must stay in step.
            _classDef.getInstances().removeAt(iIndex);
            com.quavanex.catjsystem.catjsyreplica.Replica rep = _classDef.getReplica();
            if (rep != null)
                rep.clearRuntimeViewReference();
        }
        
        /// <returns>Returns the number of elements in this list.</returns>
        public virtual int getCount()
        {
            return _items.size();
        }
        
        /// <returns>Returns the containing class definition</returns>
        [com.ms.vjsharp.cor.JavaFlags(4)]
        public virtual com.quavanex.catjsystem.catjsyreplica.ClassDef getClassDef()
        {
            return _classDef;
        }
        
        [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
        public virtual void writeObject(com.quavanex.catjsystem.binarystream.ObjectOutputStream oStream)
        {
            oStream.writeObject(_classDef);
            oStream.writeObject(_items);
        }
        
        [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
        public virtual void readObject(com.quavanex.catjsystem.binarystream.ObjectInputStream iStream)
        {
            // Must mirror the order in writeObject: class definition first, then the items.
            _classDef = (com.quavanex.catjsystem.catjsyreplica.ClassDef)iStream.readObject();
            _items = (java.util.Vector)iStream.readObject();
        }
        
        /// <summary>
        /// Used for deserialization; _classDef stays null until readObject, so add and remove would
        /// fail before then.
        /// </summary>
        [com.ms.vjsharp.cor.JavaFlags(4)]
        public AttributeDefList()
        {
            _items = new java.util.Vector();
        }
        
        [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
        [com.ms.vjsharp.cor.JavaFlags(4)]
        public virtual void marshall(java.io.Writer iWriter)
        {
            java.util.Enumeration items = _items.elements();
            while (items.hasMoreElements())
            {
                ((com.quavanex.catjsystem.catjsyreplica.AttributeDef)items.nextElement()).marshall(iWriter);
            }
;
        }
        
        public override string ToString()
        {
            java.lang.StringBuffer buff = new java.lang.StringBuffer();
            buff.append("AttributeDefs=").append(_items);
            return buff.ToString();
        }
        
        public virtual bool isEqual(object anotherObject)
        {
            if (anotherObject == null || !(anotherObject is com.quavanex.catjsystem.catjsyreplica.AttributeDefList))
                return false;
            com.quavanex.catjsystem.catjsyreplica.AttributeDefList other = (com.quavanex.catjsystem.catjsyreplica.AttributeDefList)anotherObject;
            if (_items.size() != other._items.size())
                return false;
            // Order matters: two lists with the same definitions in another order are not equal.
            for (int i = 0; i < _items.size(); i++)
            {
                com.quavanex.catjsystem.catjsyreplica.AttributeDef adThis = (com.quavanex.catjsystem.catjsyreplica.AttributeDef)_items.elementAt(i);
                com.quavanex.catjsystem.catjsyreplica.AttributeDef adOther = (com.quavanex.catjsystem.catjsyreplica.AttributeDef)other._items.elementAt(i);
                if (!adThis.isEqual(adOther))
                    return false;
            }
;
            return true;
        }
        
        [com.ms.vjsharp.cor.JavaFlags(4227077)]
        [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
        public virtual object MemberwiseClone()
        {
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			return base.MemberwiseClone();
        }
    }
}
