/*
 * Holds a named set of string variables in memory, loaded from and saved to the CATEnvironment
 * table of the "JSystem" persistency connection. The constructor loads the stored rows through
 * reset. setValue, substitute and delVariable change only memory until save replaces the stored
 * rows. A value may join several entries with semicolons, which getValues splits apart. The static
 * getList and delEnv work on the store directly, listing environment names or deleting all rows of
 * one environment.
 */
using System;
using System.Collections;
using com.quavanex.catjsystem.catjsypersistency;

namespace com.quavanex.catjsystem.catjsyenv
{

//Class
public class CATEnvironment
{
    #region private constants
    /// <summary>
    /// Column names of the table, also used as result-set keys when rows are read back.
    /// </summary>
    private const String EnvName = "EnvName";
    private const String VarName = "VarName";
    private const String Value = "Value";
    #endregion

    #region private static attributes
    /// <summary>
    /// One row per variable of a named environment, in the "JSystem" store.
    /// </summary>
    private static CATTable _table = new CATTable("CATEnvironment",
                                                  new CATColumn[] {new CATColumnString(EnvName, 80),
                                                                   new CATColumnString(VarName, 80),
                                                                   new CATColumnString(Value, 2000)});
    #endregion

    #region private attributes
    /// <summary>
    /// Null means an unnamed environment: reset loads nothing and save stores nothing.
    /// </summary>
    private String _envName;

    /// <summary>
    /// Variable name to value, both strings; reset and substitute each replace it with a new
    /// Hashtable.
    /// </summary>
    private Hashtable _listVarVal;
    #endregion

    #region public constant
    /// <summary>
    /// Connection name that every store access asks CATPersistencyManager for.
    /// </summary>
    public const String PERSISTENCY = "JSystem";
    public const String VAR_SEPARATOR = ";";
    public const String INSTALLPATH = "CATInstallPath";
    public const String CATNLSTest  = "CATNlsTest";
    #endregion

    public CATEnvironment(String ienvName)
    {
        _envName = ienvName;
        reset();
    }

    public virtual String getName()
    {
        return _envName;
    }


    public virtual void setValue(String ivar,String ival)
    {
        // Adds or overwrites in memory only; the store changes on the next save.
        _listVarVal[ivar] = ival;
    }

    /// <summary>
    /// The variable's value, or idefault when the environment has no such variable.
    /// </summary>
    public virtual String getValue(String ivar,String idefault)
    {
        String val = (String) _listVarVal[ivar];
        if (val == null) return idefault;
        return val;
    }

    /// <summary>
    /// Replaces the stored rows of this environment with its variables in memory; an environment
    /// without a name has nothing to be stored under.
    /// </summary>
    public virtual void save()
    {
        if (_envName == null) return;

        CATConnection connect = CATPersistencyManager.getConnection(PERSISTENCY);
        if (connect == null)
            throw new CATEnvException("CATEnvironment", "save", "Connection not defined [" + PERSISTENCY + "]");

        // Deleting all of the environment's rows first means variables removed through delVariable
        // also disappear from the store.
        connect.delete(_table,
                       new String[] {EnvName},
                       new Object[] {_envName});

        // One row per variable: environment E holding A=1 and B=2 yields rows (E,A,1) and (E,B,2),
        // in Hashtable order.
        Object[][] rows = new Object[_listVarVal.Count][];
        int i = 0;
        IEnumerator e = _listVarVal.Keys.GetEnumerator();
        while (e.MoveNext())
        {
            String var = (String) e.Current;
            rows[i++] = new Object[] {_envName, var, _listVarVal[var]};
        }
        // With no variables only the delete runs, leaving the environment with no stored rows.
        if (rows.Length > 0)
            connect.insert(_table,
                           new String[] {EnvName, VarName, Value},
                           rows);
    }
    public static String[] getList()
    {

        CATConnection connect = CATPersistencyManager.getConnection(PERSISTENCY);
        CATTable table = _table;
        CATResultSet result;
        String[]     list;
        int            i;

        String[] attrNames = new String[]{EnvName};
        // Groups the table by EnvName; the list is sized from the result's count before any row is
        // read.
        result = connect.group(table,
                               null, null, attrNames);

        int nb = result.getCount();
        list = new String[nb];
        for (i = 0;i < list.Length ;i++)
        {

            // Returns null if fewer rows come back than getCount reported.
            if (!result.next())
                return null;
            list[i] = result.getString(EnvName);
        }
        result.close();
        return list;
    }

