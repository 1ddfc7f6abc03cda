/*
 * Declares an ordered list of AttributeDef items reached by Int32 index, with add and indexOf.
 * remove has two overloads, one by item and one by position, and getCount gives the number of
 * items.
 */
using System;

namespace com.quavanex.catjsystem.catjsyreplica
{
    [System.Runtime.InteropServices.Guid("60EEA43B-6C85-40ad-9778-2C84724693E1"),
     com.ms.vjsharp.cor.JavaInterface()]
    public interface IAttributeDefList
    {
        com.quavanex.catjsystem.catjsyreplica.AttributeDef getItem(System.Int32 iIndex);

        void add(com.quavanex.catjsystem.catjsyreplica.AttributeDef iAttributeDef);

        System.Int32 indexOf(com.quavanex.catjsystem.catjsyreplica.AttributeDef iAttributeDef);

        void remove(com.quavanex.catjsystem.catjsyreplica.AttributeDef iAttributeDef);

        void remove(System.Int32 iIndex);

        System.Int32 getCount();

        System.String ToString();

        System.Boolean isEqual(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            System.Object anotherObject);
    }
}
