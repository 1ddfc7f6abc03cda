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
	/// This class represent an PropertyField value. </summary>
	/// <seealso cref= Document </seealso>
	/// <seealso cref= Property </seealso>
	[JavaInterfaces("2;com/quavanex/catjsystem/binarystream/Streamable;com/quavanex/catjsystem/catjsyreplica/IPropertyField;")]
	[ComVisible(true)]
	public class PropertyField : Streamable, IPropertyField
	{
		private string _name;
		private ValueType _type;
		private object _value; // Can be an array if the field is multiValuated
		private bool _multiValuated;

		/// <summary>
		/// Constructs a new PropertyField object
		/// </summary>
		/// <param name="iName"> the name of the PropertyField </param>
		/// <param name="iType"> the type of the PropertyField </param>
		/// <param name="iMultiValuated"> the mutliValuated state of the PropertyField
		/// </param>
		/// <exception cref="IllegalArgumentException">
		///             <ul>
		///             <li>name is empty or null
		///             <li>type is null
		///             </ul> </exception>
		public PropertyField(string iName, ValueType iType, bool iMultiValuated) : base()
		{
			// The fields are assigned before validation. An exception therefore leaves a partly
			// set object that cannot be reached by the caller.
			_name = iName;
			_type = iType;
			_multiValuated = iMultiValuated;
			if ((string)_name == null || StringImpl.length(_name) == 0)
			{
				throw new IllegalArgumentException(new StringBuffer().append("Name ").append(iName).append(" is incorrect, it must have at least one" + " character").ToString());
			}
			if (_type == null)
			{
				throw new IllegalArgumentException("ValueType may not be null");
			}
		}

		/// <summary>
		/// Gets the name of the PropertyField
		/// </summary>
		/// <returns> the name </returns>
		public virtual string getName()
		{
			return _name;
		}

		/// <summary>
		/// Gets the value of the PropertyField
		/// </summary>
		/// <returns> the value </returns>
		public virtual object getValue()
		{
			return _value;
		}

		/// <summary>
		/// Sets the value of the PropertyField. Does <b>not</b> copy a deep copy of the value.
		/// <p>Note: please use an Array when it's a multi-valued PropertyField even if Java allow you to send other object than an array!
		/// </summary>
		/// <param name="iValue"> the value
		/// </param>
		/// <exception cref="IllegalArgumentException"> if the value is not compatible with the type </exception>
		public virtual void setValue(object iValue)
		{
			// The value is checked against the type and the multi-valued flag. A null value is
			// accepted only if isValidObject allows it.
			if (!(_type.isValidObject(_multiValuated, iValue)))
			{
				throw new IllegalArgumentException("Value is not compatible with ValueType");
			}
			_value = iValue;
		}

		/// <summary>
		/// Returns true if the PropertyField is multi-valuated, thus its value
		/// contains an array.
		/// </summary>
		public virtual bool isMultiValuated()
		{
			return _multiValuated;
		}

		/// <summary>
		/// Returns the PropertyField type
		/// </summary>
		/// <seealso cref= ValueType </seealso>
		public virtual ValueType getType()
		{
			return _type;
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
			// The type is streamed as its XSD name and resolved back through getValueTypeFromXsd,
			// so that name must stay stable between writer and reader.
			_type = ValueType.getValueTypeFromXsd(__n214b0f1c28eed475ce67c68b.genCastToString(iStream.readObject()));
			_value = iStream.readObject();
			// The read order must match writeObject exactly: name, type, value, multi-valued flag.
			_multiValuated = iStream.readBoolean();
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
			oStream.writeObject(_name);
			oStream.writeObject(_type.getXsdType());
			oStream.writeObject(_value);
			oStream.writeBoolean(_multiValuated);
		}

		/// <summary>
		/// For unserialization
		/// </summary>
		[JavaFlags(4)]
		public PropertyField() : base()
		{
			// used for unserialization
		}

		/// <summary>
		/// Returns a String representing the state of this instance usefull for
		/// debugging </summary>
		/// <returns> a string describing the state of this instance </returns>
		public override string ToString()
		{
			StringBuffer sb = new StringBuffer();
			sb.append('"').append(_name).append("\" Type=").append(_type.getName()).append(" Value=");
			// A multi-valued String field is cast directly to string[]. Other types go through
			// their own string conversion.
			if (_type == ValueType.String)
			{
				if (_multiValuated)
				{
					sb.append("[");
					string[] strs = _value == null ? new string[0] : (string[]) _value;
					for (int i = 0; i < strs.Length; i++)
					{
						sb.append(strs[i]);
						if (i != strs.Length - 1)
						{
							sb.append(" ,");
						}
					}
					sb.append("]");
				}
				else
				{
					sb.append(__n214b0f1c28eed475ce67c68b.genCastToString(_value));
				}
			}
			else
			{
				if (_multiValuated)
				{
					sb.append("[");
					string[] strs = _type.getStringsFromObject(_value);
					for (int i = 0; i < strs.Length; i++)
					{
						sb.append(strs[i]);
						if (i != strs.Length - 1)
						{
							sb.append(" ,");
						}
					}
					sb.append("]");
				}
				else
				{
					sb.append(_type.getStringFromObject(_value));
				}
			}
			return sb.ToString();
		}

		//-------------------------------------------------------------------
		//- MARSHALLING METHODS
		//-------------------------------------------------------------------
		/// <summary>
		/// Marshall a PropertyField in an xml form to the writer
		/// </summary>
		/// <param name="iWriter">
		///            the writer will contain the xml </param>
		[JavaThrownExceptions("1;java/io/IOException;")]
		[JavaFlags(4)]
		public virtual void marshall(Writer iWriter)
		{
			iWriter.write("<ds:field name=");
			iWriter.write(Util.encodeAttributeValue(_name));
			iWriter.write(" type=\"xs:");
			iWriter.write(_type.getXsdType());
			if (_multiValuated)
			{
				iWriter.write("\" multiValuated=\"true\"");
			}
			else
			{
				iWriter.write("\"");
			}
			// A null value is written as a self-closed element with xsi:nil, so no closing
			// ds:field tag is written in this branch.
			if (_value == null)
			{
				iWriter.write(" xsi:nil=\"true\"/>");
			} else
			{

				iWriter.write('>');

				if (_multiValuated)
				{
					string[] val = _type.getStringsFromObject(_value);
					for (int i = 0; i < val.Length; i++)
					{
						iWriter.write("<ds:value>");
						iWriter.write(Util.encodeValue(val[i]));
						iWriter.write("</ds:value>");
					}
				}
				else
				{
					iWriter.write("<ds:value>");
					iWriter.write(Util.encodeValue(_type.getStringFromObject(_value)));
					iWriter.write("</ds:value>");
				}
				// The closing tag belongs only to the non-nil branch, because the nil form has
				// already closed itself.
				iWriter.write("</ds:field>");
			}
		}

		public virtual bool isEqual(object anotherObject)
		{
			if (anotherObject == null || !(anotherObject is PropertyField))
			{
				return false;
			}
			PropertyField field = (PropertyField) anotherObject;
			if (!StringImpl.equals(this._name, field._name))
			{
				return false;
			}
			// The types are compared by reference, which relies on ValueType instances being
			// shared singletons.
			if (this._type != field._type)
			{
				return false;
			}
			if (this._multiValuated != field._multiValuated)
			{
				return false;
			}
			// Values are compared by their string forms, so two different objects that give the
			// same text count as equal.
			if (_multiValuated)
			{
				string[] val1 = _type.getStringsFromObject(_value);
				string[] val2 = _type.getStringsFromObject(field._value);
				if (val1.Length != val2.Length)
				{
					return false;
				}
				for (int i = 0; i < val2.Length; i++)
				{
					if (!StringImpl.equals(val1[i], val2[i]))
					{
						return false;
					}
				}
			}
			else
			{
				if (!StringImpl.equals(_type.getStringFromObject(_value), field._type.getStringFromObject(field._value)))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Clone this PropertyField
		/// </summary>
		/// <returns> cloned PropertyField </returns>
		/// <exception cref="CloneNotSupportedException"> </exception>
		[JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		[JavaFlags(4227077)]
		public virtual object MemberwiseClone()
		{
			ObjectImpl.clone(this);
			return base.MemberwiseClone();
		}
	}

}
