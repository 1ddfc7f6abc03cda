using System;
using System.Runtime.CompilerServices;
using com.quavanex.catjsystem.catjsypersistency;
using com.quavanex.catjsystem.catjsyenv;

namespace com.quavanex.catjsystem.catjsysetting
{

/// <summary>
/// Setting attributes by repository, level (a CATUserSettingPath entry) and name, with their
/// type (a CATSetting.AttributeType constant) and lock. The shared cache (getCache) reads each
/// repository level from the "JSystem" store at its first use; a model of pending writes holds
/// what a CATSetting has set until save writes it to the store and to the cache. A null value is a
/// pending deletion.
/// </summary>
public class CATSettingModel
{
    #region private constants
    private const String RepoName  = "RepoName";
    private const String PathName  = "PathName";
    private const String AttrName  = "AttrName";
    private const String AttrType  = "AttrType";
    private const String AttrLock  = "AttrLock";
    private const String AttrValue = "AttrValue";
    #endregion

    #region private static attributes
    private static CATTable _table = new CATTable("CATSetting", new CATColumn[] {
        new CATColumnString(RepoName, 80),
        new CATColumnString(PathName, 80),
        new CATColumnString(AttrName, 254),
        new CATColumnInteger(AttrType),
        new CATColumnInteger(AttrLock),
        new CATColumnBlob(AttrValue) });

    private static String[] _columns = new String[] {RepoName, PathName, AttrName, AttrType, AttrLock, AttrValue};

    private static CATSettingModel _cache = new CATSettingModel();
    #endregion

    #region private attributes
    /// <summary>
    /// repository -> level -> name -> Attribute
    /// </summary>
    private java.util.Hashtable _repositories;
    #endregion

    private class Attribute
    {
        public Object _value;
        public int    _type;
        public int    _lock;

        public Attribute(Object iValue, int iType, int iLock)
        {
            _value = iValue;
            _type  = iType;
            _lock  = iLock;
        }
    }

    public CATSettingModel()
    {
        _repositories = new java.util.Hashtable();
    }

    /// <summary>
    /// The attributes saved in the store, shared by every CATSetting.
    /// </summary>
    public static CATSettingModel getCache()
    {
        return _cache;
    }

    //=============================================================================
    // Read

    [MethodImpl(MethodImplOptions.Synchronized)]
    public virtual java.util.Enumeration getAttributeNames(String iRepo, String iPath, bool iLoad)
    {
        java.util.Hashtable level = getLevel(iRepo, iPath, iLoad);
        java.util.Vector names = new java.util.Vector();
        java.util.Enumeration e = level.keys();
        while (e.hasMoreElements())
        {
            String name = (String)e.nextElement();
            if (((Attribute)level.get(name))._value != null) names.addElement(name);
        }
        return names.elements();
    }

    /// <summary>
    /// The cache reads the level from the store first; null when the level has no such attribute
    /// (or, in a model of pending writes, when its deletion is pending).
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public virtual Object getAttribute(String iRepo, String iPath, String iName)
    {
        Attribute att = (Attribute)getLevel(iRepo, iPath, this == _cache).get(iName);
        return att == null ? null : att._value;
    }

