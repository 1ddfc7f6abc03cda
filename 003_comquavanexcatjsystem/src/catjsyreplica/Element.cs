using com.quavanex.catjsystem.binarystream;
using com.quavanex.catjsystem.catjsyreplica;
using com.ms.vjsharp.cor;
using System.Runtime.InteropServices;

namespace com.quavanex.catjsystem.catjsyreplica
{
	/// <summary>Element corresponds to a ClassDef or an AttributeDef. All Elements must have a
	/// name and a Property array, which may be empty.
	/// This XML fragment is an example of an Element
	/// <xmp><element name="integer"/></xmp></summary>
	
	[JavaInterfaces("2;com/quavanex/catjsystem/binarystream/Streamable;com/quavanex/catjsystem/catjsyreplica/IElement;")]
    [ComVisible(true)]
	public class Element : Streamable, IElement
	{
		private System.String _name;
		private System.String _xmlEncodedName;
		private Property[] _properties;
		
		/// <summary>Return the Name of this Element</summary>
		public virtual System.String getName()
		{
			return _name;
		}
		/// <summary>Set the Name of this Element</summary>
		
		public virtual void  setName(System.String iName)
		{
			_name = iName;
			_xmlEncodedName = null;
		}
		
		[JavaFlags(4)]
		public virtual System.String getXmlEncodedName()
		{
			// The encoded name is computed lazily and cached; setName resets the cache so it is
			// recomputed from the new name.
			if (_xmlEncodedName == null && _name != null)
				_xmlEncodedName = com.quavanex.catjsystem.catjsyxmlparser.Util.encodeName(_name);
			return _xmlEncodedName;
		}
		
		[JavaFlags(4)]
		public virtual void  setNameFromXml(System.String iXmlEncodedName)
		{
			_xmlEncodedName = iXmlEncodedName;
			// Keeps the given encoded form as the cache instead of re-encoding the decoded name.
			_name = com.quavanex.catjsystem.catjsyxmlparser.Util.decodeName(iXmlEncodedName);
		}
		
		/// <summary>Return the Property array of this Element</summary>
		public virtual Property[] getProperties()
		{
			return _properties;
		}
		/// <summary>Remove all Properties from this Element</summary>
		public virtual void  clearProperties()
		{
			int sz = 0;
			_properties = new Property[sz];
		}
		
		/// <summary>Add a Property to the Property array</summary>
		
		public virtual void  addProperty(Property iProperty)
		{
			// Duplicate property names are rejected, so names stay unique within the array.
			for (int i = 0; i < _properties.Length; i++)
				if (_properties[i].getPropertyName().Equals(iProperty.getPropertyName()))
                    throw new System.ArgumentException("Already have a Property with the same name " + iProperty.getPropertyName());
			
			Property[] pp = _properties;
			_properties = new Property[pp.Length + 1];
			System.String pn = iProperty.getPropertyName();
			int j = 0;
			bool done = false;
			// Copies into an array one longer, inserting the new Property before the first
			// existing name that is not ordinally smaller. For ["a","c"] plus "b" the result is
			// ["a","b","c"].
			for (int i = 0; i < pp.Length; i++)
				if (done || System.String.CompareOrdinal(pp[i].getPropertyName(), pn) < 0)
					_properties[j++] = pp[i];
				else
				{
					_properties[j++] = iProperty;
					_properties[j++] = pp[i];
					done = true;
				}
            // If no existing name was greater, the final slot is still empty, so the new Property
            // is appended there.
            if (j < _properties.Length)
                _properties[j] = iProperty;
		}
		
		/// <summary>Deserialize an Element from an ObjectInputStream</summary>
		
		public virtual void  readObject(ObjectInputStream iStream)
		{
			_name = (System.String) iStream.readObject();
			_xmlEncodedName = null;
			
			// A count prefix lets the array be rebuilt at the right size; the cached encoded name
			// is recomputed on demand.
			int sz = iStream.readInt();
			_properties = new Property[sz];
            for (int i = 0; i < _properties.Length; i++)
                _properties[i] = (Property)iStream.readObject();
		}
		
		/// <summary>Serialize an Element to an ObjectOutputStream</summary>
		
		public virtual void  writeObject(ObjectOutputStream oStream)
		{
			oStream.writeObject(_name);
			
			oStream.writeInt(_properties.Length);
			for (int i = 0; i < _properties.Length; i++)
				oStream.writeObject(_properties[i]);
		}
		
		/* Need a parameterless constructor to read serialized class */
		[JavaFlags(4)]
		public Element()
		{
			_properties = new Property[0];
		}
		
		/// <summary>Format the Element into a String</summary>
		
		public override System.String ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append("Name=\"").Append(_name).Append("\" Properties=[");
			for (int i = 0; i < _properties.Length; i++)
			{
				sb.Append(_properties[i]);
				if (i != _properties.Length - 1)
					sb.Append(" ,");
			}
			sb.Append("]");
			return sb.ToString();
		}

        [JavaFlags(4)]
        [JavaThrownExceptions("1;java/io/IOException;")]
        public virtual void marshall(java.io.Writer iWriter)
		{
			if (_properties.Length > 0)
			{
				iWriter.write("<xs:annotation>");
				iWriter.write("<xs:appinfo>");
				
				for (int i = 0; i < _properties.Length; i++)
					_properties[i].marshall(iWriter);
				
				iWriter.write("</xs:appinfo>");
				iWriter.write("</xs:annotation>");
			}
		}
		/// <summary>Return true if two Elements are equal, i.e. have the same property values
		/// as equal
		/// </summary>
		public virtual bool isEqual(System.Object anotherObject)
		{
			if (anotherObject == null || !(anotherObject is Element))
				return false;
			
			Element that = (Element) anotherObject;
			// Properties are compared by position, which relies on both arrays being kept in
			// sorted order.
			if (!_name.Equals(that._name))
				return false;
			
			if (_properties.Length != that._properties.Length)
				return false;
			
			for (int i = 0; i < _properties.Length; i++)
				if (!_properties[i].isEqual(that._properties[i]))
					return false;
			
			return true;
		}
	}
}
