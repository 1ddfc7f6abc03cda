/*
 * Maps one XML element name to a class implementing ICATXml and uses that mapping three ways: to
 * create objects while parsing, to write objects back as XML and to emit an XSD complexType. Each
 * element holds ordered attribute accessors, an optional text accessor, child elements, child
 * applications whose elements it may also contain, and an optional catch-all for unknown tags.
 * getHelper resolves a child tag or class by searching the children, then the child application
 * elements, then the catch-all. writeXsd marks elements as written so shared or cyclic children
 * are emitted once, and reset must clear those marks before the next schema is written.
 */
using System;
using com.quavanex.catjsystem.catjsyxmlapp;
using com.quavanex.catjsystem.catjsyxmlparser;
using com.ms.vjsharp.cor;
using com.ms.vjsharp.lang;
using java.lang.reflect;

namespace com.quavanex.catjsystem.catjsyxmlapp
{
	[com.ms.vjsharp.cor.JavaInterfaces("1;com/quavanex/catjsystem/catjsyxmlapp/IXmlHelper;")]
	public class CATXmlElement : IXmlHelper
	{
		[com.ms.vjsharp.cor.JavaFlags(4)]
		public CATXmlAnyElement _any = null;

		[com.ms.vjsharp.cor.JavaFlags(4)]
		public String _name = null;

		[com.ms.vjsharp.cor.JavaFlags(4)]
		public java.lang.Class _class = null;
		
		/// <summary>
		/// Signature of the preferred constructor: exactly one ICATXml parameter, which receives
		/// the parent node.
		/// </summary>
		private static readonly System.Type[] constructorParameter;

		private System.Type _type = null;

		/// <summary>
		/// Chosen once in init; its parameter count tells createInstance whether to pass the
		/// parent.
		/// </summary>
		private System.Reflection.ConstructorInfo _constructor = null;
		
		/// <summary>
		/// Grows by one slot per addChildElement; the order matters because getHelper returns the
		/// first match.
		/// </summary>
		private CATXmlElement[] _children = null;

		private CATXmlApplication[] _childApps = null;

		private Boolean _bAllowAny = false;

		/// <summary>
		/// _attributes and _ordered are parallel lists: entry i of _ordered is the pooled attribute
		/// name and entry i of _attributes is its accessor, so the two are always appended
		/// together.
		/// </summary>
		private java.util.Vector _attributes = null;

		private java.util.Vector _ordered = null;

		/// <summary>
		/// writeXsd sets this once the type has been written and reset clears it; it prevents
		/// repeated or endless output when elements share or cycle through children.
		/// </summary>
		private Boolean _bRecursionFlag = false;

		/// <summary>
		/// Reused argument buffer for the one-parameter constructor; createInstance clears it after
		/// each call so the parent is not kept alive.
		/// </summary>
		private object [] cstArg = new object[1];

		/// <summary>
		/// Accessor for the element's text; null when the element carries no text.
		/// </summary>
		private XmlFieldAccess _value = null;

		static CATXmlElement()
		{
			constructorParameter = new System.Type[] { typeof(ICATXml) };
		}

		/// <summary>
		/// Maps the tag name to the class cls, which implements ICATXml. Its objects are built with
		/// the constructor taking the parent node, or else the parameterless one.
		/// </summary>
		public CATXmlElement(String name, java.lang.Class cls)
		{
			_name = StringPool.addString(name);
			init(cls);
		}

