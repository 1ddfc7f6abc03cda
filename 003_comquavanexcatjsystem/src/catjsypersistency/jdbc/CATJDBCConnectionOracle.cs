/*
 * Oracle connection type that is built exactly like CATJDBCConnection and inherits all of its
 * behaviour, adding only its own trace channel.
 */
using com.quavanex.catjsystem.catjsytransaction;

namespace com.quavanex.catjsystem.catjsypersistency.jdbc
{
  public class CATJDBCConnectionOracle : CATJDBCConnection
  {
    private static CATTrace _trace = CATTrace.getTrace("com.quavanex.catjsystem.catjsypersistency.jdbc.CATJDBCConnectionOracle");

    public CATJDBCConnectionOracle(CATInstanceDefinition iInstance) : base(iInstance)
    {
    }
  }
}
