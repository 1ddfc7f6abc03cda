using System;
using System.Collections;
using System.Runtime.CompilerServices;
using com.quavanex.catjsystem.catjsyenv;


namespace com.quavanex.catjsystem
{
/// <summary>
/// Manages servers accessed by CORBA.
/// 
/// Configuration file :
/// <pre>
/// &lt;?xml version="1.0"?&gt;
/// &lt;CATIASessionServerList&gt;
///  &lt;Class&gt;com.quavanex.jsiesta.server.CATISessionServerImpl$CATISessionServer&lt;/Class&gt;
/// &lt;/CATIASessionServerList&gt;
/// </pre> 
/// </summary>
public partial class CATServerManager
{
  /// <summary>
  /// Suffix of the server description files; a server's name is its file name without this suffix,
  /// and the same suffix rebuilds the path in CATServerDefinition.
  /// </summary>
  const String XMLServer = ".XMLServer";

  CATEnvironment  _env ;
  Hashtable       _servers ;

  public CATServerManager()
  {
    _servers = new Hashtable() ;
  }

  /// <summary>
  /// <img src="../ScriptDevUsrDoc/CATJSystem/CATServerManager/doc/init.gif">
  ///
  /// Initializes the manager
  /// </summary>
  /// <param name="iEnv">
  /// The environment 
  /// </param>
   	
  public virtual void init(CATEnvironment iEnv)
  {
    _env = iEnv ;

    // Servers are instantiated at init only when ServletInitialization is not "false" and
    // LazyLoading is not "true"; either value defers creation to the first getServer call.
    bool lDNI = "false".Equals(_env.getValue("ServletInitialization","true")) ;
    bool lLzy = "true".Equals(_env.getValue("LazyLoading", "false")) ;
    if ( lLzy )
    {
      Console.WriteLine("CATServerManager: Lazy Loading activated :") ;
      Console.WriteLine("                  Servers will be initialized at first call") ;
    }

    // Without an install path no description file can be found, so init stops here and the manager
    // is never registered in _managers.
    String installPath = _env.getValue("CATInstallPath", null) ;
    if ( installPath==null )
    {
      Console.Error.WriteLine("CATServerManager: Parameter " + "CATInstallPath" + " not set in environment, init failed.") ;
      return ;
    }

    // Each name found under resources/server becomes the key that getServer looks up, so a lookup
    // must use the bare name without the suffix.
    String[]  servers = CATUtilities.searchFileNames(installPath, "resources/server", XMLServer) ;
    for ( int i=0 ; i<servers.Length ; i++ )
    {
      // The definition constructor may itself create the server when its file sets LazyLoading to
      // "false", unless lDNI is set.
      CATServerDefinition sd = new CATServerDefinition(servers[i], this, lDNI) ;
      
      // A name found twice overwrites the earlier definition, which is then never destroyed.
      _servers[servers[i]] = sd ;
      
      if ( ! lLzy && !lDNI)   sd.getInstance() ;
    }

    // Static manager map initialization
    _managers[iEnv.getName()] = this ;
  }
  
  /// <summary>
  /// <img src="../ScriptDevUsrDoc/CATJSystem/CATServerManager/doc/destroy.gif">
  ///
  /// Destroys the manager
  /// </summary>

  public virtual void destroy()
  {
  	// Every definition is destroyed before the manager leaves the static map, so no server
  	// outlives its manager.
  	IEnumerator e = _servers.Values.GetEnumerator() ;
  	while ( e.MoveNext() )  ((CATServerDefinition) e.Current).destroy() ;
    
    _servers = new Hashtable() ;
    // After this, the static getServer for this environment returns null until another manager is
    // initialized for it.
    _managers.Remove(_env.getName()) ;
    _servers = null ;
    _env     = null ;
  }
  
  /// <summary>
  /// <img src="../ScriptDevUsrDoc/CATJSystem/CATServerManager/doc/getServer.gif">
  ///
  ///  Returns a server defined by its name. 
  /// </summary>
  /// <param name="iName">
  /// The server name. 
  /// </param>
  /// <returns>
  /// The server instance. 
  /// </returns>
  
  public virtual CATServer  getServer(String iName)
  {
    // An unknown name gives null rather than an exception.
    CATServerDefinition  sd = (CATServerDefinition) _servers[iName] ;
    if (sd==null)  return null ;
    
    return (CATServer) sd.getInstance() ;
  }
  
  /// <summary>
  /// <img src="../ScriptDevUsrDoc/CATJSystem/CATServerManager/doc/getServera.gif">
  ///
  /// Access the manager of an environment. 
  /// </summary>
  /// <param name="iEnv">
  /// The environment 
  /// </param>
  /// <param name="iName">
  /// The name of the server.
  /// </param>
  /// <returns>
  /// Server instance. null if the server cannot be found.
  /// </returns>
  
