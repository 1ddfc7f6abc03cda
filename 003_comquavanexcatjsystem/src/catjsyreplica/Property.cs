namespace com.quavanex.catjsystem.catjsyreplica
{
	using java.io;
	using java.lang;

	using ObjectInputStream = com.quavanex.catjsystem.binarystream.ObjectInputStream;
	using ObjectOutputStream = com.quavanex.catjsystem.binarystream.ObjectOutputStream;
	using Streamable = com.quavanex.catjsystem.binarystream.Streamable;
	using Util = com.quavanex.catjsystem.catjsyxmlparser.Util;
	using JavaFlags = com.ms.vjsharp.cor.JavaFlagsAttribute;
	using JavaInterfaces = com.ms.vjsharp.cor.JavaInterfacesAttribute;
	using JavaThrownExceptions = com.ms.vjsharp.cor.JavaThrownExceptionsAttribute;
	using ObjectImpl = com.ms.vjsharp.lang.ObjectImpl;
	using StringImpl = com.ms.vjsharp.lang.StringImpl;
	using __n214b0f1c28eed475ce67c68b = com.ms.vjsharp.lang.__n214b0f1c28eed475ce67c68b;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Class representing a Property stored within
	/// a Replica. A Property has a name and value(s) stored within 
	/// its <seealso cref="PropertyField"/> fields.
	/// <p>
	/// The initial creation of the Property will provide the
	/// Property Name, the Fields must be added using the addField(PropertyField) method. 
	///  <p> * For adding a PropertyField containing a single String {@code
	///  myProperty.addField(new PropertyField("Element_Name",ValueType.String,false));
	///  }
	///  <p> * For adding a PropertyField containing a multiValuated String {@code
	///  myProperty.addField(new PropertyField("Element_Name",ValueType.String,true));
	///  }
	/// </summary>
	/// <seealso cref= PropertyField
	/// </seealso>
	[JavaInterfaces("2;com/quavanex/catjsystem/binarystream/Streamable;com/quavanex/catjsystem/catjsyreplica/IProperty;")]
	[ComVisible(true)]
	public class Property : Streamable, IProperty
	{
		/// <summary>
		/// Never null after construction or readObject, so loops over _fields need no null check.
		/// </summary>
		private string _name;
		private PropertyField[] _fields; //contains Field after having called marshall or unmarshall

		/// <summary>
		/// Creates a <code>Property</code> with the name passed in argument.
		/// </summary>
		/// <param name="iPropertyName"> the name of the Property </param>
		/// <exception cref="IllegalArgumentException"> if the name is empty or null </exception>
		public Property(string iPropertyName) : base()
		{
			_fields = new PropertyField[0];
			// The null check must come first, because StringImpl.length on a null name would fail
			// before the intended IllegalArgumentException.
			if ((string)iPropertyName == null || StringImpl.length(iPropertyName) == 0)
			{
				throw new IllegalArgumentException();
			}
			_name = iPropertyName;
		}

		/// <summary>
		/// Returns the name of the Property. </summary>
		public virtual string getPropertyName()
		{
			return _name;
		}

		/// <summary>
		/// Returns the PropertyField array owned by this </summary>
		/// <seealso cref= #addField(PropertyField) </seealso>
		public virtual PropertyField[] getPropertyFields()
		{
			return _fields;
		}

		/// <summary>
		/// Adds a field to <code>Property</code>. The field must not already exist
		/// inside the <code>Property</code> (there is no name duplication).
		/// </summary>
		/// <param name="iPropertyField"> the field  </param>
		/// <exception cref="IllegalArgumentException"> if a field of that name already exists
		/// is the array </exception>
		public virtual void addField(PropertyField iPropertyField)
		{
			// The duplicate check runs before anything is replaced, so a rejected field leaves
			// _fields untouched.
			for (int i = 0; i < _fields.Length; i++)
			{
				if (StringImpl.equals(_fields[i].getName(), iPropertyField.getName()))
				{
					throw new IllegalArgumentException();
				}
			}
			// The fields are kept sorted by name. The new field goes just before the first
			// existing name that is not smaller. Example: with "A","C" and key "B", the result is
			// "A","B","C".
			PropertyField[] tempFields = _fields;
			_fields = new PropertyField[tempFields.Length + 1];
			string key = iPropertyField.getName();
			int j = 0;
			// Once flag is set, the new field has been placed and every later element is copied
			// across one slot further on.
			bool flag = false;
			for (int i = 0; i < tempFields.Length; i++)
			{
				if (flag || StringImpl.compareTo(tempFields[i].getName(),key) < 0)
				{
					_fields[j++] = tempFields[i];
				}
				else
				{
					_fields[j++] = iPropertyField;
					_fields[j++] = tempFields[i];
					flag = true;
				}
			}
			// If no existing name sorted after the key, the new field is still unplaced, so it
			// takes the last slot. This includes an empty array.
			if (j < _fields.Length)
			{
				_fields[j] = iPropertyField;
			}
		}

		/// <summary>
		/// Reads the object from the stream.
		/// </summary>
		/// <param name="iStream"> the stream containing the object
		/// </param>
		/// <exception cref="IOException"> an IO Error occured. </exception>
		[JavaThrownExceptions("1;java/io/IOException;")]
		public virtual void readObject(ObjectInputStream iStream)
		{
			_name = __n214b0f1c28eed475ce67c68b.genCastToString(iStream.readObject());
			// A negative count can only come from a corrupt stream, so it is rejected instead of
			// being used as an array size.
			int sz = iStream.readInt();
			if (sz < 0)
			{
				throw new IOException("Invalid field count " + sz);
			}
			// The array starts at no more than 16 slots and grows only as fields are actually
			// read, so a huge count in a short stream cannot allocate everything up front.
			PropertyField[] fields = new PropertyField[sz < 16 ? sz : 16];
			for (int i = 0; i < sz; i++)
			{
				if (i == fields.Length)
				{
					// Capacity doubles until it passes half of sz, then jumps to exactly sz.
					// Example: with sz=40 it goes 16, 32, 40, and the final array length equals
					// sz.
					int newLength = (fields.Length > sz / 2) ? sz : fields.Length * 2;
					PropertyField[] grown = new PropertyField[newLength];
					global::System.Array.Copy(fields, grown, fields.Length);
					fields = grown;
				}
				fields[i] = (PropertyField)iStream.readObject();
			}
			// _fields is replaced only after every field has been read, so a failed read leaves
			// the previous fields in place.
			_fields = fields;
		}

		/// <summary>
		/// Writes the object to the stream.
		/// </summary>
		/// <param name="oStream"> the stream that will contain the current object
		/// </param>
		/// <exception cref="IOException"> an IO Error occured.
		/// </exception>
		[JavaThrownExceptions("1;java/io/IOException;")]
		public virtual void writeObject(ObjectOutputStream oStream)
		{
			// Must stay in step with readObject: name, then count, then the fields in order.
			oStream.writeObject(_name);
			oStream.writeInt(_fields.Length);
			for (int i = 0; i < _fields.Length; i++)
			{
				oStream.writeObject(_fields[i]);
			}
		}

		/// <summary>
		/// For unserialization
		/// </summary>
		[JavaFlags(4)]
		public Property() : base()
		{
			_fields = new PropertyField[0];
		}

		/// <summary>
		/// Returns a String representing the state of this
		/// instance, usefull for debugging purpose. </summary>
		/// <returns> a string describing the state of this instance
		/// </returns>
		public override string ToString()
		{
			StringBuffer sb = new StringBuffer();
			sb.append('"').append(_name).append("\" Fields=[");
			for (int i = 0; i < _fields.Length; i++)
			{
				sb.append(_fields[i]);
				if (i != _fields.Length - 1)
				{
					sb.append(" ,");
				}
			}
			sb.append("]");
			return sb.ToString();
		}

		/// <summary>
		/// Marshall a Property in an xml form to the writer
		/// </summary>
		/// <param name="iWriter">
		///            the writer will contain the xml </param>
		[JavaThrownExceptions("1;java/io/IOException;")]
		[JavaFlags(4)]
		public virtual void marshall(Writer iWriter)
		{
			iWriter.write("<ds:property name=");
			// Util.encodeAttributeValue supplies the attribute value, and the quotes are not
			// written here.
			iWriter.write(Util.encodeAttributeValue(_name));
			iWriter.write('>');
			for (int i = 0; i < _fields.Length; i++)
			{
				_fields[i].marshall(iWriter);
			}
			iWriter.write("</ds:property>");
		}

		/// <summary>
		/// The comparison is by position. It matches the insertion order that addField keeps sorted
		/// by name.
		/// </summary>
		public virtual bool isEqual(object anotherObject)
		{
			if (anotherObject == null || !(anotherObject is Property))
			{
				return false;
			}
			Property property = (Property) anotherObject;
			if (!StringImpl.equals(_name, property._name))
			{
				return false;
			}
			if (_fields.Length != property._fields.Length)
			{
				return false;
			}
			// Field lengths are equal at this point, so indexing property._fields by i stays in
			// range.
			for (int i = 0; i < _fields.Length; i++)
			{
				if (!_fields[i].isEqual(property._fields[i]))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Clone this Property
		/// </summary>
		/// <returns> cloned Property </returns>
		/// <exception cref="CloneNotSupportedException"> should not happen </exception>
		[JavaFlags(4227077)]
		[JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		public virtual object MemberwiseClone()
		{
			ObjectImpl.clone(this);
			return base.MemberwiseClone();
		}
	}

}
