/*
 * Declares an attribute's value type and the conversions between its objects and text.
 * getObjectFromString and getStringFromObject handle one value, and the plural forms handle a
 * string array. getXsdType names the matching XSD type, and isValidObject takes bMulti to say
 * whether obj should hold one value or several. Objects cross as COM IUnknown.
 */
using System;

namespace com.quavanex.catjsystem.catjsyreplica
{
    [System.Runtime.InteropServices.Guid("28CF5B34-1E27-4718-B154-305858E39B44"),
     com.ms.vjsharp.cor.JavaInterface()]
    public interface IAttributeType
    {
        System.String getName();

        System.Boolean isValidObject(System.Boolean bMulti, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            System.Object obj);

        System.String getXsdType();


        [return:
         System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
        System.Object getObjectFromString(System.String str);


        [return:
         System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
        System.Object getObjectFromStrings(System.String[] str);

        System.String getStringFromObject(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            System.Object obj);

        System.String[] getStringsFromObject(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            System.Object obj);

        /// <summary>
        /// The length to check comes from the caller as an Int32, not from the type, so the same
        /// type can be checked against different limits.
        /// </summary>
        System.Boolean isLengthConstraintVerified(System.Boolean bMulti, System.Int32 length,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            System.Object obj);
    }
}
