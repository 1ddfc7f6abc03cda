using System;
using com.quavanex.catjsystem.catjsyenv;

namespace com.quavanex.catjsystem
{
/// <summary>
/// Hanbdles requests submited by the Query Manager.
///
/// You should overwrite the request method to log in / log out the connection.
/// In this case, do not forget to call the inherited method.
///
/// </summary>
public abstract class CATServlet
{
  /// <summary>
  /// Public so the name can be set directly; getName returns it as it stands and may give null.
  /// </summary>
  public    String          _name ;

  /// <summary>
  /// Set through setManager; null until then, so getManager can return null.
  /// </summary>
  private   CATServletManager  _manager ;
    
	/// <MethodFlags>0</MethodFlags>

	public virtual  String  getName()
  {
      return _name;
  }

	
  /// <summary>
  ///
  /// Handle a connexion request.
  /// </summary>
  /// <param name="iPathInfo">
  /// The given path.
  /// </param>
  /// <param name="iSession">
  /// The interface session implementation.
  /// </param>
  /// <param name="iRequest">
  /// The connection request.
  /// </param>
  /// <exception cref="System.IO.IOException">
  /// IO problem
  /// </exception>

	public abstract  void    request(String iPathInfo, CATSession iSession, CATServletRequest iRequest) ;

  /// <summary>
  /// Get the time the requested file was last modified, in milliseconds
  /// since midnight Jan 1, 1970 GMT. 
  /// </summary>
  /// <param name="iPath">
  /// The given path.
  /// </param>
  /// <param name="iSession">
  /// The interface session implementation.
  /// </param>
  /// <param name="iRequest">
  /// The connection request.
  /// </param>

	public virtual  long  getLastModified(String iPath, CATSession iSession, 
                                         CATServletRequest iRequest)
  {
      // -1 means the modification time is unknown; subclasses return milliseconds since the epoch
      // when they know it.
      return -1 ;
  }
  
  /// <MethodFlags>0</MethodFlags>

	public virtual  CATServletManager  getManager()
  {
    return _manager;
  }

	
  /// <MethodFlags>4</MethodFlags>

	public virtual  void setManager(CATServletManager iManager)
  {
      _manager = iManager;
  }

	
	/// <MethodFlags>4</MethodFlags>

	public virtual  void  init(CATEnvironment iEnv)
  {
  }
	
	/// <MethodFlags>4</MethodFlags>

	public virtual  void  destroy()
  {
  }
	public CATServlet()
	{
		_manager = null;
	}
}
}
