/*
 * Declares one field of a property: a name, a ValueType, a multi-valued flag, and a value read and
 * written as a COM IUnknown object. The name, type and flag have only getters here, so they must
 * be given when the field is made, as IClrHelper.buildPropertyField takes them.
 */
using System;

namespace com.quavanex.catjsystem.catjsyreplica
{
    [System.Runtime.InteropServices.Guid("41A57263-9D7E-49b6-9057-21C0350D225F"), com.ms.vjsharp.cor.JavaInterface()]
    public interface IPropertyField
    {
        System.String getName();


        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
        System.Object getValue();

        void setValue([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            System.Object iValue);

        System.Boolean isMultiValuated();

        com.quavanex.catjsystem.catjsyreplica.ValueType getType();

        System.String ToString();

        System.Boolean isEqual(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            System.Object anotherObject);
    }
}
