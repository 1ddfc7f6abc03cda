/*
 * Converts values in both directions between native CLR types and the boxed java.lang and
 * java.util objects used on the replica side. It also forwards replica, schema and property calls
 * to static methods of Replica, ReplicaUtils and AttributeType. The build*FromNative methods wrap
 * scalars in boxes or Date objects, pass strings, binary data and most arrays through unchanged,
 * and rebuild date arrays element by element. The convertToNative* methods undo this by casting,
 * so each expects exactly the object type its build counterpart produces. isValidObject tests for
 * those same types by numeric code, and getStaticObjects hands out shared constants by fixed
 * position.
 */
using System;
using com.quavanex.catjsystem.catjsyreplica;
using com.ms.vjsharp.lang;
namespace com.quavanex.catjsystem.catjsyreplica
{
	/// <summary>
	/// ComVisible(true) exposes this class and its public members to COM clients.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(true), com.ms.vjsharp.cor.JavaInterfaces("1;com/quavanex/catjsystem/catjsyreplica/IClrHelper;")]
	public class ClrHelper : IClrHelper
	{
		/// <summary>
		/// Every constructor call overwrites this field, so it holds the most recently created
		/// helper.
		/// </summary>
		private static ClrHelper _theClrHelper = null;

		public ClrHelper() : base()
		{
			ClrHelper._theClrHelper = this;
		}

		public virtual object buildStringFromNative(String iInput)
		{
			// The input is returned as the same reference, not copied; the array pass-through
			// methods below behave the same way.
			return iInput;
		}

		public virtual object buildBooleanFromNative(Boolean iInput)
		{
			// Returns the shared Boolean.FALSE and Boolean.TRUE constants rather than new boxes,
			// so equal inputs yield the same object.
			if (iInput == false)
			{
				return java.lang.Boolean.FALSE;
			}
			return java.lang.Boolean.TRUE;
		}

		public virtual object buildShortFromNative(Int16 iInput)
		{
			return new java.lang.Short(iInput);
		}

		public virtual object buildIntegerFromNative(Int32 iInput)
		{
			return new java.lang.Integer(iInput);
		}

		public virtual object buildLongFromNative(Int64 iInput)
		{
			return new java.lang.Long(iInput);
		}

		public virtual object buildFloatFromNative(Single iInput)
		{
			return new java.lang.Float(iInput);
		}

		public virtual object buildDoubleFromNative(Double iInput)
		{
			return new java.lang.Double(iInput);
		}

		public virtual object buildDateFromNative(Int64 iInput)
		{
			// The long is read as milliseconds since the Unix epoch, as java.util.Date(long)
			// defines it; 0 gives the epoch itself.
			return new java.util.Date(iInput);
		}

		public virtual object buildBinaryFromNative(sbyte[] iInput)
		{
			return iInput;
		}

		public virtual Boolean convertToNativeBoolean(object iInput)
		{
			// Any other type throws InvalidCastException. The cast lets null through, so null
			// fails at booleanValue; the other scalar conversions behave the same way.
			return ((java.lang.Boolean)(iInput)).booleanValue();
		}

		public virtual Int16 convertToNativeShort(object iInput)
		{
			return ((java.lang.Short)(iInput)).shortValue();
		}

		public virtual Int32 convertToNativeInteger(object iInput)
		{
			return ((java.lang.Integer)(iInput)).intValue();
		}

		public virtual Int64 convertToNativeLong(object iInput)
		{
			return ((java.lang.Long)(iInput)).longValue();
		}

		public virtual Single convertToNativeFloat(object iInput)
		{
			return ((java.lang.Float)(iInput)).floatValue();
		}

		public virtual Double convertToNativeDouble(object iInput)
		{
			return ((java.lang.Double)(iInput)).doubleValue();
		}

		public virtual String convertToNativeString(object iInput)
		{
			// A null input returns null; a non-string input throws InvalidCastException.
			return (((String)(iInput)));
		}

		public virtual Int64 convertToNativeDate(object iInput)
		{
			return ((java.util.Date)(iInput)).getTime();
		}

		public virtual sbyte[] convertToNativeBinary(object iInput)
		{
			return (sbyte[])iInput;
		}

