/*
 * Reads and writes typed settings attributes, grouped by repository name, across an ordered list
 * of setting levels. The levels come from the CATUserSettingPath environment variable, split on
 * semicolons, with "Administrator" as the default. Reads go from the last level back to the first.
 * At each level, this instance's pending writes are checked before the shared CATSettingModel
 * cache, so later levels override earlier ones. Writes, including deletions (a write of null), go
 * to the last level in a model created on the first write, and saveRepo hands them to that model's
 * save.
 */
using System;
using System.Collections;
using com.quavanex.catjsystem.catjsypersistency;
using com.quavanex.catjsystem.catjsyenv;
using com.quavanex.catjsystem.catjsysetting;

namespace com.quavanex.catjsystem
{

public class CATSetting
{
    #region public constants
    public const int AttributeTypeString  = 1;
    public const int AttributeTypeInteger = 2;
    public const int AttributeTypeFloat   = 3;
    public const int AttributeTypeDouble  = 4;
    public const int AttributeTypeShort   = 5;
    public const int AttributeTypeBoolean = 6;
    public const int AttributeTypeLong    = 7;
    public const int AttributeTypeXML     = 8;

    /// <summary>
    /// Lock states; isLocked in this class returns 0, AttributeNotLocked, for every repository and
    /// name.
    /// </summary>
    public const int AttributeNotLocked     = 0;
    public const int AttributeLocked        = 1;
    public const int AttributeLockedByOther = 2;
    #endregion

    #region private attributes
    /// <summary>
    /// One trace shared by every instance and named after the class; setAttribute builds its
    /// messages only when isActivated reports tracing on.
    /// </summary>
    private static CATTrace _trace = CATTrace.getTrace("com.quavanex.catjsystem.CATSetting");

    /// <summary>
    /// Ordered setting levels: index 0 has the lowest read priority, and the last entry has the
    /// highest and is the only one written. setAttribute and saveRepo index Count-1, so they need
    /// at least one entry.
    /// </summary>
    private ArrayList/*String*/ _path;

    /// <summary>
    /// Pending writes of this instance only, null until the first setAttribute; getAttribute and
    /// getAttributes consult it before or alongside the shared cache, and saveRepo passes it the
    /// repository and last level to save.
    /// </summary>
    private CATSettingModel _write;
    #endregion

    //=============================================================================
    // Descriptor attribute access methods

    public class CATAttribute
    {
        /// <summary>
        /// getAttributes fills _name, _type and _lock from whichever model reported the name last.
        /// </summary>
        public String _name;
        public int    _type;
        public int    _lock;

        private CATSetting _owner;

        public CATAttribute(CATSetting iOwner)
        {
            // The null check runs after the assignment, but a null owner still throws before the
            // constructor returns, so a descriptor never has a null owner.
            _owner = iOwner;
            if (iOwner == null) throw new ArgumentNullException("iOwner");
        }
    }

    /// <summary>
    /// Keeps every level of the path and logs either the environment name or that it is null; the
    /// two-argument constructor with iAdministrator false keeps the same levels without that log.
    /// </summary>
    [Obsolete()]
    public CATSetting(CATEnvironment ienv)
    {
        _path = new ArrayList/*String*/();
        _write = null;
        // Used when no environment is given or it has no CATUserSettingPath variable.
        String path = "Administrator";

        if (ienv==null)
        {
            _trace.println("construtor env null");
        }
        else
        {
            _trace.println("construtor env :"+ienv.getName());
            path = ienv.getValue("CATUserSettingPath",path);
        }
        // Splits on semicolons, and the tokenizer skips empty tokens: "Administrator;;Site;User"
        // gives three levels, Administrator, Site and User.
        java.util.StringTokenizer tokens = new java.util.StringTokenizer(path,";");
        while (tokens.hasMoreTokens()) _path.Add(tokens.nextToken());
    }
        
    public CATSetting(CATEnvironment iEnv,
                              bool iAdministrator)
    {
        _path = new ArrayList/*String*/();
        _write = null;

         _trace.println("Constructor");

        String path = "Administrator";

        // Unlike the obsolete constructor, a null environment is not logged; it simply keeps the
        // default path.
        if (iEnv != null) path = iEnv.getValue("CATUserSettingPath",path);

        java.util.StringTokenizer tokens = new java.util.StringTokenizer(path,";");
        while (tokens.hasMoreTokens())
        {
            _path.Add(tokens.nextToken());
            // With iAdministrator true only the first token is kept, so reads and writes both use
            // that one level: "Administrator;Site;User" becomes just Administrator.
            if (iAdministrator) return;
        }
    }


