/*
 * Defines an exception derived from java.lang.Exception, with a no-argument constructor and one
 * that passes a message to the base.
 */
using System;

namespace com.quavanex.catjsystem.catjsysso
{

//Class
public class DirectoryAccessException : java.lang.Exception
{

    #region constructors
    public DirectoryAccessException() : 
        base()
    {
    }

    public DirectoryAccessException(String iMsg) : 
        base(iMsg)
    {
    }
    #endregion
}
}
