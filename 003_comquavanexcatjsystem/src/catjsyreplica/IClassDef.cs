/*
 * Declares a class definition: its AttributeDefList, its InstanceSet, and two createInstance
 * forms, one with no arguments and one taking a reference Instance. A class may extend another;
 * isAnExtension tells whether it does, and getExtendedClassDef returns the class it extends.
 */
using System;

namespace com.quavanex.catjsystem.catjsyreplica
{
    [System.Runtime.InteropServices.Guid("D2AF4D09-C2B3-47f1-A1F5-103BFCD13B93"),
     com.ms.vjsharp.cor.JavaInterface()]
    public interface IClassDef
    {
        com.quavanex.catjsystem.catjsyreplica.AttributeDefList getAttributes();

        com.quavanex.catjsystem.catjsyreplica.InstanceSet getInstances();

        com.quavanex.catjsystem.catjsyreplica.Instance createInstance();

        com.quavanex.catjsystem.catjsyreplica.Instance
            createInstance(com.quavanex.catjsystem.catjsyreplica.Instance iRefInstance);

        System.Boolean isAnExtension();

        com.quavanex.catjsystem.catjsyreplica.ClassDef getExtendedClassDef();

        System.String ToString();

        System.Boolean isEqual(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            System.Object anotherObject);
    }
}