    //=============================================================================
    // Get methods
    public virtual CATAttribute[] getAttributes(String irepository)
    {
        java.util.Enumeration names=null;

        // The shared cache is fetched once; names from it and, when this instance has pending
        // writes, from the write model are merged into one Hashtable keyed by attribute name.
        CATSettingModel read = CATSettingModel.getCache();

        java.util.Hashtable attributs = new java.util.Hashtable();

        // Levels are visited first to last, so for a name found at several levels the last level's
        // type and lock replace earlier ones, the same precedence getAttribute uses for values.
        for (int i=0;i<_path.Count;i++)
        {
            String key = _path[i] as String;

            names = read.getAttributeNames(irepository,key,true);
            while (names.hasMoreElements())
            {
                String n = (String)names.nextElement();
                CATAttribute att = new CATAttribute(this);
                att._name = n;
                att._type = read.getAttributeType(irepository,key,n);
                att._lock = read.getAttributeLock(irepository,key,n);
                attributs.put(n,att);
            }

            // Within a level the write model is read after the cache, so a pending descriptor
            // replaces the cached one for the same name.
            if (_write != null)
            {
                names = _write.getAttributeNames(irepository,key,false);
                while (names.hasMoreElements())
                {
                    String n = (String)names.nextElement();
                    CATAttribute att = new CATAttribute(this);
                    att._name = n;
                    att._type = _write.getAttributeType(irepository,key,n);
                    att._lock = _write.getAttributeLock(irepository,key,n);
                    attributs.put(n,att);
                }
            }
        }
        // The result follows the Hashtable's enumeration order, not path order or name order.
        int k=0;
        CATAttribute[] result = new CATAttribute[attributs.size()];
        names = attributs.elements();
        while (names.hasMoreElements())
            result[k++] = (CATAttribute)names.nextElement();

        return result;
    }

    public virtual String getString(String iRepo,
                                        String iName,
                                        String iDefault)
    {
        // Returns iDefault only when no level has a value; a value stored under another type, such
        // as a java.lang.Integer, makes the cast throw InvalidCastException rather than fall back
        // to the default.
        Object value = getAttribute(iRepo,iName);
        if (value == null) return iDefault;
        return (String)value;
    }

    public virtual int getInt(String iRepo,
                                  String iName,
                                  int iDefault)
    {
        Object value = getAttribute(iRepo,iName);
        if (value == null) return iDefault;
        // setInt stores a boxed java.lang.Integer, which this cast unwraps; each typed getter
        // pairs with the setter that boxes the same Java wrapper type.
        return ((java.lang.Integer)value).intValue();
    }

    public virtual short getShort(String iRepo,
                                      String iName,
                                      short iDefault)
    {
        Object value = getAttribute(iRepo,iName);
        if (value == null) return iDefault;
        return ((java.lang.Short)value).shortValue();
    }

    public virtual bool getBoolean(String iRepo,
                                           String iName,
                                           bool iDefault)
    {
        Object value = getAttribute(iRepo,iName);
        if (value == null) return iDefault;
        return ((java.lang.Boolean)value).booleanValue();
    }

    public virtual double getDouble(String iRepo,
                                        String iName,
                                        double iDefault)
    {
        Object value = getAttribute(iRepo,iName);
        if (value == null) return iDefault;
        return ((java.lang.Double)value).doubleValue();
    }

    public virtual float getFloat(String iRepo,
                                      String iName,
                                      float iDefault)
    {
        Object value = getAttribute(iRepo,iName);
        if (value == null) return iDefault;
        return ((java.lang.Float)value).floatValue();
    }

    public virtual long getLong(String iRepo,
                                    String iName,
                                    long iDefault)
    {
        Object value = getAttribute(iRepo,iName);
        if (value == null) return iDefault;
        return ((java.lang.Long)value).longValue();
    }

    public virtual sbyte[] getXML(String iRepo,
                                     String iName,
                                     sbyte[] iDefault)
    {
        Object value = getAttribute(iRepo,iName);
        if (value == null) return iDefault;
        return ((sbyte[])value);
    }

    private Object getAttribute(String iRepo,
                                String iName)
    {

        // Walks from the last level down to the first so higher levels win. For example, with path
        // Administrator;User, a cached X at both levels and a pending Y at User, the result is Y;
        // with no pending write it is the cache's User value.
        for (int i=_path.Count-1;i>=0;i--)
        {
            Object value = null;
            if (_write != null)
            {
                value = _write.getAttribute(iRepo,(String)_path[i],iName);
                if (value != null) return value;
                // A pending deletion (a known attribute with a null value) hides the cache there.
                if (_write.getAttributeType(iRepo,(String)_path[i],iName) != 0) continue;
            }
            // Reached at a level only when the pending model has neither a value nor a known type
            // there.
            value = CATSettingModel.getCache().getAttribute(iRepo,(String)_path[i],iName);
            if (value != null) return value;
        }
        // Null means no level has the attribute; each typed getter turns that into its default.
        return null;
    }
    //=============================================================================
    // Set methods

