/*
 * Declares the bridge between native CLR values and the objects the replica model stores, plus
 * factory and XML entry points. Each build method turns a CLR value or array into an object
 * returned as a COM IUnknown, and the matching convertToNative method takes such an object back to
 * the CLR type. A value built with one method should therefore be read with its pair. The helper
 * also checks and compares objects, maps XSD names to AttributeType, reads a Replica from XML, and
 * builds definitions, properties, fields and replicas.
 */
using System;

namespace com.quavanex.catjsystem.catjsyreplica
{
    /// <summary>
    /// The Guid attribute gives the interface a fixed COM identity, which COM clients use to find
    /// it, so changing the value would cut off existing callers.
    /// </summary>
    [System.Runtime.InteropServices.Guid("28E9CA0D-8099-482a-8FCD-72A2C6688606"), com.ms.vjsharp.cor.JavaInterface()]
    public interface IClrHelper
    {

        /// <summary>
        /// Each build method returns its result marshalled as IUnknown, so callers get an opaque
        /// COM object instead of a boxed CLR value.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
        System.Object buildBooleanFromNative(System.Boolean iInput);


        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
        System.Object buildShortFromNative(System.Int16 iInput);


        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
        System.Object buildIntegerFromNative(System.Int32 iInput);


        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
        System.Object buildLongFromNative(System.Int64 iInput);


        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
        System.Object buildFloatFromNative(System.Single iInput);


        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
        System.Object buildDoubleFromNative(System.Double iInput);


        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
        System.Object buildStringFromNative(System.String iInput);


        /// <summary>
        /// Dates cross as Int64 on both sides: buildDateFromNative takes one and
        /// convertToNativeDate returns one, so both must use the same date form.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
        System.Object buildDateFromNative(System.Int64 iInput);


        /// <summary>
        /// Binary data is a signed SByte array, like the Java byte type, not an unsigned Byte
        /// array.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
        System.Object buildBinaryFromNative(System.SByte[] iInput);

        /// <summary>
        /// Each scalar convertToNative method reads what its build method made; for example,
        /// convertToNativeInteger returns the Int32 that was given to buildIntegerFromNative.
        /// </summary>
        System.Boolean convertToNativeBoolean(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            System.Object iInput);

        System.Int16 convertToNativeShort(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            System.Object iInput);

        System.Int32 convertToNativeInteger(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            System.Object iInput);

        System.Int64 convertToNativeLong(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            System.Object iInput);

        System.Single convertToNativeFloat(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            System.Object iInput);

        System.Double convertToNativeDouble(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            System.Object iInput);

        System.String convertToNativeString(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            System.Object iInput);

        System.Int64 convertToNativeDate(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            System.Object iInput);

        System.SByte[] convertToNativeBinary(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            System.Object iInput);


        /// <summary>
        /// The array builders mirror the scalar ones with one method per element type, and dates
        /// are again Int64 values.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
        System.Object buildBooleanArrayFromNative(System.Boolean[] iInput);


        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
        System.Object buildShortArrayFromNative(System.Int16[] iInput);


        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
        System.Object buildIntegerArrayFromNative(System.Int32[] iInput);


        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
        System.Object buildLongArrayFromNative(System.Int64[] iInput);


        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
        System.Object buildFloatArrayFromNative(System.Single[] iInput);


        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
        System.Object buildDoubleArrayFromNative(System.Double[] iInput);


        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
        System.Object buildStringArrayFromNative(System.String[] iInput);


        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
        System.Object buildDateArrayFromNative(System.Int64[] iInput);