		/// <summary>
		/// Builds the element from the JavaMapping value that appendAttributes writes in the
		/// schema: the class name, then ";name:info" per attribute, the text value under the name
		/// " " (space).
		/// </summary>
		public CATXmlElement(String name, String javaMapping)
		{
			_name = StringPool.addString(name);
			// Example: "a.B; :v;id:w" loads class a.B, builds the text accessor from "v" and maps
			// attribute "id" to an accessor built from "w". With no ';' the whole string is the
			// class name.
			int inx = StringImpl.indexOf(javaMapping, ';');
			// init must run before the loop because it creates the vectors the loop fills.
			init(java.lang.Class.forName((inx == -1) ? javaMapping : StringImpl.substring(javaMapping, 0, inx)));
			while (inx != -1)
			{
				int next = StringImpl.indexOf(javaMapping, ';', inx + 1);
				String entry = (next == -1) ? StringImpl.substring(javaMapping, inx + 1) : StringImpl.substring(javaMapping, inx + 1, next);
				int colon = StringImpl.indexOf(entry, ':');
				String attributeName = StringImpl.substring(entry, 0, colon);
				XmlFieldAccess acc = new XmlFieldAccess(_class, StringImpl.substring(entry, colon + 1));
				// The single-space name marks the text value entry that appendAttributes writes.
				if (StringImpl.equals(attributeName, " "))
				{
					_value = acc;
				}
				else
				{
					_attributes.addElement(acc);
					_ordered.addElement(StringPool.addString(attributeName));
				}
				inx = next;
			}
		}

		private void init(java.lang.Class cls)
		{
			// Rejects classes that do not implement ICATXml before doing any reflection on them.
			if (!java.lang.Class.FromType(typeof(ICATXml)).isAssignableFrom(cls))
			{
				throw new java.lang.RuntimeException("class " + cls.getName() + " does not implement ICATXml");
			}
			_class = cls;
			_type = cls.ToType();
			// Type.GetConstructor finds only public constructors; the one taking the parent is
			// preferred and the parameterless one is the fallback.
			_constructor = _type.GetConstructor(constructorParameter);
			if (_constructor == null)
			{
				_constructor = _type.GetConstructor(System.Type.EmptyTypes);
			}
			if (_constructor == null)
			{
				throw new java.lang.RuntimeException("class " + cls.getName() + " has no public constructor taking the parent or nothing");
			}
			_attributes = new java.util.Vector();
			_ordered = new java.util.Vector();
		}

		[com.ms.vjsharp.cor.JavaFlags(0)]
		public virtual String getXsdType(java.lang.Class cls)
		{
			// Only the primitive TYPE classes match the numeric and boolean cases, so boxed
			// classes such as java.lang.Integer fall through to null. Byte, short, long and char
			// map to names that are not built-in XSD types.
			if (cls == java.lang.Class.FromType(typeof(String)))
			{
				return "xs:string";
			}
			if (cls == java.lang.Boolean.TYPE)
			{
				return "xs:boolean";
			}
			if (cls == java.lang.Float.TYPE)
			{
				return "xs:float";
			}
			if (cls == java.lang.Double.TYPE)
			{
				return "xs:double";
			}
			if (cls == java.lang.Integer.TYPE)
			{
				return "xs:int";
			}
			if (cls == java.lang.Class.FromType(typeof(sbyte[])))
			{
				return "xs:base64Binary";
			}
			if (cls == java.lang.Byte.TYPE)
			{
				return "JavaByte";
			}
			if (cls == java.lang.Short.TYPE)
			{
				return "JavaShort";
			}
			if (cls == java.lang.Long.TYPE)
			{
				return "JavaLong";
			}
			if (cls == java.lang.Character.TYPE)
			{
				return "JavaCharacter";
			}
			return null;
		}

		public virtual void addChildElement(CATXmlElement child)
		{
			CATXmlElement[] oldChildren = null;

			if (child == null)
			{
				throw new java.lang.RuntimeException("child cannot be null");
			}
			// Each add copies the array into a new one slot longer and keeps insertion order; null
			// children are rejected but duplicates are not.
			if (_children == null)
			{
				_children = new CATXmlElement[1];
			}
			else
			{
				oldChildren = _children;
				_children = new CATXmlElement[oldChildren.Length + 1];
				java.lang.System.arraycopy(oldChildren, 0, _children, 0, oldChildren.Length);
			}
			_children[_children.Length - 1] = child;
		}