  public static CATServer  getServer(CATEnvironment iEnv, String iName)
  {
    // Managers are found by environment name, so two environments sharing a name share the latest
    // manager registered.
    CATServerManager  sm = (CATServerManager) _managers[iEnv.getName()] ;
    if (sm==null) return null ;
    
    return sm.getServer(iName) ;
  }
  
  /// <summary>
  /// Maps environment name to its initialized manager; filled by init, emptied by destroy.
  /// </summary>
  static Hashtable   _managers = new Hashtable() ;
  
//////////////////////////////////////////////////////////////////////////////////
//
//                         Internal 
//
//////////////////////////////////////////////////////////////////////////////////

  /// <summary>
  /// Describes the session servers
  /// </summary>

  public partial class CATServerDefinition
  {
    /// <summary>
    /// <img src="../ScriptDevUsrDoc/CATJSystem/CATServerManager/CATServerDefinition/doc/CATServerDefinition.gif">
    ///
    /// Connstructor
    /// </summary>
    /// <param name="iName">
    /// The name of the server.
    /// </param>
    /// <param name="iManager">
    /// The server manager. 
    /// </param>
    /// <param name="doNotInstantiate">
    /// In lazy loading, should not instantiate now
    /// </param>

    public CATServerDefinition(String iName, CATServerManager iManager, bool doNotInstantiate)
    {
      // All fields start empty so that a failed parse leaves a definition with no class and no
      // instance.
      _description = null ;
      _className   = null ;
      _loaded      = false ;
      _instance    = null ;
      _manager     = null ;
      
      _name    = iName ;
      _manager = iManager ;
      
      // The install path is read again from the manager's environment, so the manager must be
      // initialized with its environment before any definition is built.
      String  installPath = iManager._env.getValue("CATInstallPath", null) ;
      
      java.io.File  lName = CATUtilities.searchFile(installPath, "resources/server/" + iName + XMLServer) ;

      CATXMLNode root = CATXMLNode.createNode(lName) ;
      
      if ( root == null )
      { 
        Console.WriteLine("Failed to parse server description file : "+lName) ;
        // A definition whose file cannot be read is marked loaded so that no later attempt to
        // create its server is made.
        _loaded = true ;
      }
      
      else
      {
        _description = root.getAttr("Description",null) ;

        _className = root.getAttr("Class",null) ;
        if ( _className == null )
        {
          Console.WriteLine("Invalid server description file : "+lName) ;
          // A file without a Class attribute gets the same treatment as a file that cannot be
          // parsed.
          _loaded = true ;
        }
      
        else if ( root.attrIs("LazyLoading", "false") && ! doNotInstantiate)   getInstance() ;
      }
    }


    /// <summary>
    /// <img src="../ScriptDevUsrDoc/CATJSystem/CATServerManager/CATServerDefinition/doc/destroy.gif">
    ///
    /// destroy
    /// </summary>
  	/// <MethodFlags>2049</MethodFlags>

  	[MethodImpl(MethodImplOptions.Synchronized)]
  	public virtual  void destroy()
    {
      // Marked loaded first so that no new instance is created after destruction; the method is
      // synchronized on the definition.
      _loaded = true ;
      if ( _instance != null ) _instance.destroy() ;
    }


    /// <summary>
    /// <img src="../ScriptDevUsrDoc/CATJSystem/CATServerManager/CATServerDefinition/doc/getName.gif">
    ///
    /// </summary>

    public virtual String  getName()
    {
      return _name;
    }

    /// <summary>
    /// Returns the server of this definition: the first call loads its class, names it, hands it
    /// the manager and initializes it with the manager's environment. null when the definition is
    /// broken, destroyed, or the server failed to load.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public virtual CATServer getInstance()
    {
      if ( ! _loaded )
      {
        _loaded = true ;
        try
        {
          CATServer server = (CATServer) java.lang.Class.forName(_className).newInstance() ;
          server._name = _name ;
          server.setManager(_manager) ;
          server.init(_manager._env) ;
          _instance = server ;
        }
        catch (Exception e)
        {
          Console.WriteLine("Failed to load server " + _name + " (" + _className + ")") ;
          com.ms.vjsharp.lang.ThrowableWrapper.wrapThrowable(e).printStackTrace() ;
        }
      }
      return _instance ;
    }
    
    String            _name;
    String            _description;
    String            _className;
    bool              _loaded;
    CATServer         _instance;
    CATServerManager  _manager;
  }
}
}
