/*
 * Declares the value type of a PropertyField, with the same members as IAttributeType. It converts
 * one value or a string array to and from text and gives the XSD type name. Its validity and
 * length checks take bMulti to say whether obj should hold several values, and objects cross as
 * COM IUnknown.
 */
using System;

namespace com.quavanex.catjsystem.catjsyreplica
{
    [System.Runtime.InteropServices.Guid("66CA28C5-110F-4acd-8E60-4C2F8AD4CFDA"), com.ms.vjsharp.cor.JavaInterface()]
    public interface IValueType
    {
        System.String getName();

        System.Boolean isValidObject(System.Boolean bMulti, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            System.Object obj);

        System.String getXsdType();


        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
        System.Object getObjectFromString(System.String str);


        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
        System.Object getObjectFromStrings(System.String[] str);

        System.String getStringFromObject(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            System.Object obj);

        System.String[] getStringsFromObject(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            System.Object obj);

        /// <summary>
        /// The length comes from the caller as an Int32, not from the type, so one type can be
        /// checked against different limits.
        /// </summary>
        System.Boolean isLengthConstraintVerified(System.Boolean bMulti, System.Int32 length,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            System.Object obj);
    }
}
