/*
 * Declares a plug-in that writes one data object to an ObjectOutputStream and reads one object
 * back from an ObjectInputStream.
 */
using System;
using System.IO;

namespace com.quavanex.catjsystem.binarystream
{

//Interface
public interface IStreamExtension
{

    void writeObject(ObjectOutputStream oStream, Object data) /* throws java.io.IOException*/;

    Object readObject(ObjectInputStream iStream) /* throws java.io.IOException*/;
}
}
