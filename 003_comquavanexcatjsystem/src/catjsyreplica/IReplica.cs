/*
 * Declares a replica, the root that owns a ClassDefSet and creates ClassDef entries, optionally
 * under a master ClassDef. It renders itself as XSD or XML, and getXml takes bSchema and, in its
 * longer form, bFirstLine as output switches. cloneReplica returns a new Replica, and
 * insertSchemaFile and insertSchemaString report success as a Boolean.
 */
using System;

namespace com.quavanex.catjsystem.catjsyreplica
{
    [System.Runtime.InteropServices.Guid("AAE1F7C6-2B6C-4772-BDFC-7FA148E2B296"), com.ms.vjsharp.cor.JavaInterface()]
    public interface IReplica
    {
        com.quavanex.catjsystem.catjsyreplica.ClassDefSet getClasses();

        com.quavanex.catjsystem.catjsyreplica.ClassDef createClassDef(System.String iClassName);

        com.quavanex.catjsystem.catjsyreplica.ClassDef createClassDef(System.String iClassName,
            com.quavanex.catjsystem.catjsyreplica.ClassDef iMaster);

        System.String getXsd();

        System.String getXml(System.Boolean bSchema);

        System.String getXml(System.Boolean bSchema, System.Boolean bFirstLine);

        System.String getSchemaLocation();

        System.String ToString();

        System.Boolean isEqual(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            System.Object anotherObject);

        com.quavanex.catjsystem.catjsyreplica.Replica cloneReplica();

        System.Boolean insertSchemaFile(System.String file);

        System.Boolean insertSchemaString(System.String xml);
    }
}
