/*
 * Declares a single check of whether a table with a given name exists.
 */
using System;

namespace com.quavanex.catjsystem.catjdbc
{
//Interface
public interface DatabaseMetaData
{

    bool tableExists(String iName) /* throws java.sql.SQLException*/;

}
}
