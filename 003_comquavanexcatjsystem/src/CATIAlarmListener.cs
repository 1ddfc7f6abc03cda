/*
 * Declares a listener callback, alarm, that takes no arguments and returns nothing.
 */
namespace com.quavanex.catjsystem
{
//Interface
public interface CATIAlarmListener
{

    void alarm();

}
}