        /// <summary>
        /// A binary array is an array of byte arrays, so it crosses as a SAFEARRAY of IUnknown
        /// elements, one per byte array, instead of a typed CLR array. convertToNativeBinaryArray
        /// returns the same shape.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
        System.Object buildBinaryArrayFromNative(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray,
                SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_UNKNOWN)]
            System.Object[] iInput);


        /// <summary>
        /// The Instance array pair lets related instances, such as those from
        /// IInstance.getRelatedInstances, pass through the same object form as plain values.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
        System.Object buildInstanceArrayFromNative(com.quavanex.catjsystem.catjsyreplica.Instance[] iInput);

        System.Boolean[] convertToNativeBooleanArray(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            System.Object iInput);

        System.Int16[] convertToNativeShortArray(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            System.Object iInput);

        System.Int32[] convertToNativeIntegerArray(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            System.Object iInput);

        System.Int64[] convertToNativeLongArray(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            System.Object iInput);

        System.Single[] convertToNativeFloatArray(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            System.Object iInput);

        System.Double[] convertToNativeDoubleArray(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            System.Object iInput);

        System.String[] convertToNativeStringArray(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            System.Object iInput);

        System.Int64[] convertToNativeDateArray(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            System.Object iInput);


        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray,
            SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_UNKNOWN)]
        System.Object[] convertToNativeBinaryArray(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            System.Object iInput);

        com.quavanex.catjsystem.catjsyreplica.Instance[] convertToNativeInstanceArray(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            System.Object iInput);

        /// <summary>
        /// This isValidObject takes an Int32 type code instead of an AttributeType, so the caller
        /// must pass a code in the form the implementation expects.
        /// </summary>
        System.Boolean isValidObject(System.Int32 iType,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            System.Object iObject);

        /// <summary>
        /// isSameObject takes two IUnknown arguments, each marshalled on its own.
        /// </summary>
        System.Boolean isSameObject(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            System.Object iObject1,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            System.Object iObject2);

        /// <summary>
        /// getStaticObjects takes no arguments and returns a plain Object array.
        /// </summary>
        System.Object[] getStaticObjects();

        /// <summary>
        /// getAttributeTypeFromXsd maps an XSD type name to an AttributeType, the reverse direction
        /// of getXsdType on the type interfaces.
        /// </summary>
        com.quavanex.catjsystem.catjsyreplica.AttributeType getAttributeTypeFromXsd(System.String xsd);

        /// <summary>
        /// A Replica can be read from a file path or from XML text. setSchemaLocation and
        /// setFeature take no Replica, so the helper itself holds their values.
        /// </summary>
        com.quavanex.catjsystem.catjsyreplica.Replica readFromXmlFile(System.String file);

        com.quavanex.catjsystem.catjsyreplica.Replica readFromXmlString(System.String xml);

        void setSchemaLocation(System.String iSchemaLocation);

        void setFeature(System.String featureName, System.Boolean b);

        /// <summary>
        /// setProperty has four overloads, for a String, a String array, a Boolean and a Boolean
        /// array. Each ties a value to an Element by property name, and getProperty reads the value
        /// back as an IUnknown object.
        /// </summary>
        void setProperty(System.String iProperty, com.quavanex.catjsystem.catjsyreplica.Element iElement,
            System.String iValue);

        void setProperty(System.String iProperty, com.quavanex.catjsystem.catjsyreplica.Element iElement,
            System.String[] iValue);

        void setProperty(System.String iProperty, com.quavanex.catjsystem.catjsyreplica.Element iElement,
            System.Boolean iValue);

        void setProperty(System.String iProperty, com.quavanex.catjsystem.catjsyreplica.Element iElement,
            System.Boolean[] iValue);


        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
        System.Object getProperty(System.String iProperty,
            com.quavanex.catjsystem.catjsyreplica.Element iElement);

        /// <summary>
        /// The last methods are factories: buildAttributeDef pairs a name with an AttributeType,
        /// and buildPropertyField pairs a name with a ValueType and a multi-valued flag.
        /// buildProperty and buildReplica take only a name.
        /// </summary>
        com.quavanex.catjsystem.catjsyreplica.AttributeDef buildAttributeDef(System.String iName,
            com.quavanex.catjsystem.catjsyreplica.AttributeType iType);

        com.quavanex.catjsystem.catjsyreplica.Property buildProperty(System.String iName);

        com.quavanex.catjsystem.catjsyreplica.PropertyField buildPropertyField(System.String iName,
            com.quavanex.catjsystem.catjsyreplica.ValueType iType,
            System.Boolean iMulti);

        com.quavanex.catjsystem.catjsyreplica.Replica buildReplica(System.String iName);
    }
}