		public virtual void addChildApplication(CATXmlApplication child)
		{
			CATXmlApplication[] oldChildren = null;

			if (child == null)
			{
				throw new java.lang.RuntimeException("child cannot be null");
			}
			if (_childApps == null)
			{
				_childApps = new CATXmlApplication[1];
			}
			else
			{
				oldChildren = _childApps;
				_childApps = new CATXmlApplication[oldChildren.Length + 1];
				java.lang.System.arraycopy(oldChildren, 0, _childApps, 0, oldChildren.Length);
			}
			_childApps[_childApps.Length - 1] = child;
		}

		public virtual void allowAnyElement()
		{
			// The default catch-all builds CATXmlDefaultNode objects, and getHelper returns it for
			// any tag or class that is not otherwise mapped.
			_any = new CATXmlAnyElement(java.lang.Class.FromType(typeof(CATXmlDefaultNode)));
			_bAllowAny = true;
		}

		public virtual void allowAnyElement(java.lang.Class cls)
		{
			// A custom catch-all class must be CATXmlDefaultNode or a subclass of it.
			if (!(java.lang.Class.FromType(typeof(CATXmlDefaultNode)).isAssignableFrom(cls)))
			{
				throw new java.lang.RuntimeException("class " + cls + " does not extend CATXmlDefaultNode");
			}
			_any = new CATXmlAnyElement(cls);
			_bAllowAny = true;
		}

		public virtual void addAttribute(String attributeName, String fieldName, Boolean bMandatory)
		{
			if (attributeName == null)
			{
				throw new java.lang.RuntimeException("attributeName cannot be null");
			}
			if (fieldName == null)
			{
				throw new java.lang.RuntimeException("invalid fieldname");
			}
			// Vector.indexOf compares with equals, so a name already mapped by either overload is
			// refused even when it is a different string object.
			if (_ordered.indexOf(attributeName) != -1)
			{
				throw new java.lang.RuntimeException("duplicate Attribute " + attributeName);
			}
			XmlFieldAccess acc = new XmlFieldAccess(_class, fieldName, bMandatory);
			String pool = StringPool.addString(attributeName);
			_attributes.addElement(acc);
			_ordered.addElement(pool);
		}

		public virtual void addAttribute(String attributeName, String getMethod, String setMethod, Boolean bMandatory)
		{
			// Unlike the field-based overload, this one also rejects empty strings.
			if (attributeName == null || StringImpl.length(attributeName) == 0)
			{
				throw new java.lang.RuntimeException("attributeName is invalid");
			}
			if (getMethod == null || StringImpl.length(getMethod) == 0)
			{
				throw new java.lang.RuntimeException("getMethod is invalid");
			}
			if (setMethod == null || StringImpl.length(setMethod) == 0)
			{
				throw new java.lang.RuntimeException("setMethod is invalid");
			}
			if (_ordered.indexOf(attributeName) != -1)
			{
				throw new java.lang.RuntimeException("duplicate Attribute " + attributeName);
			}
			XmlFieldAccess acc = new XmlFieldAccess(_class, getMethod, setMethod, bMandatory);
			String pool = StringPool.addString(attributeName);
			_attributes.addElement(acc);
			_ordered.addElement(pool);
		}

		public virtual void setValue(String fieldName)
		{
			if (fieldName == null)
			{
				throw new java.lang.RuntimeException("invalid fieldname");
			}
			// Text mapped this way is always marked mandatory, and a later call replaces the
			// earlier accessor.
			XmlFieldAccess acc = new XmlFieldAccess(_class, fieldName, true);
			_value = acc;
		}

		public virtual void setValue(String getMethod, String setMethod)
		{
			if (getMethod == null || StringImpl.length(getMethod) == 0)
			{
				throw new java.lang.RuntimeException("getMethod is invalid");
			}
			if (setMethod == null || StringImpl.length(setMethod) == 0)
			{
				throw new java.lang.RuntimeException("setMethod is invalid");
			}
			XmlFieldAccess acc = new XmlFieldAccess(_class, getMethod, setMethod, true);
			_value = acc;
		}

