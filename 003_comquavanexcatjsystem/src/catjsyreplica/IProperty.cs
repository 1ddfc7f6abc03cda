/*
 * Declares a named property made of PropertyField entries: addField appends one, and
 * getPropertyFields returns them all as an array.
 */
using System;

namespace com.quavanex.catjsystem.catjsyreplica
{
    [System.Runtime.InteropServices.Guid("52CA2389-A024-4bbf-AE60-BABD6E87D0A7"),
     com.ms.vjsharp.cor.JavaInterface()]
    public interface IProperty
    {
        System.String getPropertyName();

        com.quavanex.catjsystem.catjsyreplica.PropertyField[] getPropertyFields();

        void addField(com.quavanex.catjsystem.catjsyreplica.PropertyField iPropertyField);

        System.String ToString();

        System.Boolean isEqual(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            System.Object anotherObject);
    }
}
