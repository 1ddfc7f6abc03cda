using System;

namespace com.quavanex.catjsystem.catjsyxmlapp
{
	
	/// <summary> This class is a default implementation class for the ICATXml interface.
	/// </summary>
	public class CATXmlDefaultNode : ICATXml, java.io.Serializable
	{
		/// <summary>
		/// Enumeration with no elements, used when a node has no children or attributes;
		/// nextElement always throws.
		/// </summary>
		private class EmptyEnumerator : java.util.Enumeration
		{
			public EmptyEnumerator()
			{
			}
			
			public virtual bool hasMoreElements()
			{
				return false;
			}
			
			public virtual object nextElement()
			{
				throw new java.util.NoSuchElementException();
			}
		}

		/// <summary> the name of the tag.</summary>
		public System.String _tag;
		/// <summary> the attribute name list.</summary>
		public java.util.Vector _attributeNames;
		/// <summary> the corresponding attribute value list.<br>
		/// There is a one by one correspondence between names and values.<br>
		/// </summary>
		public java.util.Vector _attributeValues;
		/// <summary> the value content of the node between the tags.</summary>
		public System.String _content;
		/// <summary> the list of child node.</summary>
		public java.util.Vector _children;
		
		private static EmptyEnumerator emptyEnumerator = new EmptyEnumerator();
		
		/// <summary> Simple constructor</summary>
		public CATXmlDefaultNode(ICATXml parent)
		{
		}
		/// <summary> Default constructor with the tag</summary>
		public CATXmlDefaultNode(System.String tag)
		{
			_tag = tag;
		}
		/// <summary> Add a child as the last child element.</summary>
		public virtual void  addChild(ICATXml child)
		{
			if (_children == null)
			{
				_children = new java.util.Vector();
			}
			_children.addElement(child);
		}
		/// <summary> Removes a child.</summary>
		public virtual void  removeChild(ICATXml child)
		{
			if (_children != null)
				_children.removeElement(child);
		}
		/// <summary> Add a child as the first child element.</summary>
		public virtual void  addChildAtBegin(ICATXml child)
		{
			if (_children == null)
			{
				_children = new java.util.Vector();
			}
			_children.insertElementAt(child, 0);
		}
		
		/// <summary> Return a list of child node. The elements in the returned
		/// enum are of ICATXmlOut type.
		/// </summary>
		public virtual java.util.Enumeration getChildren()
		{
			// A node without children gives the shared empty enumerator.
			return (_children != null)?_children.elements():emptyEnumerator;
		}

		public virtual void  setTag(System.String _tag)
		{
			this._tag = _tag;
		}

		public virtual System.String getTag()
		{
			return _tag;
		}
		
		/// <summary> Set the _attributeName and _attributeValue parameters with ne read name and value.
		/// The 2 arrays contain length values, but may have a different length.<br>
		/// Override this function to specialize the reading action.
		/// </summary>
		public virtual void  setAttributeValue(System.String attributeName, System.String attributeValue)
		{
			if (_attributeNames == null)
			{
				_attributeNames = new java.util.Vector();
				_attributeValues = new java.util.Vector();
			}
			// An existing name has its value replaced in place, keeping one entry per name and the
			// name and value lists aligned by index.
			int index = _attributeNames.indexOf(attributeName, 0);
			if (index == - 1)
			{
				_attributeNames.addElement(attributeName);
				_attributeValues.addElement(attributeValue);
			}
			else
			{
				_attributeValues.setElementAt(attributeValue, index);
			}
		}
		
		/// <summary> Do not override this method since it correspond to internal parser
		/// protocol.
		/// </summary>
		public virtual void  setAttributeValues(int attributeNumber, System.String[] attributeNames, System.String[] attributeValues)
		{
			// create the list is something is to be recorded.
			if (_attributeNames == null && attributeNumber > 0)
			{
				_attributeNames = new java.util.Vector(attributeNumber);
				_attributeValues = new java.util.Vector(attributeNumber);
			}

			// Only the first attributeNumber entries are read, so each array must hold at least
			// that many; a count of zero or less adds nothing and still calls endAttributes.
			for(int i = 0; i < attributeNumber; i++)
			{
				_attributeNames.addElement(attributeNames[i]);
				_attributeValues.addElement(attributeValues[i]);
			}
			// endAttributes is called after every attribute is recorded, so subclasses can react
			// once the full set is known.
			endAttributes();
		}
		
		/// <summary> Uesd by CATXmlParser only. Do not override.</summary>
		public virtual void  endAttributes()
		{
		}
		
		/// <summary> A function used by the capture mechanism, to check if there is no<br>
		/// more children of the same type.
		/// </summary>
		public virtual int countChildren()
		{
			return (_children != null)?_children.size():0;
		}
		
		/// <summary> Return the value of the attribute called attributeName, eg:<br>
		/// <code> String name = getAttributeValue("name")
		/// </code>
		/// The return value is null if the queried attribute is not found.
		/// </summary>
		public virtual System.String getAttributeValue(System.String attributeName)
		{
			if (_attributeNames == null)
			{
				return null;
			}
			// The last index is used, so when duplicate names were appended by setAttributeValues,
			// the most recently added value wins.
			int index = _attributeNames.lastIndexOf(attributeName);
			if (index == -1)
			{
				return null;
			}
			return (System.String) _attributeValues.elementAt(index);
		}
		
		/// <summary> Return the list of attribute names.
		/// The elements in the returned enum are of String type.
		/// </summary>
		public virtual java.util.Enumeration getAttributeNames()
		{
			return (_attributeNames != null) ? _attributeNames.elements() : emptyEnumerator;
		}
		
		public virtual void  setContent(System.String _content)
		{
			this._content = _content;
		}
		
		public virtual System.String getContent()
		{
			return _content;
		}
		
	}
}
