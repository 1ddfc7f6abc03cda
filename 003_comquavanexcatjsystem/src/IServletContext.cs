/*
 * Declares a name-keyed attribute store with untyped values that can be read, set and removed by
 * name.
 */
using System;

namespace com.quavanex.catjsystem
{
//Interface
public interface IServletContext
{

    /*JAVA2CS("java.lang.Object")*/Object getAttribute(String iName);

    void setAttribute(String iName, /*JAVA2CS("java.lang.Object")*/Object iValue);

    void removeAttribute(String iName);

}
}
