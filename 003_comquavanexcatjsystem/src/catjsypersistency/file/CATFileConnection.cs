/*
 * Stores each table as two files in one directory, name.index and name.data, and runs select,
 * insert and delete by scanning them with RandomAccessFile. The index file starts with a header
 * written by writeHeader and checked by readHeader. After the header it holds one 4-byte data
 * offset per inserted row, with -1 marking a deleted row. In the data file each row is a block of
 * 4-byte value offsets, one per table column and -1 where no value was given, and each value is
 * appended after its block. Delete only marks index entries; compact rewrites both files without
 * dead rows once their share passes _compact, or when insert finds an index with no header.
 */
using System.Runtime.CompilerServices;

namespace com.quavanex.catjsystem.catjsypersistency.file
{
    using JavaThrownExceptions = com.ms.vjsharp.cor.JavaThrownExceptionsAttribute;

    using RandomAccessFile = java.io.RandomAccessFile;

    using StringImpl = com.ms.vjsharp.lang.StringImpl;

    public class CATFileConnection : CATConnection
    {
        /// <summary>
        /// The first instance parameter is taken as the directory path; it is only verified by
        /// check.
        /// </summary>
        public CATFileConnection(CATInstanceDefinition iInstance)
        {
            _compact = 50;
            _directory = new java.io.File(iInstance._parameters[0]);
        }

        /// <summary>
        /// This connection gives no extended selection and always returns null.
        /// </summary>
        public override CATResultSet selectExt(CATTable iTable, string[] iCols, int[] iComparators, object[] iValues, string[] iResultCols, bool iDistinct, string[] iOrderBy, bool[] iAscending) => null;
        
        /// <summary>
        /// Keeps every live row whose filter columns all match their values by compareToFile, and
        /// copies the requested columns in iResultCols order. A null iCols means no filter, so
        /// every live row is returned. A missing index or data file gives an empty result, while an
        /// IOException gives null.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public override CATResultSet select(CATTable iTable, string[] iCols, object[] iValues, string[] iResultCols)
        {
            string name = iTable.getName();
            java.io.File indexFile = new java.io.File(_directory, new java.lang.StringBuffer().append(name).append(INDEX).ToString());
            java.io.File dataFile = new java.io.File(_directory, new java.lang.StringBuffer().append(name).append(DATA).ToString());
            CATFileResultSet resultSet = new CATFileResultSet();
            if (!indexFile.isFile())
            {
                return resultSet;
            }
            if (!dataFile.isFile())
            {
                return resultSet;
            }
            CATColumn[] columns = iTable.getColumns();
            // A column's position in the table array is also its slot number in every row block of
            // the data file.
            int[] colIndexes = null;
            if (iCols != null)
            {
                colIndexes = new int[iCols.Length];
                for (int i = 0; i < iCols.Length; i++)
                {
                    for (int j = 0; j < columns.Length; j++)
                    {
                        if (StringImpl.equals(columns[j].getName(), iCols[i]))
                        {
                            colIndexes[i] = j;
                            break;
                        }
                    }
                }
            }
            else
            {
                colIndexes = new int[0];
            }
            // resultIndexes[k] is the table position of the k-th result column; _cols maps its
            // name to k so the result set can find it by name.
            int[] resultIndexes = new int[iResultCols.Length];
            for (int k = 0; k < iResultCols.Length; k++)
            {
                for (int l = 0; l < columns.Length; l++)
                {
                    if (StringImpl.equals(columns[l].getName(), iResultCols[k]))
                    {
                        resultIndexes[k] = l;
                        resultSet._cols.put(iResultCols[k], new java.lang.Integer(k));
                        break;
                    }
                }
            }
            RandomAccessFile index = null;
            RandomAccessFile data = null;
            try
            {
                index = new RandomAccessFile(indexFile, "r");
                data = new RandomAccessFile(dataFile, "r");
                // readHeader returns the header length and leaves the pointer on the first entry,
                // so the rest divided by 4 is the entry count: a 60-byte header in a 100-byte
                // index gives 10 entries. A headerless file returns 0, so every byte counts.
                int rowCount = (int)(index.length() - (long)readHeader(index, iTable)) / 4;
                for (int m = 0; m < rowCount; m++)
                {
                    int rowOffset = index.readInt();
                    // Negative entries are rows marked deleted by delete.
                    if (rowOffset < 0)
                    {
                        continue;
                    }
                    bool match = true;
                    // Stops at the first filter that fails, so later columns are not read.
                    for (int n = 0; n < colIndexes.Length && match; n++)
                    {
                        CATColumn column = columns[colIndexes[n]];
                        // The slot lies 4 bytes per column into the row block: for a row at offset
                        // 120 and column 2 it is at 128, and the int there is where the value
                        // starts.
                        data.seek(rowOffset + 4 * colIndexes[n]);
                        long valueOffset = data.readInt();
                        data.seek(valueOffset);
                        match = column.compareToFile(data, iValues[n]);
                    }
                    if (match)
                    {
                        object[] row = new object[resultIndexes.Length];
                        for (int r = 0; r < resultIndexes.Length; r++)
                        {
                            CATColumn resultColumn = columns[resultIndexes[r]];
                            data.seek(rowOffset + 4 * resultIndexes[r]);
                            long resultOffset = data.readInt();
                            // A column not supplied at insert has no value and reads as null.
                            if (resultOffset < 0)
                            {
                                continue;
                            }
                            data.seek(resultOffset);
                            row[r] = resultColumn.readFromFile(data);
                        }
                        resultSet._rows.addElement(row);
                    }
                }
            }
            catch (java.io.IOException ex)
            {
                ex.printStackTrace();
                // The finally block still closes both files on this path.
                return null;
            }
            finally
            {
                close(index);
                close(data);
            }
            _trace.println((new java.lang.StringBuffer()).append(iTable.getName()).append(" Selected rows : ").append(resultSet.getCount()).ToString());
            return resultSet;
        }
        
