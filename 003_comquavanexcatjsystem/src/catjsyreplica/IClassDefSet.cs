/*
 * Declares a set of ClassDef items looked up by Int32 position or by class name. includes, indexOf
 * and remove each come in a by-name form and a by-item form, and remove also has a by-position
 * form, so a caller holding only a name need not fetch the ClassDef first.
 */
using System;

namespace com.quavanex.catjsystem.catjsyreplica
{
    [System.Runtime.InteropServices.Guid("121D29B8-14D1-4965-B9F9-8A0AA6261481"),
     com.ms.vjsharp.cor.JavaInterface()]
    public interface IClassDefSet
    {
        System.Int32 getCount();

        com.quavanex.catjsystem.catjsyreplica.ClassDef getItem(System.Int32 iIndex);

        com.quavanex.catjsystem.catjsyreplica.ClassDef getItem(System.String iClassName);

        System.Boolean includes(System.String iClassName);

        System.Boolean includes(com.quavanex.catjsystem.catjsyreplica.ClassDef iClassDef);

        System.Int32 indexOf(com.quavanex.catjsystem.catjsyreplica.ClassDef iClassDef);

        System.Int32 indexOf(System.String iClassName);

        void remove(com.quavanex.catjsystem.catjsyreplica.ClassDef iClassDef);

        void remove(System.String iClassName);

        void remove(System.Int32 index);

        System.String ToString();

        System.Boolean isEqual(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            System.Object anotherObject);
    }
}
