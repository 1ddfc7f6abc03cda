/*
 * Declares an identity that exposes a string ID and an enumeration of its parent identities.
 */
using System;

namespace com.quavanex.catjsystem
{
//Interface
public interface CATSecurityID
{

    java.util.Enumeration getParents();

    String getID();
}
}