        /// <summary>
        /// Runs the same scan as select; no grouping is done.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public override CATResultSet group(CATTable iTable, string[] iCols, object[] iValues, string[] iResultCols) => select(iTable, iCols, iValues, iResultCols);
        
        /// <summary>
        /// Marks each live row whose filter columns all match by overwriting its index entry with
        /// -1, leaving its data bytes in place, then compacts when too many entries are dead.
        /// Missing files make it a no-op, and an IOException is printed and swallowed. iCols must
        /// not be null.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public override void delete(CATTable iTable, string[] iCols, object[] iValues)
        {
            string name = iTable.getName();
            java.io.File indexFile = new java.io.File(_directory, new java.lang.StringBuffer().append(name).append(INDEX).ToString());
            java.io.File dataFile = new java.io.File(_directory, new java.lang.StringBuffer().append(name).append(DATA).ToString());
            if (!indexFile.isFile())
            {
                return;
            }
            if (!dataFile.isFile())
            {
                return;
            }
            CATColumn[] columns = iTable.getColumns();
            int[] colIndexes = new int[iCols.Length];
            for (int i = 0; i < iCols.Length; i++)
            {
                for (int j = 0; j < columns.Length; j++)
                {
                    if (StringImpl.equals(columns[j].getName(), iCols[i]))
                    {
                        colIndexes[i] = j;
                        break;
                    }
                }
            }
            RandomAccessFile index = null;
            RandomAccessFile data = null;
            try
            {
                index = new RandomAccessFile(indexFile, "rw");
                data = new RandomAccessFile(dataFile, "rw");
                int deleted = 0;
                // deleted counts rows marked by this call; removed counts entries that were
                // already -1.
                int removed = 0;
                int rowCount = (int)(index.length() - (long)readHeader(index, iTable)) / 4;
                for (int k = 0; k < rowCount; k++)
                {
                    // The entry position is kept so a match can be overwritten in place; writing
                    // the 4-byte -1 leaves the pointer on the next entry, so the loop needs no
                    // extra seek.
                    int position = (int)index.getFilePointer();
                    int rowOffset = index.readInt();
                    if (rowOffset >= 0)
                    {
                        bool match = true;
                        for (int l = 0; l < colIndexes.Length && match; l++)
                        {
                            CATColumn column = columns[colIndexes[l]];
                            data.seek(rowOffset + 4 * colIndexes[l]);
                            long valueOffset = data.readInt();
                            data.seek(valueOffset);
                            match = column.compareToFile(data, iValues[l]);
                        }
                        if (match)
                        {
                            index.seek(position);
                            index.writeInt(-1);
                            deleted++;
                        }
                    }
                    else
                    {
                        removed++;
                    }
                }
                _trace.println((new java.lang.StringBuffer()).append(iTable.getName()).append(" Deleted rows : ").append(deleted).ToString());
                removed += deleted;
                // Integer percentage of dead entries against _compact: 10 entries with 3 old and 3
                // new marks give 60 > 50 and compact, while exactly 5 of 10 gives 50 and does not.
                if (rowCount > 0 && (int)(removed * 100 / rowCount) > _compact)
                {
                    // Both files are closed before compact deletes and renames them, and set to
                    // null so the finally block skips them.
                    index.close();
                    index = null;
                    data.close();
                    data = null;
                    compact(iTable);
                }
            }
            catch (java.io.IOException ex)
            {
                ex.printStackTrace();
            }
            finally
            {
                close(index);
                close(data);
            }
        }
        
