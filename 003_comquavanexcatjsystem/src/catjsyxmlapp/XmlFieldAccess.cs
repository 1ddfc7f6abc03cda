/*
 * Reads and writes one value of an object by reflection, either straight through a named field or
 * through a getter and setter pair, and converts between the value and its text form. One of the
 * init methods, called by the constructors, sets up an instance. It finds the member in the class
 * or a superclass, records its type, and rejects types other than string, primitives and sbyte
 * arrays. The third constructor parses the text that getSchemaInfo writes, so an accessor can be
 * stored as a string and rebuilt from it. setValue and getValue then use the recorded members,
 * passing the attribute name first when the getter takes a string.
 */
using System;
namespace com.quavanex.catjsystem.catjsyxmlapp
{
	[com.ms.vjsharp.cor.JavaFlags(32)]
	public class XmlFieldAccess
	{
		/// <summary>
		/// Parameter lists for finding the getter: first with no parameters, then with a single
		/// string for the attribute name.
		/// </summary>
		private static readonly System.Type[] noParameter;
		private static readonly System.Type[] stringParameter;
		private bool _bMandatory;
		private bool _bDirect;
		/// <summary>
		/// Set when the getter takes the attribute name, which then also goes first to the setter.
		/// </summary>
		private bool _bAttributeNameParameter;
		/// <summary>
		/// Type of the field or of the getter's return; fromString parses text into this type and
		/// isValidClass limits it.
		/// </summary>
		private java.lang.Class _type;
		private System.Reflection.FieldInfo _field;
		private System.Reflection.MethodInfo _getMethod;
		private System.Reflection.MethodInfo _setMethod;

		[com.ms.vjsharp.cor.JavaFlags(0)]
		public XmlFieldAccess(java.lang.Class clazz, string fieldName, bool bMandatory) {
		    init(clazz, fieldName, bMandatory); 
		    }
		
		[com.ms.vjsharp.cor.JavaFlags(0)]
		public XmlFieldAccess(java.lang.Class clazz, string getMethod, string setMethod, bool bMandatory) {
		    init(clazz, getMethod, setMethod, bMandatory); 
		    }
		
		/// <summary>
		/// Parses the form written by getSchemaInfo: mandatory, direct, and then either a field
		/// name or a getter and setter name, all separated by colons. Example:
		/// "true:false:getName:setName" gives mandatory true and direct false, and calls init with
		/// getName and setName, while "false:true:count" calls init with the field count.
		/// </summary>
		[com.ms.vjsharp.cor.JavaFlags(0)]
		public XmlFieldAccess(java.lang.Class clazz, string schemaString) {
		    int inx = com.ms.vjsharp.lang.StringImpl.indexOf(schemaString, ':');
		    // Boolean.valueOf gives true only for "true", ignoring case; any other text counts as
		    // false.
		    bool b1 = java.lang.Boolean.valueOf(com.ms.vjsharp.lang.StringImpl.substring(schemaString, 0, inx)).booleanValue(); // mandatory
		    string s1 = com.ms.vjsharp.lang.StringImpl.substring(schemaString, inx + 1);
		    inx = com.ms.vjsharp.lang.StringImpl.indexOf(s1, ':');
		    bool b2 = java.lang.Boolean.valueOf(com.ms.vjsharp.lang.StringImpl.substring(s1, 0, inx)).booleanValue(); // direct
		    s1 = com.ms.vjsharp.lang.StringImpl.substring(s1, inx + 1);
		    if (b2) 
		        init(clazz, s1, b1);
		    else {
		        inx = com.ms.vjsharp.lang.StringImpl.indexOf(s1, ':');
		        string s2 = com.ms.vjsharp.lang.StringImpl.substring(s1, 0, inx);
		        string s3 = com.ms.vjsharp.lang.StringImpl.substring(s1, inx + 1);
		        init(clazz, s2, s3, b1);
		    }
		    }
		
		[com.ms.vjsharp.cor.JavaFlags(0)]
		public virtual java.lang.Class getType() {
		    return _type;
		}
		
		[com.ms.vjsharp.cor.JavaFlags(0)]
		public virtual bool isMandatory() {
		    return _bMandatory;
		}
		
