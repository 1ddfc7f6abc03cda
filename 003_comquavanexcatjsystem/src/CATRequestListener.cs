/*
 * Declares a pair of listener callbacks, start and stop, each receiving a CATSession.
 */
namespace com.quavanex.catjsystem
{
//Interface
public interface CATRequestListener
{
    void start(CATSession iSession);

    void stop(CATSession iSession);

}
}
