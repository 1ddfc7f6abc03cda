namespace com.quavanex.catjsystem.catjsyreplica
{
    /// <summary>
    /// Represents the type of a catalog attribute.
    /// <p>
    /// Multiple attributes or none of a given type may be present in each
    /// semantic unit contained within a message.
    /// </p>
    /// </summary>
    /// <seealso cref="com.quavanex.catjsystem.catjsyreplica.IAttributeType">
    /// </seealso>
    [System.Runtime.InteropServices.ComVisible(true)]
    [com.ms.vjsharp.cor.JavaInterfaces("1;com/quavanex/catjsystem/catjsyreplica/IAttributeType;")]
    public class AttributeType : com.quavanex.catjsystem.catjsyreplica.IAttributeType
    {
        /// <summary>
        /// Internal store for the ValueType instances.
        /// <p>
        /// This allows the <c>AttributeType</c> to be found from a
        /// a <c>ValueType</c> name.
        /// </p>
        /// </summary>
        private static java.util.Hashtable hashRegisteredAttributeTypes;
        
        /// <summary>Type of this attribute type.</summary>
        private com.quavanex.catjsystem.catjsyreplica.ValueType _valueType;
        
        /// <summary>Attribute type that can contain increasing integer values.</summary>
        public static readonly com.quavanex.catjsystem.catjsyreplica.AttributeType Integer;
        
        /// <summary>Attribute type that can contain double precision floating point values.</summary>
        public static readonly com.quavanex.catjsystem.catjsyreplica.AttributeType Double;
        
        /// <summary>Attribute type that can contain date values.</summary>
        public static readonly com.quavanex.catjsystem.catjsyreplica.AttributeType Date;
        
        /// <summary>Attribute type that can contain boolean values (yes/true or no/false).</summary>
        public static readonly com.quavanex.catjsystem.catjsyreplica.AttributeType Boolean;
        
        /// <summary>Attribute type that can contain base64 encoded binary values.</summary>
        public static readonly com.quavanex.catjsystem.catjsyreplica.AttributeType Binary;
        
        /// <summary>Attribute type that can contain integer values in the range of short.</summary>
        public static readonly com.quavanex.catjsystem.catjsyreplica.AttributeType Short;
        
        /// <summary>Attribute type that can contain integer values in the range of long.</summary>
        public static readonly com.quavanex.catjsystem.catjsyreplica.AttributeType Long;
        
        /// <summary>Attribute type that can contain floating point values.</summary>
        public static readonly com.quavanex.catjsystem.catjsyreplica.AttributeType Float;
        
        /// <summary>Attribute type that can contain string values.</summary>
        public static readonly com.quavanex.catjsystem.catjsyreplica.AttributeType String;
        
        /// <summary>
        /// Attribute type that can contain
        /// <c><A HREF="com.quavanex.catjsystem.catjsyreplica.Instance.html">Instance</A></c> values.
        /// </summary>
        public static readonly com.quavanex.catjsystem.catjsyreplica.AttributeType Relationship;
        
        /// <summary>
        /// Attribute type that can contain
        /// <c>byte[]</c> values.
        /// </summary>
        public static readonly com.quavanex.catjsystem.catjsyreplica.AttributeType BinaryRelationship;

        /// <summary>
        /// The table is created before the types, since each constructor registers itself in it.
        /// </summary>
        static AttributeType()
        {
            hashRegisteredAttributeTypes = new java.util.Hashtable();
            Integer = new com.quavanex.catjsystem.catjsyreplica.AttributeType(com.quavanex.catjsystem.catjsyreplica.ValueType.Integer);
            Double = new com.quavanex.catjsystem.catjsyreplica.AttributeType(com.quavanex.catjsystem.catjsyreplica.ValueType.Double);
            Date = new com.quavanex.catjsystem.catjsyreplica.AttributeType(com.quavanex.catjsystem.catjsyreplica.ValueType.Date);
            Boolean = new com.quavanex.catjsystem.catjsyreplica.AttributeType(com.quavanex.catjsystem.catjsyreplica.ValueType.Boolean);
            Binary = new com.quavanex.catjsystem.catjsyreplica.AttributeType(com.quavanex.catjsystem.catjsyreplica.ValueType.Binary);
            Short = new com.quavanex.catjsystem.catjsyreplica.AttributeType(com.quavanex.catjsystem.catjsyreplica.ValueType.Short);
            Long = new com.quavanex.catjsystem.catjsyreplica.AttributeType(com.quavanex.catjsystem.catjsyreplica.ValueType.Long);
            Float = new com.quavanex.catjsystem.catjsyreplica.AttributeType(com.quavanex.catjsystem.catjsyreplica.ValueType.Float);
            String = new com.quavanex.catjsystem.catjsyreplica.AttributeType(com.quavanex.catjsystem.catjsyreplica.ValueType.String);
            Relationship = new com.quavanex.catjsystem.catjsyreplica.AttributeType(new ValueTypeRelationship());
            BinaryRelationship = new com.quavanex.catjsystem.catjsyreplica.AttributeType(new ValueTypeBinaryRelationship());
        }

        /// <summary>Creates a AttributeType class instance</summary>
        /// <param name="iValueType">the ValueType of this attribute type</param>
        [com.ms.vjsharp.cor.JavaFlags(4)]
        public AttributeType(com.quavanex.catjsystem.catjsyreplica.ValueType iValueType)
        {
            // The XSD name must be non-empty, must not change when XML-encoded (so it can go into
            // an attribute as is), and must not be registered yet.
            _valueType = iValueType;
            string xsdType = getXsdType();
            if ((xsdType == null) || (com.ms.vjsharp.lang.StringImpl.length(xsdType) == 0) || !com.ms.vjsharp.lang.StringImpl.equals(com.quavanex.catjsystem.catjsyxmlparser.Util.encodeValue(xsdType), xsdType))
                throw new java.lang.RuntimeException("AttributeType error: " + xsdType + " is invalid");
            if (getAttributeTypeFromXsd(xsdType) != null)
                throw new java.lang.RuntimeException("AttributeType error: " + xsdType + " already registered");
            // Registration takes place in the constructor, so creating a second type with the same
            // XSD name throws.
            hashRegisteredAttributeTypes.put(xsdType, this);
        }

    //-- implements ---------------------

        /// <see cref="com.quavanex.catjsystem.catjsyreplica.ValueType.getName">
        /// </see>
        public virtual string getName()
        {
            return _valueType.getName();
        }

        /// <see cref="com.quavanex.catjsystem.catjsyreplica.ValueType.isValidObject">
        /// </see>
        public virtual bool isValidObject(bool bMulti, object obj)
        {
            return _valueType.isValidObject(bMulti, obj);
        }

        /// <see cref="com.quavanex.catjsystem.catjsyreplica.ValueType.getXsdType">
        /// </see>
        public virtual string getXsdType()
        {
            return _valueType.getXsdType();
        }

        /// <see cref="com.quavanex.catjsystem.catjsyreplica.ValueType.getObjectFromString">
        /// </see>
        public virtual object getObjectFromString(string str)
        {
            return _valueType.getObjectFromString(str);
        }

        /// <see cref="com.quavanex.catjsystem.catjsyreplica.ValueType.getObjectFromStrings">
        /// </see>
        public virtual object getObjectFromStrings(string[] str)
        {
            return _valueType.getObjectFromStrings(str);
        }

        /// <see cref="com.quavanex.catjsystem.catjsyreplica.ValueType.getStringFromObject">
        /// </see>
        public virtual string getStringFromObject(object obj)
        {
            return _valueType.getStringFromObject(obj);
        }

        /// <see cref="com.quavanex.catjsystem.catjsyreplica.ValueType.getStringsFromObject">
        /// </see>
        public virtual string[] getStringsFromObject(object obj)
        {
            return _valueType.getStringsFromObject(obj);
        }

        /// <see cref="com.quavanex.catjsystem.catjsyreplica.ValueType.isLengthConstraintVerified">
        /// </see>
        public virtual bool isLengthConstraintVerified(bool bMulti, int length, object obj)
        {
            return _valueType.isLengthConstraintVerified(bMulti, length, obj);
        }

    //-- service calls ---------------------
        /// <summary>
        /// Retrieves an <c>AttributeType</c> instance by using the xsd name
        /// of the corresponding <c>ValueType</c> as the lookup key.
        /// </summary>
        /// <param name="xsd">Name of a <c>ValueType</c> to locate</param>
        /// <returns>The requested <c>AttributeType</c> or null</returns>
        public static com.quavanex.catjsystem.catjsyreplica.AttributeType getAttributeTypeFromXsd(string xsd)
        {
            return (com.quavanex.catjsystem.catjsyreplica.AttributeType)hashRegisteredAttributeTypes.get(xsd);
        }
        
        /// <summary>
        /// Retrieves an enumeration of the registered <c>AttributeType</c> instances.
        /// </summary>
        /// <returns>An enumeration of the <c>AttributeType</c> names.</returns>
        [com.ms.vjsharp.cor.JavaFlags(12)]
        public static java.util.Enumeration getAttributeTypes()
        {
            // Returns the XSD name keys, not the AttributeType objects.
            return hashRegisteredAttributeTypes.keys();
        }
        
        [com.ms.vjsharp.cor.JavaFlags(4227077)]
        [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
        public virtual object MemberwiseClone()
        {
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			return base.MemberwiseClone();
        }
        
        /// <summary>Returns a &lt;String&gt; representation of the object.</summary>
        [com.ms.vjsharp.cor.JavaFlags(4227073)]
        public override string ToString()
        {
            return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
        }

    //-- inner classes ---------------------

        /// <summary>
        /// Extends the functional methods of <c>ValueType</c> when
        /// it is acting as an instance or list of instance references
        /// (relationships)
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        [com.ms.vjsharp.cor.JavaFlags(42)]
        private class ValueTypeRelationship : com.quavanex.catjsystem.catjsyreplica.ValueType
        {
            /// <summary>Creates a ValueType for use as a Relationship</summary>
            public ValueTypeRelationship() : 
                    base(false)
            {
            }
            
            /// <see cref="com.quavanex.catjsystem.catjsyreplica.ValueType.getName">
            /// </see>
            public override string getName()
            {
                return "Relationship";
            }
            
            /// <summary>
            /// The XML data type for relationships is NMTOKEN. This is to
            /// allow references to XML IDs (which can be any string).
            /// </summary>
            public override string getXsdType()
            {
                return "NMTOKEN";
            }

        //-- implements ---------------------

            /// <see cref="com.quavanex.catjsystem.catjsyreplica.ValueType.isValidObject">
            /// </see>
            public override bool isValidObject(bool bMulti, object obj)
            {
                if (obj == null)
                    return false;
                // A multi-valued relationship must be an Instance array; a single value must be
                // one Instance.
                if (bMulti)
                    return obj is Instance[];
                return obj is com.quavanex.catjsystem.catjsyreplica.Instance;
            }
            
            /// <see cref="com.quavanex.catjsystem.catjsyreplica.ValueType.getObjectFromString">
            /// </see>
            public override object getObjectFromString(string str)
            {
                // Relationships have no string form; every conversion returns null.
                return null;
            }
            
            /// <see cref="com.quavanex.catjsystem.catjsyreplica.ValueType.getObjectFromStrings">
            /// </see>
            public override object getObjectFromStrings(string[] str)
            {
                return null;
            }
            
            /// <see cref="com.quavanex.catjsystem.catjsyreplica.ValueType.getStringFromObject">
            /// </see>
            public override string getStringFromObject(object obj)
            {
                return null;
            }
            
            /// <see cref="com.quavanex.catjsystem.catjsyreplica.ValueType.getStringsFromObject">
            /// </see>
            public override string[] getStringsFromObject(object obj)
            {
                return null;
            }
        }
        
        /// <summary>
        /// Extends the functional methods of ValueType when
        /// it is acting as a byte[] attribute (binary)
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        [com.ms.vjsharp.cor.JavaFlags(42)]
        private class ValueTypeBinaryRelationship : com.quavanex.catjsystem.catjsyreplica.ValueType
        {
            /// <summary>Creates a ValueType for use as a Binary</summary>
            public ValueTypeBinaryRelationship() : 
                    base(false)
            {
            }

            /// <see cref="com.quavanex.catjsystem.catjsyreplica.ValueType.getName">
            /// </see>
            public override string getName()
            {
                return "BinaryRelationship";
            }

            /// <see cref="com.quavanex.catjsystem.catjsyreplica.ValueType.getXsdType">
            /// </see>
            public override string getXsdType()
            {
                return "hexBinary";
            }

        //-- implements ---------------------

            /// <see cref="com.quavanex.catjsystem.catjsyreplica.ValueType.isValidObject">
            /// </see>
            public override bool isValidObject(bool bMulti, object obj)
            {
                if (obj == null)
                    return false;
                // A single value must be a byte array. A multi value is either a byte-array array
                // or an object array whose items are all byte arrays.
                if (!bMulti)
                    return obj is sbyte[];
                if (obj is sbyte[][])
                    return true;
                java.lang.Class c = com.ms.vjsharp.lang.ObjectImpl.getClass(obj);
                if (!c.isArray() || !(obj is object[]))
                    return false;
                // isArray alone does not make this cast succeed; an array of a primitive type such
                // as int[] is also an array but is not an object[].
                object[] objs = (object[])obj;
                // An empty array passes, so a multi value with no items is valid.
                foreach (object o in objs)
                {
                    if (!(o is sbyte[]))
                        return false;
                }
;
                return true;
            }
            
            /// <see cref="com.quavanex.catjsystem.catjsyreplica.ValueType.getObjectFromString">
            /// </see>
            public override object getObjectFromString(string str)
            {
                // Values are converted between raw bytes and hexadecimal text, which matches the
                // hexBinary XSD type.
                return com.quavanex.catjsystem.catjsyxmlparser.Util.hexa(str);
            }

            /// <see cref="com.quavanex.catjsystem.catjsyreplica.ValueType.getObjectFromStrings">
            /// </see>
            public override object getObjectFromStrings(string[] str)
            {
                object[] ret = new object[str.Length];
                for (int i = 0; i < ret.Length; i++)
                    ret[i] = getObjectFromString(str[i]);
                return ret;
            }
            
            /// <see cref="com.quavanex.catjsystem.catjsyreplica.ValueType.getStringFromObject">
            /// </see>
            public override string getStringFromObject(object obj)
            {
                return com.quavanex.catjsystem.catjsyxmlparser.Util.hexa((sbyte[])obj);
            }
            
            /// <see cref="com.quavanex.catjsystem.catjsyreplica.ValueType.getStringsFromObject">
            /// </see>
            public override string[] getStringsFromObject(object obj)
            {
                object[] os = (object[])obj;
                string[] ret = new string[os.Length];
                for (int i = 0; i < os.Length; i++)
                    ret[i] = getStringFromObject(os[i]);
                return ret;
            }
            
            /// <see cref="com.quavanex.catjsystem.catjsyreplica.ValueType.isLengthConstraintVerified">
            /// </see>
            public override bool isLengthConstraintVerified(bool bMulti, int length, object obj)
            {
                // The limit counts bytes per value and is checked on each value separately, not on
                // the total. With length 4, values of 3 and 4 bytes pass and one of 5 bytes fails.
                if (bMulti)
                {
                    object[] t = (object[])obj;
                    foreach (sbyte[] elt in t)
                    {
                        if (elt.Length > length)
                            return false;
                    }
;
                    return true;
                }
                else
                {
                    sbyte[] t = (sbyte[])obj;
                    return t.Length <= length;
                }
            }
        }
    }
}
