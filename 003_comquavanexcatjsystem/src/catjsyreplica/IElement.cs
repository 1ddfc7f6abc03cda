/*
 * Declares a named element that carries Property objects: addProperty appends one, and
 * getProperties returns them all as an array. isEqual compares it with any object passed as
 * IUnknown.
 */
using System;

namespace com.quavanex.catjsystem.catjsyreplica
{
    [System.Runtime.InteropServices.Guid("AAE5A9DB-8856-4a4a-A20B-D4112EC65D86"),
     com.ms.vjsharp.cor.JavaInterface()]
    public interface IElement
    {
        System.String getName();

        void setName(System.String iName);

        com.quavanex.catjsystem.catjsyreplica.Property[] getProperties();

        void addProperty(com.quavanex.catjsystem.catjsyreplica.Property iProperty);

        System.String ToString();

        System.Boolean isEqual(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            System.Object anotherObject);
    }
}