		public virtual object buildBooleanArrayFromNative(Boolean[] iInput)
		{
			return iInput;
		}

		public virtual object buildShortArrayFromNative(Int16[] iInput)
		{
			return iInput;
		}

		public virtual object buildIntegerArrayFromNative(Int32[] iInput)
		{
			return iInput;
		}

		public virtual object buildLongArrayFromNative(Int64[] iInput)
		{
			return iInput;
		}

		public virtual object buildFloatArrayFromNative(Single[] iInput)
		{
			return iInput;
		}

		public virtual object buildDoubleArrayFromNative(Double[] iInput)
		{
			return iInput;
		}

		public virtual object buildStringArrayFromNative(String[] iInput)
		{
			return iInput;
		}

		public virtual object buildDateArrayFromNative(Int64[] iInput)
		{
			java.util.Date[] lTheArray = null;
			int lIdx;
			// A null input throws here. Example: {0, 1000} gives two Dates, the epoch and one
			// second after it.
			lTheArray = new java.util.Date[iInput.Length];
			for (lIdx = 0; lIdx < (int)lTheArray.Length; lIdx++)
			{
				lTheArray[lIdx] = new java.util.Date(iInput[lIdx]);
			}
			return lTheArray;
		}

		public virtual object buildBinaryArrayFromNative(object[] iInput)
		{
			return iInput;
		}

		public virtual object buildInstanceArrayFromNative(Instance[] iInput)
		{
			return iInput;
		}

		public virtual Boolean[] convertToNativeBooleanArray(object iInput)
		{
			return (Boolean[])iInput;
		}

		public virtual Int16[] convertToNativeShortArray(object iInput)
		{
			return (Int16[])iInput;
		}

		public virtual Int32[] convertToNativeIntegerArray(object iInput)
		{
			return (Int32[])iInput;
		}

		public virtual Int64[] convertToNativeLongArray(object iInput)
		{
			return (Int64[])iInput;
		}

		public virtual Single[] convertToNativeFloatArray(object iInput)
		{
			return (Single[])iInput;
		}

		public virtual Double[] convertToNativeDoubleArray(object iInput)
		{
			return (Double[])iInput;
		}

		public virtual String[] convertToNativeStringArray(object iInput)
		{
			return (String[])iInput;
		}

		public virtual Int64[] convertToNativeDateArray(object iInput)
		{
			Int64[] lTheArray = null;
			java.util.Date[] lArray = null;
			int lIdx;
			// Anything other than a java.util.Date[] fails this cast, and a null element throws at
			// getTime.
			lArray = (java.util.Date[])iInput;
			lTheArray = new Int64[lArray.Length];
			for (lIdx = 0; lIdx < (int)lTheArray.Length; lIdx++)
			{
				lTheArray[lIdx] = lArray[lIdx].getTime();
			}
			return lTheArray;
		}

		public virtual object[] convertToNativeBinaryArray(object iInput)
		{
			return (object[])iInput;
		}

		public virtual Instance[] convertToNativeInstanceArray(object iInput)
		{
			return (Instance[])iInput;
		}

		public virtual Boolean isValidObject(int iType, object iObject)
		{
			// Codes 0 to 9 are single values and codes 10 to 19 are arrays of the same kinds in
			// the same order, so an array code is its scalar code plus 10. Because 'is' is false
			// for null, a null object fails every case, and unknown codes return false.
			switch (iType)
			{
				case 0:
					return (iObject is java.lang.Boolean);

				case 1:
					return (iObject is java.lang.Short);

				case 2:
					return (iObject is java.lang.Integer);

				case 3:
					return (iObject is java.lang.Long);

				case 4:
					return (iObject is java.lang.Float);

				case 5:
					return (iObject is java.lang.Double);

				case 6:
					return (iObject is String);

				case 7:
					return (iObject is sbyte[]);

				case 8:
					return (iObject is java.util.Date);

				case 9:
					return (iObject is IInstance);

				case 10:
					return (iObject is Boolean[]);

				case 11:
					return (iObject is Int16[]);

				case 12:
					return (iObject is Int32[]);

				case 13:
					return (iObject is Int64[]);

				case 14:
					return (iObject is Single[]);

				case 15:
					return (iObject is Double[]);

				case 16:
					return (iObject is String[]);

				case 17:
					return (iObject is sbyte[][]);

				case 18:
					return (iObject is java.util.Date[]);

				case 19:
					return (iObject is IInstance[]);

				default:
					return false;
			}
		}