    public virtual void setString(String iRepo,
                                      String iName,
                                      String iValue,
                                      int iLock)
    {
        setAttribute(iRepo,iName,iValue,iLock);
    }

    public virtual void setString(String iRepo,
                                      String iName,
                                      String iValue)
    {
        // Overloads without a lock pass 0, AttributeNotLocked.
        setString(iRepo,iName,iValue,0);
    }

    public virtual void setLong(String iRepo,
                                      String iName,
                                      long iValue,
                                      int iLock)
    {
        // Boxed as java.lang.Long, the type getLong casts back to.
        setAttribute(iRepo,iName,new java.lang.Long(iValue),iLock);
    }

    public virtual void setLong(String iRepo,
                                      String iName,
                                      long iValue)
    {
        setLong(iRepo,iName,iValue,0);
    }

   public virtual void setShort(String iRepo,
                                        String iName,
                                        short iValue,
                                        int iLock)
    {
        setAttribute(iRepo,iName,new java.lang.Short(iValue),iLock);
    }

    public virtual void setDouble(String iRepo,
                                      String iName,
                                      double iValue,
                                      int iLock)
    {
        setAttribute(iRepo,iName,new java.lang.Double(iValue),iLock);
    }

    public virtual void setDouble(String iRepo,
                                      String iName,
                                      double iValue)
    {
        setDouble(iRepo,iName,iValue,0);
    }

    public virtual void setFloat(String iRepo,
                                     String iName,
                                     float iValue,
                                     int iLock)
    {
        setAttribute(iRepo,iName,new java.lang.Float(iValue),iLock);
    }

    public virtual void setBoolean(String iRepo,
                                       String iName,
                                       bool iValue,
                                       int iLock)
    {
        setAttribute(iRepo,iName,new java.lang.Boolean(iValue),iLock);
    }

    public virtual void setBoolean(String iRepo,
                                       String iName,
                                       bool iValue)
    {
        setBoolean(iRepo,iName,iValue,0);
    }

    public virtual void setInt(String iRepo,
                                       String iName,
                                       int iValue,
                                       int iLock)
    {
        setAttribute(iRepo,iName,new java.lang.Integer(iValue),iLock);
    }

    public virtual void setInt(String iRepo,
                                       String iName,
                                       int iValue)
    {
        setInt(iRepo,iName,iValue,0);
    }

   public virtual void setXML(String iRepo,
                                  String iName,
                                  sbyte[] iValue,
                                  int iLock)
    {
        setAttribute(iRepo,iName,iValue,iLock);
    }

    public virtual void setAttribute(String iRepo,
                                    String iName,
                                    Object iValue,
                                    int iLock)
    {
        // Writes always target the last level, whatever level a value was read from; with the
        // iAdministrator constructor that is the single level kept.
        String user = (String)_path[_path.Count-1];
    if (_trace.isActivated())
    {
       _trace.println("setAttribute user ="+user);
           _trace.println("             repo ="+iRepo);
           _trace.println("             name ="+iName);
           _trace.println("             value="+iValue);
    }

        // Created lazily, so an instance that never writes reads only from the cache and saveRepo
        // does nothing.
        if (_write == null) _write = new CATSettingModel();
        _write.setAttribute(iRepo,user,iName,iValue);
    }

    //=============================================================================
    // Lock methods
    public virtual int isLocked(String irepositoryName,
                                    String iattributName)
    {
        return 0;
    }

    /// <summary>
    /// The @ prefix lets the C# keyword lock serve as the method name.
    /// </summary>
    public virtual void @lock(String irepositoryName,
                                     String iattributName,
                                     int iattributType)
    {

    }

    public virtual void unLock(String irepositoryName,
                                      String iattributName,
                                      int iattributType)
    {

    }

    public virtual void saveRepo(String iRepo)
    {
        // Only this instance's pending writes are saved, for the given repository and the last
        // level.
        if (_write != null)
            _write.save(iRepo,(String)_path[_path.Count-1]);
    }

    public virtual void resetRepo(String irepositoryName)
    {
    }

        public virtual bool delete(String iRepo,
                                           String iName)
    {
            return delete(iRepo,iName,0);
    }

        public virtual bool delete(String iRepo,
                                           String iName,
                                           int iType)
    {
            // Deletion is a write of null at the last level with lock 0; getAttribute then skips
            // the cache at that level, and true is returned in every case.
            setAttribute(iRepo,iName,null,0);
        return true;
    }
}
}
