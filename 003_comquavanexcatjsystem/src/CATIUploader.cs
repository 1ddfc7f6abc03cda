/*
 * Declares four hooks, each taking an untyped source object. Three return an ID string, a name
 * string and an output stream for that source. The fourth, uploadDone, receives a source name
 * together with the source.
 */
using System;

namespace com.quavanex.catjsystem
{
//Interface
public interface CATIUploader
{
//===============================================================================
// Uploads
//===============================================================================
    /*JAVA2CS("java.lang.String")*/String getID(/*JAVA2CS("java.lang.Object")*/Object iSource);

    java.io.OutputStream getTarget(/*JAVA2CS("java.lang.Object")*/Object iSource);

    /*JAVA2CS("java.lang.String")*/String getName(/*JAVA2CS("java.lang.Object")*/Object iSource);

    void uploadDone(/*JAVA2CS("java.lang.String")*/String iSourceName, /*JAVA2CS("java.lang.Object")*/Object iSource);

}
}
