/*
 * Declares the Instance collection of a class. getCount and getItem walk it by Int32 position, and
 * indexOf finds an instance. Removal works by instance or by position, or clears everything
 * through removeAll.
 */
using System;

namespace com.quavanex.catjsystem.catjsyreplica
{
    [System.Runtime.InteropServices.Guid("0F24113A-BBCB-4891-A7AC-D021DCFF80A6"),
     com.ms.vjsharp.cor.JavaInterface()]
    public interface IInstanceSet
    {
        System.Int32 getCount();

        com.quavanex.catjsystem.catjsyreplica.Instance getItem(System.Int32 iIndex);

        System.Int32 indexOf(com.quavanex.catjsystem.catjsyreplica.Instance instance);

        void remove(com.quavanex.catjsystem.catjsyreplica.Instance instance);

        void remove(System.Int32 index);

        void removeAll();

        System.String ToString();

        System.Boolean isEqual(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            System.Object anotherObject);
    }
}
