/*
 * Declares an IUnknown-based COM interface whose two methods each take a header string and return
 * a string array.
 */
using System;
using System.Runtime.InteropServices;

namespace com.quavanex.catjsystem
{

//Interface
[Guid("02023f65-46da-4975-b3b3-9e3c9bfaa8e2")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
public interface CATILogin
{
    String[] login(String header);

    String[] proxyLogin(String header);

}
}