		[com.ms.vjsharp.cor.JavaFlags(0)]
		public virtual void writeXsd(String ind, java.lang.StringBuffer sb)
		{
			// If the type was already written since the last reset, return, so a type shared by
			// several parents or reached through a cycle appears once.
			if (_bRecursionFlag)
			{
				return;
			}
			_bRecursionFlag = true;
			
			int i;
			if (_children != null)
			{
				// Children are written first, depth first, so each child complexType comes before
				// the parent that refers to it.
				for (i = 0; i < _children.Length; i++)
				{
					_children[i].writeXsd(ind, sb);
				}
			}

			String indent = ind;
			sb.append(indent);
			sb.append("<xs:complexType name=\"");
			sb.append(Util.encodeName(_name));
			sb.append("\">\n");
			// Each tab added here is taken back later by Substring(1), which removes one character
			// from the front; this balances only while ind itself consists of tabs. With ind set
			// to one tab, the complexType line gets one tab and its content two.
			indent +=  "\t";
			// Element content (children, application elements or the catch-all) becomes an
			// optional, unbounded choice followed by the attributes. Otherwise the type has only
			// text content, attributes, or both.
			if (_bAllowAny != false || (_children != null && _children.Length > 0) || (_childApps != null && _childApps.Length > 0))
			{
				sb.append(indent);
				sb.append("<xs:choice minOccurs=\"0\" maxOccurs=\"unbounded\">\n");
				indent +=  "\t";
				if (_children != null && _children.Length > 0)
				{
					for (i = 0; i < _children.Length; i++)
					{
						String name = Util.encodeName(_children[i]._name);
						sb.append(indent);
						sb.append("<xs:element name=\"");
						sb.append(name);
						sb.append("\" type=\"");
						// The encoded name serves as both element name and type name, matching the
						// complexType name that the child writes for itself.
						sb.append(name);
						sb.append("\"/>\n");
					}
				}
				if (_childApps != null && _childApps.Length > 0)
				{
					for (i = 0; i < _childApps.Length; i++)
					{
						CATXmlApplication child = _childApps[i];
						// Elements registered in a child application are also listed as allowed
						// children, in the application's own order.
						if (child._children != null && child._children.size() > 0)
						{
							for (int j = 0; j < child._children.size(); j++)
							{
								String name = Util.encodeName(((CATXmlElement)child._children.elementAt(j))._name);
								sb.append(indent);
								sb.append("<xs:element name=\"");
								sb.append(name);
								sb.append("\" type=\"");
								sb.append(name);
								sb.append("\"/>\n");
							}
						}
					}
				}
				if (_bAllowAny != false)
				{
					// processContents lax lets a validator accept unknown elements, checking them
					// only where it finds declarations.
					sb.append(indent).append("<xs:any processContents=\"lax\"/>\n");
				}
				indent = indent.Substring(1);
				sb.append(indent);
				sb.append("</xs:choice>\n");
				appendAttributes(indent, sb);
			}
			else
			{
				// With text and no element content, the attributes go inside a simpleContent
				// extension whose base is the XSD type of the text accessor.
				if (_value != null)
				{
					sb.append(indent);
					sb.append("<xs:simpleContent>\n");
					indent +=  "\t";
					sb.append(indent);
					sb.append("<xs:extension base=\"");
					sb.append(getXsdType(_value.getType()));
					sb.append("\">\n");
					indent +=  "\t";
					appendAttributes(indent, sb);
					indent = indent.Substring(1);
					sb.append(indent);
					sb.append("</xs:extension>\n");
					indent = indent.Substring(1);
					sb.append(indent);
					sb.append("</xs:simpleContent>\n");
				}
				else
				{
					appendAttributes(indent, sb);
				}
			}
			indent = indent.Substring(1);
			sb.append(indent);
			sb.append("</xs:complexType>\n");
		}