        /// <summary>
        /// Appends one row per element of iValues, where iValues[k][m] belongs to column iCols[m];
        /// columns not listed keep a -1 slot and read back as null. Absent files are created. A
        /// header mismatch or write failure is printed and swallowed, and rows already written
        /// stay.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public override void insert(CATTable iTable, string[] iCols, object[][] iValues)
        {
            string name = iTable.getName();
            java.io.File indexFile = new java.io.File(_directory, new java.lang.StringBuffer().append(name).append(INDEX).ToString());
            java.io.File dataFile = new java.io.File(_directory, new java.lang.StringBuffer().append(name).append(DATA).ToString());
            CATColumn[] columns = iTable.getColumns();
            int[] colIndexes = new int[iCols.Length];
            for (int i = 0; i < iCols.Length; i++)
            {
                for (int j = 0; j < columns.Length; j++)
                {
                    if (StringImpl.equals(columns[j].getName(), iCols[i]))
                    {
                        colIndexes[i] = j;
                        break;
                    }
                }
            }
            RandomAccessFile index = null;
            RandomAccessFile data = null;
            try
            {
                index = new RandomAccessFile(indexFile, "rw");
                data = new RandomAccessFile(dataFile, "rw");
                if (index.length() == 0L)
                {
                    writeHeader(index, iTable);
                }
                else if (readHeader(index, iTable) == 0)
                {
                    // A return of 0 means a headerless file: the handles are closed so compact can
                    // replace both files with a copy that has a header, then new handles are
                    // opened on the replaced files.
                    index.close();
                    data.close();
                    compact(iTable);
                    indexFile = new java.io.File(_directory, new java.lang.StringBuffer().append(name).append(INDEX).ToString());
                    dataFile = new java.io.File(_directory, new java.lang.StringBuffer().append(name).append(DATA).ToString());
                    index = new RandomAccessFile(indexFile, "rw");
                    data = new RandomAccessFile(dataFile, "rw");
                }
                for (int k = 0; k < iValues.Length; k++)
                {
                    // Each row goes at the end of both files, wherever the header code or the
                    // previous row left the pointers.
                    index.seek(index.length());
                    data.seek(data.length());
                    int rowOffset = (int)data.getFilePointer();
                    index.writeInt(rowOffset);
                    // Reserves one -1 slot per table column before any value is written.
                    for (int l = 0; l < columns.Length; l++)
                    {
                        data.writeInt(-1);
                    }
                    for (int m = 0; m < iCols.Length; m++)
                    {
                        object value = iValues[k][m];
                        int colIndex = colIndexes[m];
                        // The slot receives the current end of the data file, where the value is
                        // then written. With data length 200 and 3 columns the block fills bytes
                        // 200 to 211, and 212 is stored in the slot; writing inside the block does
                        // not change the length.
                        data.seek(rowOffset + colIndex * 4);
                        data.writeInt((int)data.length());
                        data.seek(data.length());
                        columns[colIndex].writeToFile(data, value);
                    }
                }
                _trace.println((new java.lang.StringBuffer()).append(iTable.getName()).append(" Inserted rows : ").append(iValues.Length).ToString());
            }
            catch (java.io.IOException ex)
            {
                ex.printStackTrace();
            }
            finally
            {
                close(index);
                close(data);
            }
        }
        
