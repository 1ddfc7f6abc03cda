/*
 * Defines the settings package's exception, passing class, group and detail strings unchanged to
 * CATSystemException.
 */
using System;
using System.Resources;

namespace com.quavanex.catjsystem.catjsysetting
{

//Class
public class CATSettingException : com.quavanex.catjsystem.CATSystemException
{

    #region constructors
    public CATSettingException(String iclass, String igroup, String idetail) : 
        base(iclass,igroup,idetail)
    {
    }
    #endregion
}
}
