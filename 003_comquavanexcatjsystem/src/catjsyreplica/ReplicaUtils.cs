/*
 * Reads and writes single named values kept as fields of one property called GeneralProperties on
 * an Element. The public setProperty overloads all pass ValueType.String and differ only in
 * whether the field is multivalued; a bool is stored as a java.lang.Boolean. The general
 * setProperty finds or creates the property and the field, checks that an existing field's type
 * and multivalued flag match the call, and then stores the value. getProperty reads a field's
 * value back by name.
 */
using System;
using System.Runtime.InteropServices;

namespace com.quavanex.catjsystem.catjsyreplica
{
    /// <summary>
    /// Utilities for working with replica data
    /// </summary>
    [ComVisible(true)]
    public class ReplicaUtils
    {
        private const string GENERALPROPERTIES = "GeneralProperties";

        /// <summary>
        /// The private constructor allows only the static methods to be used.
        /// </summary>
        private ReplicaUtils()
        {
            //disable
        }

        public static void setProperty(string iProperty, Element iElement, string iValue)
        {
            setProperty(iProperty, iElement, ValueType.String, iValue, false);
        }

        public static void setProperty(string iProperty, Element iElement, string[] iValue)
        {
            setProperty(iProperty, iElement, ValueType.String, iValue, true);
        }

        public static void setProperty(string iProperty, Element iElement, bool iValue)
        {
            setProperty(
                iProperty,
                iElement,
                ValueType.String,
                iValue == false
                    ? java.lang.Boolean.FALSE
                    : java.lang.Boolean.TRUE,
                false);
        }

        public static void setProperty(string iProperty, Element iElement, bool[] iValue)
        {
            setProperty(iProperty, iElement, ValueType.String, iValue, true);
        }

        /// <summary>
        /// Searches only the first property named GENERALPROPERTIES and the first field with the
        /// given name in it.
        /// </summary>
        public static void setProperty(string iProperty, Element iElement,
            ValueType iValueType, object iValue, bool iMulti)
        {
            Property generalProperty = null;
            PropertyField tmpField = null;
            Property[] properties = iElement.getProperties();
            for (int i = 0; i < properties.Length; i++)
                if (properties[i].getPropertyName().Equals(GENERALPROPERTIES))
                {
                    generalProperty = properties[i];
                    PropertyField[] fields = generalProperty.getPropertyFields();
                    for (int j = 0; j < fields.Length; j++)
                        if (fields[j].getName().Equals(iProperty))
                        {
                            tmpField = fields[j];
                            // Types are compared by reference, so the call must pass the same
                            // ValueType object the field was created with. A mismatch throws
                            // before any value is written.
                            if ((object) tmpField.getType() != (object) iValueType)
                                throw new java.lang.IllegalArgumentException(
                                    iProperty + " ValueType should be ValueType." +
                                    tmpField.getType().getName());
                            if (tmpField.isMultiValuated() && iMulti == false)
                                throw new java.lang.IllegalArgumentException(
                                    iProperty + " should be multivaluated");
                            else if (!tmpField.isMultiValuated() && iMulti)
                                throw new java.lang.IllegalArgumentException(
                                    iProperty + " should not be multivaluated");
                            break;
                        }
                    break;
                }

            if (generalProperty == null)
            {
                generalProperty = new Property(GENERALPROPERTIES);
                iElement.addProperty(generalProperty);
            }

            // A field is created only when none matched, taking its type and multivalued flag from
            // this call, so the first set of a name fixes them for later calls.
            if (tmpField == null)
            {
                tmpField = new PropertyField(iProperty, iValueType, iMulti);
                generalProperty.addField(tmpField);
            }

            tmpField.setValue(iValue);
        }

        /// <summary>
        /// Get the property value.
        /// </summary>
        /// <param name="iProperty">The name of the property.</param>
        /// <param name="iElement">Element from where to get the property.</param>
        /// <returns>The property value. If the property value is not set for the given  element, returns <code>null</code>.</returns>
        public static object getProperty(string iProperty, Element iElement)
        {
            Property[] properties = iElement.getProperties();
            for (int i = 0; i < properties.Length; i++)
                if (properties[i].getPropertyName().Equals(GENERALPROPERTIES))
                {
                    PropertyField[] fields = properties[i].getPropertyFields();
                    for (int j = 0; j < fields.Length; j++)
                        if (fields[j].getName().Equals(iProperty))
                            return fields[j].getValue();
                    break;
                }

            return null;
        }
    }
}
