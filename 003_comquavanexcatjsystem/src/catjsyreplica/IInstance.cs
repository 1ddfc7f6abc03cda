/*
 * Declares one instance of a ClassDef, with a value slot per attribute. Each value operation comes
 * in two forms, one by Int32 attribute index and one by AttributeDef. isDefined and isCleared
 * report a slot's state, setValue and getValue pass values as COM IUnknown objects, and clearValue
 * acts on one slot.
 */
using System;

namespace com.quavanex.catjsystem.catjsyreplica
{
    [System.Runtime.InteropServices.Guid("D87BDB2F-7E2F-4109-89E3-73EE3FBDB93F"),
     com.ms.vjsharp.cor.JavaInterface()]
    public interface IInstance
    {
        com.quavanex.catjsystem.catjsyreplica.ClassDef getClassDef();

        void clearValue(System.Int32 iIndex);

        void clearValue(com.quavanex.catjsystem.catjsyreplica.AttributeDef iAttributeDef);


        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
        System.Object getValue(System.Int32 iIndex);


        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
        System.Object getValue(com.quavanex.catjsystem.catjsyreplica.AttributeDef iAttributeDef);

        System.Boolean isDefined(System.Int32 iIndex);

        System.Boolean isDefined(com.quavanex.catjsystem.catjsyreplica.AttributeDef iAttributeDef);

        /// <summary>
        /// isDefined and isCleared are separate queries, so a caller that needs a slot's full state
        /// should ask both.
        /// </summary>
        System.Boolean isCleared(System.Int32 iIndex);

        System.Boolean isCleared(com.quavanex.catjsystem.catjsyreplica.AttributeDef iAttributeDef);

        void setValue(System.Int32 iIndex,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            System.Object iValue);

        void setValue(com.quavanex.catjsystem.catjsyreplica.AttributeDef iAttributeDef,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            System.Object iValue);

        /// <summary>
        /// getRelatedInstances returns an Instance array, the form that IClrHelper's Instance array
        /// methods convert.
        /// </summary>
        com.quavanex.catjsystem.catjsyreplica.Instance[] getRelatedInstances();

        System.String ToString();

        System.Boolean isEqual(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            System.Object anotherObject);
    }
}