    /// <summary>
    /// 0 for an unknown attribute.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public virtual int getAttributeType(String iRepo, String iPath, String iName)
    {
        Attribute att = (Attribute)getLevel(iRepo, iPath, this == _cache).get(iName);
        return att == null ? 0 : att._type;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public virtual int getAttributeLock(String iRepo, String iPath, String iName)
    {
        Attribute att = (Attribute)getLevel(iRepo, iPath, this == _cache).get(iName);
        return att == null ? CATSetting.AttributeNotLocked : att._lock;
    }

    //=============================================================================
    // Write

    /// <summary>
    /// The type follows the value's class: String, java.lang.Integer, Float, Double, Short,
    /// Boolean, Long, or a byte array for XML. A null value marks the attribute for deletion.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public virtual void setAttribute(String iRepo, String iPath, String iName, Object iValue)
    {
        getLevel(iRepo, iPath, false).put(iName, new Attribute(iValue, typeOf(iValue), CATSetting.AttributeNotLocked));
    }

    /// <summary>
    /// Writes the pending attributes of one repository level to the store, replacing the rows of
    /// the same names (a pending deletion only removes them), and to the shared cache; they are no
    /// longer pending afterwards.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public virtual void save(String iRepo, String iPath)
    {
        java.util.Hashtable level = getLevel(iRepo, iPath, false);
        if (level.isEmpty()) return;

        CATConnection connect = CATPersistencyManager.getConnection(CATEnvironment.PERSISTENCY);
        if (connect == null)
            throw new CATSettingException("CATSettingModel", "save",
                                          "Connection not defined [" + CATEnvironment.PERSISTENCY + "]");

        java.util.Enumeration e = level.keys();
        while (e.hasMoreElements())
        {
            String name = (String)e.nextElement();
            Attribute att = (Attribute)level.get(name);
            connect.delete(_table,
                           new String[] {RepoName, PathName, AttrName},
                           new Object[] {iRepo, iPath, name});
            if (att._value != null)
                connect.insert(_table, _columns,
                               new Object[][] { new Object[] {iRepo, iPath, name,
                                                              new java.lang.Integer(att._type),
                                                              new java.lang.Integer(att._lock),
                                                              encode(att._value)} });
            _cache.saved(iRepo, iPath, name, att);
        }
        level.clear();
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    private void saved(String iRepo, String iPath, String iName, Attribute iAttribute)
    {
        java.util.Hashtable level = getLevel(iRepo, iPath, true);
        if (iAttribute._value == null) level.remove(iName);
        else level.put(iName, iAttribute);
    }

    //=============================================================================
    // Internal

    private java.util.Hashtable getLevel(String iRepo, String iPath, bool iLoad)
    {
        java.util.Hashtable repo = (java.util.Hashtable)_repositories.get(iRepo);
        if (repo == null)
        {
            repo = new java.util.Hashtable();
            _repositories.put(iRepo, repo);
        }
        java.util.Hashtable level = (java.util.Hashtable)repo.get(iPath);
        if (level == null)
        {
            level = new java.util.Hashtable();
            if (iLoad) load(iRepo, iPath, level);
            repo.put(iPath, level);
        }
        return level;
    }

    private static void load(String iRepo, String iPath, java.util.Hashtable oLevel)
    {
        CATConnection connect = CATPersistencyManager.getConnection(CATEnvironment.PERSISTENCY);
        // Without a store (no persistency defined) the level reads as empty.
        if (connect == null) return;

        CATResultSet result = connect.select(_table,
                                             new String[] {RepoName, PathName},
                                             new Object[] {iRepo, iPath},
                                             new String[] {AttrName, AttrType, AttrLock, AttrValue});
        if (result == null) return;
        while (result.next())
        {
            int type = result.getInteger(AttrType);
            oLevel.put(result.getString(AttrName),
                       new Attribute(decode(type, result.getBytes(AttrValue)), type, result.getInteger(AttrLock)));
        }
        result.close();
    }

    private static int typeOf(Object iValue)
    {
        if (iValue is java.lang.Integer) return CATSetting.AttributeTypeInteger;
        if (iValue is java.lang.Float)   return CATSetting.AttributeTypeFloat;
        if (iValue is java.lang.Double)  return CATSetting.AttributeTypeDouble;
        if (iValue is java.lang.Short)   return CATSetting.AttributeTypeShort;
        if (iValue is java.lang.Boolean) return CATSetting.AttributeTypeBoolean;
        if (iValue is java.lang.Long)    return CATSetting.AttributeTypeLong;
        if (iValue is sbyte[])           return CATSetting.AttributeTypeXML;
        return CATSetting.AttributeTypeString;
    }

    /// <summary>
    /// XML is stored as it is, every other value as its text in UTF-8.
    /// </summary>
    private static sbyte[] encode(Object iValue)
    {
        if (iValue is sbyte[]) return (sbyte[])iValue;
        return com.ms.vjsharp.lang.StringImpl.getBytes(iValue.ToString(), "UTF-8");
    }

    private static Object decode(int iType, sbyte[] iBytes)
    {
        if (iBytes == null) return null;
        if (iType == CATSetting.AttributeTypeXML) return iBytes;
        String text = com.ms.vjsharp.lang.StringImpl.createString(iBytes, "UTF-8");
        switch (iType)
        {
            case CATSetting.AttributeTypeInteger: return new java.lang.Integer(java.lang.Integer.parseInt(text));
            case CATSetting.AttributeTypeFloat:   return java.lang.Float.valueOf(text);
            case CATSetting.AttributeTypeDouble:  return java.lang.Double.valueOf(text);
            case CATSetting.AttributeTypeShort:   return new java.lang.Short(java.lang.Short.parseShort(text));
            case CATSetting.AttributeTypeBoolean: return java.lang.Boolean.valueOf(text);
            case CATSetting.AttributeTypeLong:    return new java.lang.Long(java.lang.Long.parseLong(text));
        }
        return text;
    }
}
}
