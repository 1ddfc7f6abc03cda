/*
 * Declares one method returning an output stream for binary data at a long position.
 */
namespace com.quavanex.catjsystem.catjdbc
{
//Interface
public interface Blob
{

    java.io.OutputStream setBinaryStream(long iPos) /* throws java.sql.SQLException*/;
}
}