    // Del Environment
    public static void delEnv(String ienv)
    {
        // Works on the store directly; a CATEnvironment already loaded under this name keeps its
        // variables in memory and would write them back on its next save.
        CATConnection connect = CATPersistencyManager.getConnection(PERSISTENCY);

        CATTable table = _table;
        int size = 1;
        String[] columns=new String[size];
        columns[0] = EnvName;

        size = 1;
        Object[] values=new Object[size];
        values[0] = ienv;

        connect.delete(table,
                       columns,
                       values);
    }

    public virtual void substitute(String ioldSubstring,
                                    String inewSubstring)
    {
        // Builds a new table with every value rewritten and the keys unchanged. For example, old
        // "/a" and new "/b" turn "/a/x;/a/y" into "/b/x;/b/y". Because the search resumes after
        // the inserted text, replacing "a" with "aa" in "a" gives "aa" and stops.
        Hashtable newList = new Hashtable();

        IEnumerator e = _listVarVal.Keys.GetEnumerator();
        while (e.MoveNext())
        {
            System.String var           = (System.String)e.Current;
            System.String val           = (System.String)_listVarVal[var];
            int index;
            // Replaces all occurrences, searching again after each replacement; an empty old
            // substring replaces nothing.
            for (index=0 ;ioldSubstring.Length > 0 && (index = val.IndexOf(ioldSubstring,index))>=0;val = val.Substring(0,index)+inewSubstring+val.Substring(index+ioldSubstring.Length), index += inewSubstring.Length);
            newList[var]=val;
        }
        _listVarVal = newList;
    }

        public virtual bool reset()
    {
        // Starts from an empty table, so unsaved changes are discarded; a null result from select
        // leaves it empty, and true is returned in every case.
        _listVarVal = new Hashtable();

        if (_envName != null)
            {
                CATConnection connect = CATPersistencyManager.getConnection(PERSISTENCY);

                CATTable table = _table;
                CATResultSet result;
                int size = 1;
                String[] columns=new String[size];
                columns[0] = EnvName;
                size = 1;
                Object[] values=new Object[size];
                values[0] = _envName;
                size = 2;
                String[] attrNames=new String[size];
                attrNames[0] = VarName;
                attrNames[1] = Value;

                result = connect.select(table,
                                   columns,
                                   values,
                                   attrNames);
                if (result != null) {

                    while (result.next())
                    {
                        // If a variable appears in several rows, the last row read sets its value.
                        _listVarVal[result.getString(VarName)] = result.getString(Value);
                    }

                result.close();
                }
            }

        return true;
    }

    public virtual String[] getValues(String ivar)
    {

        String values = (String) _listVarVal[ivar] ;

        // A missing variable gives an empty array, not null.
        if (values==null) return new String[0];

        ArrayList list = new ArrayList();

        // Each pass cuts the string after the separator and restarts the search at 0, dropping
        // empty pieces: "A;;B;" gives [A, B], and ";" gives an empty array.
        int index = 0;
        while ((index = values.IndexOf(VAR_SEPARATOR,index)) >= 0)
        {
            if (index>0)
                list.Add(values.Substring(0,index));
            values = values.Substring(index+1);
            index = 0;
        }
        if (!values.Equals("")) list.Add(values);

        String[] result = new String[list.Count];
        list.CopyTo(result);
        return result;
    }

    public virtual String[] getVariables()
    {
        ArrayList list = new ArrayList();

        // Names come in Hashtable order, not in the order they were set.
        System.Collections.IEnumerator   enumeration = _listVarVal.Keys.GetEnumerator();
        while (enumeration.MoveNext())
            list.Add((String) enumeration.Current);

        String[] result = new String[list.Count];
        list.CopyTo(result);
        return result;
    }

    public virtual void delVariable(String ivar)
    {
        // Removes only from memory; the stored row goes on the next save.
        if (_listVarVal.ContainsKey(ivar))
            _listVarVal.Remove(ivar);
    }
}
}
