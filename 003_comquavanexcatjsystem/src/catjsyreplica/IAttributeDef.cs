/*
 * Declares one attribute of a class definition: its AttributeType, its owning ClassDef, a length,
 * and two flags, multi-valuation and composition mode, each with a setter. The Guid attribute
 * fixes the COM identity, and isEqual takes an IUnknown so that any COM object can be compared.
 */
using System;

namespace com.quavanex.catjsystem.catjsyreplica
{
    [System.Runtime.InteropServices.Guid("4076446C-71B5-4263-ABAC-27F77E35A52F"),
     com.ms.vjsharp.cor.JavaInterface()]
    public interface IAttributeDef
    {
        com.quavanex.catjsystem.catjsyreplica.AttributeType getAttributeType();

        com.quavanex.catjsystem.catjsyreplica.ClassDef getClassDef();

        System.Int32 getLength();

        void setLength(System.Int32 iLength);

        System.Boolean isMultiValuated();

        void setMultiValuation(System.Boolean bMulti);

        void setCompositionMode(System.Boolean bCompo);

        System.Boolean isCompositionMode();

        System.String ToString();

        System.Boolean isEqual(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            System.Object anotherObject);
    }
}