		[com.ms.vjsharp.cor.JavaFlags(0)]
		public virtual void getSchemaInfo(java.lang.StringBuffer sb) {
		    // StringBuffer.append(bool) writes true or false, which the schema-string constructor
		    // reads back with Boolean.valueOf.
		    sb.append(_bMandatory).append(':').append(_bDirect).append(':');
		    if (_bDirect)
		        sb.append(_field.Name);
		    else
		        sb.append(_getMethod.Name).append(':').append(_setMethod.Name);
		}
		
		[com.ms.vjsharp.cor.JavaFlags(0)]
		public virtual void init(java.lang.Class clazz, string fieldName, bool bMandatory) {
		    _bDirect = true;
		    _bMandatory = bMandatory;
		    // Searches the class and its superclasses; an absent field or an unsupported field
		    // type ends in RuntimeException.
		    _field = getField(clazz, fieldName);
		    if (_field == null)
		        throw new java.lang.RuntimeException(new java.lang.StringBuffer().append("class ").append(clazz.getName()).append(" does not contain ").append(fieldName).ToString());
		    System.Type t = _field.FieldType;
		    _type = java.lang.Class.FromType(t);
		    if (!isValidClass(_type))
		        throw new java.lang.RuntimeException(new java.lang.StringBuffer().append("class ").append(_type.getName()).append(" not supported as field").ToString());
		    }
		
		[com.ms.vjsharp.cor.JavaFlags(0)]
		public virtual void init(java.lang.Class clazz, string getMethod, string setMethod, bool bMandatory) {
		    _bDirect = false;
		    _bMandatory = bMandatory;
		    // The getter is looked up with no parameters first, and only if that fails is a form
		    // taking one string tried. Example: for a class that has only getValue(string), the
		    // first lookup returns null, the second finds it, and the setter is then sought as
		    // taking (string, value type).
		    _getMethod = this.getMethod(clazz, getMethod, noParameter);
		    if (_getMethod == null) {
		        _getMethod = this.getMethod(clazz, getMethod, stringParameter);
		        if (_getMethod == null)
		            throw new java.lang.RuntimeException(new java.lang.StringBuffer().append("method ").append(getMethod).append(" is invalid as getMethod").ToString());
		        _bAttributeNameParameter = true;
		    }
		    System.Type t = _getMethod.ReturnType;
		    _type = java.lang.Class.FromType(t);
		    if (!isValidClass(_type))
		        throw new java.lang.RuntimeException(new java.lang.StringBuffer().append("class ").append(_getMethod.ReturnType.Name).append(" not supported for getting values").ToString());
		    // The setter's parameter list follows from the getter: the value type alone, or string
		    // then the value type, so the setter must take exactly the getter's return type.
		    System.Type[] parameters;
		    if (_bAttributeNameParameter)
		        parameters = new System.Type[] { typeof(string), _type.ToType() };
		    else
		        parameters = new System.Type[] { _type.ToType() };
		    _setMethod = this.getMethod(clazz, setMethod, parameters);
		    if (_setMethod == null)
		        throw new java.lang.RuntimeException(new java.lang.StringBuffer().append("method ").append(setMethod).append(" is invalid as setMethod").ToString());
		    }
		
		/// <summary>
		/// Converts the text to the type of the field or accessor and stores it in obj. A getter
		/// that takes the attribute name has a setter that takes it too.
		/// </summary>
		[com.ms.vjsharp.cor.JavaFlags(0)]
		public virtual void setValue(object obj, string attributeName, string value) {
		    // The text is converted before any member is touched, so a parse exception leaves obj
		    // unchanged.
		    object v = fromString(value);
		    if (_bDirect)
		        _field.SetValue(obj, v);
		    else if (_bAttributeNameParameter)
		        _setMethod.Invoke(obj, new object[] { attributeName, v });
		    else
		        _setMethod.Invoke(obj, new object[] { v });
		}
		
