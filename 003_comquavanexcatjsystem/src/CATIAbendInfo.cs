/*
 * Declares one method, dump, through which an implementer writes its details to a supplied
 * PrintWriter.
 */
namespace com.quavanex.catjsystem
{
//Interface
public interface CATIAbendInfo
{
    void dump(java.io.PrintWriter iWriter);
}
}