        /// <summary>
        /// Copies each entry not marked -1 into .tmp files with a new header, reading every stored
        /// value with readFromFile and writing it again with writeToFile so offsets point into the
        /// new data file, then replaces the originals by delete and rename. delete and insert call
        /// it while holding the instance lock, which is re-entrant. An IOException while copying is
        /// printed and leaves the originals in place.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void compact(CATTable iTable)
        {
            _trace.println((new java.lang.StringBuffer()).append(iTable.getName()).append(" Compact table ").append(iTable.getName()).ToString());
            string name = iTable.getName();
            java.io.File indexFile = new java.io.File(_directory, new java.lang.StringBuffer().append(name).append(INDEX).ToString());
            java.io.File dataFile = new java.io.File(_directory, new java.lang.StringBuffer().append(name).append(DATA).ToString());
            java.io.File tmpIndexFile = new java.io.File(_directory, new java.lang.StringBuffer().append(name).append(INDEX).append(TMP).ToString());
            java.io.File tmpDataFile = new java.io.File(_directory, new java.lang.StringBuffer().append(name).append(DATA).append(TMP).ToString());
            CATColumn[] columns = iTable.getColumns();
            RandomAccessFile index = null;
            RandomAccessFile data = null;
            RandomAccessFile tmpIndex = null;
            RandomAccessFile tmpData = null;
            try
            {
                index = new RandomAccessFile(indexFile, "r");
                data = new RandomAccessFile(dataFile, "r");
                // Leftover temp files are removed because opening with "rw" does not truncate
                // existing content.
                if (tmpIndexFile.isFile())
                {
                    tmpIndexFile.delete();
                }
                if (tmpDataFile.isFile())
                {
                    tmpDataFile.delete();
                }
                tmpIndex = new RandomAccessFile(tmpIndexFile, "rw");
                tmpData = new RandomAccessFile(tmpDataFile, "rw");
                writeHeader(tmpIndex, iTable);
                // For a headerless original, readHeader seeks back to 0, so the whole file counts
                // as entries.
                int rowCount = (int)(index.length() - (long)readHeader(index, iTable)) / 4;
                for (int i = 0; i < rowCount; i++)
                {
                    int rowOffset = index.readInt();
                    if (rowOffset == -1)
                    {
                        continue;
                    }
                    // Entry order is kept, but each live row gets a new offset at the current end
                    // of the temporary data file.
                    int newOffset = (int)tmpData.length();
                    tmpIndex.writeInt(newOffset);
                    for (int j = 0; j < columns.Length; j++)
                    {
                        tmpData.writeInt(-1);
                    }
                    for (int k = 0; k < columns.Length; k++)
                    {
                        data.seek(rowOffset + k * 4);
                        long valueOffset = data.readInt();
                        // A column without a value keeps its -1 slot in the copy.
                        if (valueOffset < 0)
                        {
                            continue;
                        }
                        data.seek(valueOffset);
                        tmpData.seek(newOffset + k * 4);
                        tmpData.writeInt((int)tmpData.length());
                        tmpData.seek(tmpData.length());
                        columns[k].writeToFile(tmpData, columns[k].readFromFile(data));
                    }
                }
                // All handles are closed before the delete and rename, which open handles can
                // block on Windows.
                index.close();
                tmpIndex.close();
                data.close();
                tmpData.close();
                indexFile.delete();
                dataFile.delete();
                tmpIndexFile.renameTo(indexFile);
                tmpDataFile.renameTo(dataFile);
            }
            catch (java.io.IOException ex)
            {
                ex.printStackTrace();
            }
            finally
            {
                close(index);
                close(data);
                close(tmpIndex);
                close(tmpData);
            }
        }
        