		public virtual Boolean isSameObject(object iObject1, object iObject2)
		{
			// This compares references, not values: two distinct Integer boxes that both hold 5
			// compare false.
			return iObject1 == iObject2?true:false;
		}

		public virtual object[] getStaticObjects()
		{
			object[] obj = null;
			try
			{
				// Callers find each entry by index: 0 to 8 are ValueType constants, 9 to 19 are
				// AttributeType constants and 20 to 22 are feature names. The two constant groups
				// are not listed in the same order, so every position must stay as written.
				obj = new object[23];
				obj[0] = ValueType.Integer;
				obj[1] = ValueType.Double;
				obj[2] = ValueType.String;
				obj[3] = ValueType.Date;
				obj[4] = ValueType.Boolean;
				obj[5] = ValueType.Binary;
				obj[6] = ValueType.Short;
				obj[7] = ValueType.Long;
				obj[8] = ValueType.Float;
				obj[9] = AttributeType.Integer;
				obj[10] = AttributeType.Double;
				obj[11] = AttributeType.Date;
				obj[12] = AttributeType.Boolean;
				obj[13] = AttributeType.Binary;
				obj[14] = AttributeType.Short;
				obj[15] = AttributeType.Long;
				obj[16] = AttributeType.Float;
				obj[17] = AttributeType.String;
				obj[18] = AttributeType.Relationship;
				obj[19] = AttributeType.BinaryRelationship;
				obj[20] = "FastParser";
				obj[21] = "XsdCache";
				obj[22] = "ValidateXml";
				return obj;
			}
			catch (Exception e)
			{
				// On any failure the exception text is printed to standard output and null is
				// returned instead of a partly filled array.
				System.Exception e2 = e;

				java.lang.System.@out.println(e2.ToString());
			}
			return null;
		}

		public virtual AttributeType getAttributeTypeFromXsd(String xsd)
		{
			// These forwarders call static members only, so calls made through any instance have
			// the same effect.
			return AttributeType.getAttributeTypeFromXsd(xsd);
		}

		public virtual Replica readFromXmlFile(String file)
		{
			return Replica.readFromXmlFile(file);
		}

		public virtual Replica readFromXmlString(String xml)
		{
			return Replica.readFromXmlString(xml);
		}

		public virtual void setSchemaLocation(String iSchemaLocation)
		{
			Replica.setSchemaLocation(iSchemaLocation);
		}

		public virtual void setFeature(String featureName, Boolean b)
		{
			Replica.setFeature(featureName, b);
		}

		/// <summary>
		/// The four overloads differ only in the value type; the compiler picks the matching
		/// ReplicaUtils overload from the static type of the argument.
		/// </summary>
		public virtual void setProperty(String iProperty, Element iElement, String iValue)
		{
			ReplicaUtils.setProperty(iProperty, iElement, iValue);
		}

		public virtual void setProperty(String iProperty, Element iElement, String[] iValue)
		{
			ReplicaUtils.setProperty(iProperty, iElement, iValue);
		}

		public virtual void setProperty(String iProperty, Element iElement, Boolean iValue)
		{
			ReplicaUtils.setProperty(iProperty, iElement, iValue);
		}

		public virtual void setProperty(String iProperty, Element iElement, Boolean[] iValue)
		{
			ReplicaUtils.setProperty(iProperty, iElement, iValue);
		}

		public virtual object getProperty(String iProperty, Element iElement)
		{
			return ReplicaUtils.getProperty(iProperty, iElement);
		}

		public virtual AttributeDef buildAttributeDef(String iName, AttributeType iType)
		{
			// Each call returns a new object built from the given arguments.
			return new AttributeDef(iName, iType);
		}

		public virtual Property buildProperty(String iName)
		{
			return new Property(iName);
		}

		public virtual PropertyField buildPropertyField(String iName, ValueType iType, Boolean iMulti)
		{
			return new PropertyField(iName, iType, iMulti);
		}

		public virtual Replica buildReplica(String iName)
		{
			return new Replica(iName);
		}
	}
}