		[com.ms.vjsharp.cor.JavaFlags(0)]
		public virtual void appendAttributes(String indent, java.lang.StringBuffer sb)
		{
			sb.append(indent);
			// This fixed, prohibited JavaMapping attribute carries the mapping inside the schema.
			// It holds the class name, then "; :" and the text accessor info, then ";name:info"
			// for each attribute in declaration order, which is the format the string constructor
			// parses.
			sb.append("<xs:attribute name=\"JavaMapping\" type=\"xs:string\" use=\"prohibited\" fixed=\"");
			sb.append(_class.getName());
			if (_value != null)
			{
				sb.append(';');
				sb.append(' ');
				sb.append(':');
				_value.getSchemaInfo(sb);
			}
			for (int i = 0; i < _ordered.size(); i++)
			{
				String name = (String)_ordered.elementAt(i);
				XmlFieldAccess acc = (XmlFieldAccess)_attributes.elementAt(i);
				sb.append(';');
				sb.append(Util.encodeName(name));
				sb.append(':');
				acc.getSchemaInfo(sb);
			}
			sb.append("\"/>\n");
			for (int i = 0; i < _ordered.size(); i++)
			{
				String name = (String)_ordered.elementAt(i);
				XmlFieldAccess acc = (XmlFieldAccess)_attributes.elementAt(i);
				sb.append(indent);
				sb.append("<xs:attribute name=\"");
				sb.append(Util.encodeName(name));
				sb.append("\" type=\"");
				sb.append(getXsdType(acc.getType()));
				sb.append("\" use=\"");
				// Mandatory accessors become required attributes and all others become optional.
				sb.append((acc.isMandatory() != false) ? "required" : "optional");
				sb.append("\" form=\"unqualified\"/>\n");
			}
		}

		[com.ms.vjsharp.cor.JavaFlags(0)]
		public virtual void reset()
		{
			int i;
			// Stops at elements already cleared, so reset ends on cycles just as writeXsd does;
			// without reset, the next writeXsd would skip every element still marked.
			if (!_bRecursionFlag)
			{
				return ;
			}
			_bRecursionFlag = false;
			if (_children != null)
			{
				for (i = 0; i < _children.Length; i++)
				{
					_children[i].reset();
				}
			}
			if (_childApps != null)
			{
				for (i = 0; i < _childApps.Length; i++)
				{
					_childApps[i].reset();
				}
			}
		}

		/// <summary>
		/// Builds the object and sets the mapped attributes; attributes that are not mapped are
		/// ignored. The parent is passed when the class has a constructor for it.
		/// </summary>
		public virtual ICATXml createInstance(ICATXml parentxml, String tag, int attributeNumber, String[] attributeNames, String[] attributeValues)
		{
			ICATXml obj;
			// Reflection wraps any exception thrown by the mapped constructor in
			// TargetInvocationException.
			if (_constructor.GetParameters().Length == 1)
			{
				cstArg[0] = parentxml;
				obj = (ICATXml)_constructor.Invoke(cstArg);
				cstArg[0] = null;
			}
			else
			{
				obj = (ICATXml)_constructor.Invoke(new object[0]);
			}
			for (int i = 0; i < attributeNumber; i++)
			{
				// Attribute names come encoded as writeXml writes them.
				String name = Util.decodeName(attributeNames[i]);
				// Unmapped names give -1 and are skipped. Example: names {"id","x"} with only "id"
				// mapped set one value and ignore "x". Both arrays must hold at least
				// attributeNumber entries.
				int index = _ordered.indexOf(name);
				if (index != -1)
				{
					((XmlFieldAccess)_attributes.elementAt(index)).setValue(obj, name, attributeValues[i]);
				}
			}
			return obj;
		}

		/// <summary>
		/// Stores the text of the element, when a value is mapped.
		/// </summary>
		public virtual void setValue(ICATXml obj, String value)
		{
			if (_value != null && value != null)
			{
				_value.setValue(obj, _name, value);
			}
		}

