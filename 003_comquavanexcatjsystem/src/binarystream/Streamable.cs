/*
 * Declares how an object writes itself to an ObjectOutputStream and reads itself back from an
 * ObjectInputStream.
 */
using System.IO;
using System.Runtime.InteropServices;

namespace com.quavanex.catjsystem.binarystream
{
//Interface
[ComVisible(false)]
public interface Streamable
{
    void writeObject(ObjectOutputStream oStream) /* throws java.io.IOException*/;
    void readObject(ObjectInputStream iStream) /* throws java.io.IOException*/;
}
}