		/// <summary>
		/// Reads the field or getter of obj as text; null when it holds no value.
		/// </summary>
		[com.ms.vjsharp.cor.JavaFlags(0)]
		public virtual string getValue(object obj, string attributeName) {
		    object v;
		    if (_bDirect)
		        v = _field.GetValue(obj);
		    else if (_bAttributeNameParameter)
		        v = _getMethod.Invoke(obj, new object[] { attributeName });
		    else
		        v = _getMethod.Invoke(obj, new object[0]);
		    // Formats by runtime type. Floats and doubles use Java's toString, byte arrays go
		    // through Util.base64, and other values use invariant-culture formatting, so the text
		    // does not vary with the machine's locale.
		    if (v == null)
		        return null;
		    if (v is string)
		        return (string)v;
		    // Written in lower case, where .NET would give True or False; fromString reads either
		    // back through Boolean.valueOf.
		    if (v is bool)
		        return ((bool)v) ? "true" : "false";
		    if (v is float)
		        return java.lang.Float.toString((float)v);
		    if (v is double)
		        return java.lang.Double.toString((double)v);
		    if (v is sbyte[])
		        return com.quavanex.catjsystem.catjsyxmlparser.Util.base64((sbyte[])v);
		    return System.Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture);
		}
		
		/// <summary>
		/// Text to value with the Java parsing rules of each type; byte arrays are base64 text.
		/// </summary>
		private object fromString(string value) {
		    // Chooses the parse by the recorded type; any type not matched below falls to the
		    // base64 conversion on the last line.
		    System.Type t = _type.ToType();
		    if (t == typeof(string))
		        return value;
		    if (t == typeof(bool))
		        return java.lang.Boolean.valueOf(value).booleanValue();
		    if (t == typeof(int))
		        return java.lang.Integer.parseInt(value);
		    if (t == typeof(short))
		        return java.lang.Short.parseShort(value);
		    // An sbyte is parsed as an int and then cast down, unlike short, which uses
		    // Short.parseShort.
		    if (t == typeof(sbyte))
		        return (sbyte)java.lang.Integer.parseInt(value);
		    if (t == typeof(long))
		        return java.lang.Long.parseLong(value);
		    if (t == typeof(float))
		        return java.lang.Float.valueOf(value).floatValue();
		    if (t == typeof(double))
		        return java.lang.Double.valueOf(value).doubleValue();
		    // Only the first character of the text is kept, and an empty string throws
		    // IndexOutOfRangeException.
		    if (t == typeof(char))
		        return value[0];
		    return com.quavanex.catjsystem.catjsyxmlparser.Util.base64(value);
		}
		
		[com.ms.vjsharp.cor.JavaFlags(0)]
		public virtual System.Reflection.FieldInfo getField(java.lang.Class clazz, string fieldName) {
		    // Walks up through getSuperclass because GetField on a derived type does not return
		    // private fields declared in a base class; the loop ends when getSuperclass gives
		    // null.
		    for (java.lang.Class cls = clazz; cls != null; cls = cls.getSuperclass()) {
		        System.Type type = cls.ToType();
		        System.Reflection.FieldInfo fi = type.GetField(fieldName, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.FlattenHierarchy);
		        if (fi != null)
		            return fi;
		    }
		    return null;
		}
		
		[com.ms.vjsharp.cor.JavaFlags(0)]
		public virtual System.Reflection.MethodInfo getMethod(java.lang.Class clazz, string methodName, System.Type[] parameters) {
		    for (java.lang.Class cls = clazz; cls != null; cls = cls.getSuperclass()) {
		        System.Type type = cls.ToType();
		        // Matches by name and exact parameter types in each class up the chain, as
		        // getField does, and returns null when no class in the chain has such a method.
		        System.Reflection.MethodInfo mi = type.GetMethod(methodName, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.FlattenHierarchy, null, parameters, null);
		        if (mi != null)
		            return mi;
		    }
		    return null;
		}
		
		[com.ms.vjsharp.cor.JavaFlags(0)]
		public virtual bool isValidClass(java.lang.Class cls) {
		    // True for string, for any primitive type and for sbyte arrays, and false for every
		    // other type.
		    return !(cls != java.lang.Class.FromType(typeof(string)) && !cls.isPrimitive() && cls != java.lang.Class.FromType(typeof(sbyte[])));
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
		
		static XmlFieldAccess() {
		    noParameter = new System.Type[0];
		    stringParameter = new System.Type[] { typeof(string) };
		}
	}
}