		/// <summary>
		/// Writes the element of node with its attributes, its text value and its children, each
		/// child through the helper of its class; a child of an unknown class is left out.
		/// </summary>
		public virtual void writeXml(ICATXml node, String indent, java.lang.StringBuffer sb)
		{
			String tag = Util.encodeName(_name);
			sb.append(indent);
			sb.append('<');
			sb.append(tag);
			// Attributes are written in declaration order; an accessor that returns null leaves
			// its attribute out.
			for (int i = 0; i < _ordered.size(); i++)
			{
				String name = (String)_ordered.elementAt(i);
				String attributeValue = ((XmlFieldAccess)_attributes.elementAt(i)).getValue(node, name);
				if (attributeValue != null)
				{
					sb.append(' ');
					sb.append(Util.encodeName(name));
					sb.append('=');
					sb.append(Util.encodeAttributeValue(attributeValue));
				}
			}
			String value = (_value != null) ? _value.getValue(node, _name) : null;
			java.util.Enumeration children = node.getChildren();
			// The enumeration is probed once here and then consumed by the loop below.
			bool hasChildren = children != null && children.hasMoreElements();
			// With neither text nor children, the element closes itself, for example <tag/> plus
			// any attributes.
			if (value == null && !hasChildren)
			{
				sb.append("/>\n");
				return;
			}
			sb.append('>');
			// Text follows the start tag directly; with text and no children, the end tag stays on
			// the same line.
			if (value != null)
			{
				sb.append(Util.encodeValue(value));
			}
			if (hasChildren)
			{
				sb.append('\n');
				String childIndent = indent + "\t";
				while (children.hasMoreElements())
				{
					ICATXml child = (ICATXml)children.nextElement();
					// The helper is found by the child's exact runtime class among this element's
					// mappings; a subclass of a mapped class matches only the catch-all.
					IXmlHelper helper = getHelper(ObjectImpl.getClass(child));
					if (helper != null)
					{
						helper.writeXml(child, childIndent, sb);
					}
				}
				// Each child ends with a newline, so the end tag is indented on its own line.
				sb.append(indent);
			}
			sb.append("</");
			sb.append(tag);
			sb.append(">\n");
		}

		public virtual void writeXml(ICATXml node, java.io.Writer writer, String indent)
		{
			// The whole element is built in memory and written in one call; exceptions from the
			// writer propagate.
			java.lang.StringBuffer sb = new java.lang.StringBuffer();
			writeXml(node, indent, sb);
			writer.write(sb.ToString());
		}

		public virtual IXmlHelper getHelper(String tag)
		{
			// Search order is direct children, then elements of child applications, then the
			// catch-all. The first match wins, comparing the tag by string value against the
			// stored name.
			if (_children != null)
			{
				for (int i = 0; i < _children.Length; i++)
				{
					CATXmlElement child = _children[i];
					if ((StringImpl.equals(child._name, (String)tag)))
					{
						return child;
					}
				}
			}
			if (_childApps != null)
			{
				for (int i = 0; i < _childApps.Length; i++)
				{
					CATXmlApplication child = _childApps[i];
					if (child._children != null)
					{
						java.util.Enumeration enumerate = child._children.elements();
						while (enumerate.hasMoreElements() != false)
						{
							CATXmlElement childElt = (CATXmlElement)enumerate.nextElement();
							if ((StringImpl.equals(childElt._name, (String)tag)))
							{
								return childElt;
							}
						}
					}
				}
			}
			if (_bAllowAny != false)
			{
				return _any;
			}
			return null;
		}

		public virtual IXmlHelper getHelper(java.lang.Class clazz)
		{
			if (_children != null)
			{
				for (int i = 0; i < _children.Length; i++)
				{
					CATXmlElement child = _children[i];
					// Classes are compared by identity, not assignability; the search order and
					// fallback are the same as in the tag lookup.
					if (child._class == clazz)
					{
						return child;
					}
				}
			}
			if (_childApps != null)
			{
				for (int i = 0; i < _childApps.Length; i++)
				{
					CATXmlApplication child = _childApps[i];
					if (child._children != null)
					{
						java.util.Enumeration enumerate = child._children.elements();
						while (enumerate.hasMoreElements() != false)
						{
							CATXmlElement childElt = (CATXmlElement)enumerate.nextElement();
							if (childElt._class == clazz)
							{
								return childElt;
							}
						}
					}
				}
			}
			if (_bAllowAny != false)
			{
				return _any;
			}
			return null;
		}
	}
}