        /// <summary>
        /// Throws a RuntimeException when the configured path is not an existing directory.
        /// </summary>
        public override void check()
        {
            if (!_directory.isDirectory())
            {
                throw new java.lang.RuntimeException((new java.lang.StringBuffer()).append("Directory not found: ").append(_directory.ToString()).ToString());
            }
        }
        
        /// <summary>
        /// Accepts null and prints instead of rethrowing an IOException, so one failed close in a
        /// finally block does not stop the others.
        /// </summary>
        private void close(RandomAccessFile iFile)
        {
            if (iFile != null)
            {
                try
                {
                    iFile.close();
                }
                catch (java.io.IOException ex)
                {
                    ex.printStackTrace();
                }
            }
        }
        
        /// <summary>
        /// Returns the header length in bytes and leaves the pointer on the first entry. A missing
        /// or different signature is treated as the headerless format: the pointer goes back to 0
        /// and 0 is returned. A different version, column count, uppercase column name or
        /// identifier byte throws IOException.
        /// </summary>
        [JavaThrownExceptions("1;java/io/IOException;")]
        private int readHeader(RandomAccessFile iIndex, CATTable iTable)
        {
            string signature = null;
            try
            {
                // A read failure here, such as an EOFException on an empty file, is printed and
                // treated like a missing signature.
                signature = iIndex.readUTF();
            }
            catch (java.io.IOException ex)
            {
                ex.printStackTrace();
            }
            if (signature == null || !StringImpl.equals(signature, "CATFileConnection"))
            {
                _trace.println("Warning: old file format");
                iIndex.seek(0L);
                return 0;
            }
            string version = iIndex.readUTF();
            if (!StringImpl.equals(version, "1.0"))
            {
                throw new java.io.IOException("CATFileConnection: incompatible version");
            }
            int columnCount = iIndex.readInt();
            CATColumn[] columns = iTable.getColumns();
            if (columnCount != columns.Length)
            {
                throw new java.io.IOException((new java.lang.StringBuffer()).append("CATFileConnection: incompatible table length number on file ").append(columnCount).append(" vs ").append(columns.Length).ToString());
            }
            for (int i = 0; i < columns.Length; i++)
            {
                string columnName = iIndex.readUTF();
                if (!StringImpl.equals(columnName, StringImpl.toUpperCase(columns[i].getName())))
                {
                    throw new java.io.IOException("CATFileConnection: incompatible table format");
                }
                sbyte identifier = iIndex.readByte();
                if (identifier != columns[i].getColumnIdentifier())
                {
                    throw new java.io.IOException("CATFileConnection: incompatible table format");
                }
            }
            return (int)iIndex.getFilePointer();
        }
        
        /// <summary>
        /// Writes the fields in the order readHeader checks them, with column names uppercased.
        /// </summary>
        [JavaThrownExceptions("1;java/io/IOException;")]
        private void writeHeader(RandomAccessFile iIndex, CATTable iTable)
        {
            iIndex.writeUTF("CATFileConnection");
            iIndex.writeUTF("1.0");
            CATColumn[] columns = iTable.getColumns();
            iIndex.writeInt(columns.Length);
            for (int i = 0; i < columns.Length; i++)
            {
                iIndex.writeUTF(StringImpl.toUpperCase(columns[i].getName()));
                iIndex.writeByte(columns[i].getColumnIdentifier());
            }
        }
        
        /// <summary>
        /// Percentage of dead index entries above which delete compacts a table.
        /// </summary>
        private int _compact;
        
        private java.io.File _directory;
        
        private const string INDEX = ".index";
        
        private const string DATA = ".data";
        
        private const string TMP = ".tmp";
        
        /// <summary>
        /// Shared trace output for row counts, compaction and format warnings.
        /// </summary>
        private static CATTrace _trace = CATTrace.Instance;
    }
}
