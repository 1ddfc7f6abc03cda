/*
 * Declares a listener callback, close, that receives a CATSession as its only argument.
 */
namespace com.quavanex.catjsystem
{
// Interface
public interface CATISessionListener
{

    void close(CATSession iSession);
}
}
