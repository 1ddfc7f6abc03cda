/*
 * Holds the rows of a select in memory as object arrays, with a cursor and a map from result
 * column name to array position that the caller fills in. next moves the cursor before any read,
 * and getString, getInteger, getBytes and getRow read the row under it.
 */
namespace com.quavanex.catjsystem.catjsypersistency.file
{
    using JavaFlags = com.ms.vjsharp.cor.JavaFlagsAttribute;
    using JavaInterfaces = com.ms.vjsharp.cor.JavaInterfacesAttribute;
    using JavaThrownExceptions = com.ms.vjsharp.cor.JavaThrownExceptionsAttribute;
    using ObjectImpl = com.ms.vjsharp.lang.ObjectImpl;

    [JavaInterfaces("1;com/quavanex/catjsystem/catjsypersistency/CATResultSet;")]
    public class CATFileResultSet : CATResultSet
    { 
        public virtual int getCount() => _rows.size();
        
        /// <summary>
        /// The cursor starts at -1, so the first call moves to row 0; with two rows it returns true
        /// twice, then false.
        /// </summary>
        public virtual bool next()
        {
            _index++;
            return _index < _rows.size();
        }
        
        public virtual string getString(string iName)
        {
            object col = getCol(iName);
            return col.ToString();
        }
        
        public virtual int getInteger(string iName)
        {
            object col = getCol(iName);
            return ((java.lang.Integer)col).intValue();
        }
        
        public virtual sbyte[] getBytes(string iName)
        {
            object col = getCol(iName);
            return (sbyte[])col;
        }
        
        public virtual object[] getRow() => (object[])_rows.elementAt(_index);

        /// <summary>
        /// Empties the rows and sets the cursor to 0.
        /// </summary>
        public virtual void close()
        {
            _rows.removeAllElements();
            _index = 0;
        }
        
        /// <summary>
        /// Finds the column's position in _cols and returns that element of the current row.
        /// </summary>
        private object getCol(string iName)
        {
            object[] row = (object[])_rows.elementAt(_index);
            return row[((java.lang.Integer)_cols.get(iName)).intValue()];
        }
        

        [JavaFlags(4227077)]
        [JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
        public virtual object MemberwiseClone()
        {
            ObjectImpl.clone(this);
            return base.MemberwiseClone();
        }
        
        [JavaFlags(4227073)]
        public override string ToString() => ObjectImpl.jloToString(this);
        
        [JavaFlags(4)]
        public java.util.Vector _rows;
        
        [JavaFlags(4)]
        public int _index;
        
        [JavaFlags(4)]
        public java.util.Hashtable _cols;

        public CATFileResultSet()
        {
            _rows = new java.util.Vector();
            _index = -1;
            _cols = new java.util.Hashtable();
        }
    }
}
