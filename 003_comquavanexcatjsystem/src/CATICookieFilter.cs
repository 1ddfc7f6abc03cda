/*
 * Declares an IUnknown-based COM interface that takes an array of cookie strings and returns an
 * array of strings.
 */
using System;
using System.Runtime.InteropServices;

namespace com.quavanex.catjsystem
{

//Interface
[Guid("aaeff586-14c4-4ded-9233-99891bdc1022")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
public interface CATICookieFilter
{

    String[] filterCookies(String[] iCookies);

}
}
