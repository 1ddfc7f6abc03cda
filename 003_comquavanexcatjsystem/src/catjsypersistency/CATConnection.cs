/*
 * Abstract contract for a persistence backend: selecting, grouping, extended selection, deleting,
 * inserting and checking over a CATTable, with columns named by string. Concrete subclasses are
 * built by CATPersistencyManager through reflection, which needs a public constructor taking one
 * CATInstanceDefinition.
 */
namespace com.quavanex.catjsystem.catjsypersistency
{
	#region Source
	public abstract class CATConnection
	{
		#region Constructors
		public CATConnection()
		{
		}
		#endregion
		#region Methods
		#region MemberwiseClone
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		[com.ms.vjsharp.cor.JavaFlags(4227077)]
		public virtual object MemberwiseClone()
		{
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			return base.MemberwiseClone();
		}
		#endregion
		#region ToString
		[com.ms.vjsharp.cor.JavaFlags(4227073)]
		public override string ToString()
		{
			return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
		}
		#endregion
		public abstract CATResultSet select(CATTable iTable, string[] iCols, object[] iValues, string[] iResultCols);
		public abstract CATResultSet group(CATTable iTable, string[] iCols, object[] iValues, string[] iResultCols);
		public abstract CATResultSet selectExt(CATTable iTable, string[] iCols, int[] iComparators, object[] iValues, string[] iReturnCols, bool iDistinct, string[] iOrderBy, bool[] iAscending);
		public abstract void delete(CATTable iTable, string[] iCols, object[] iValues);
		public abstract void insert(CATTable iTable, string[] iCols, object[][] iValues);
		public abstract void check();
		#endregion
		#region Fields
		/// <summary>
		/// These are comparison codes, and their values do not follow the declaration order:
		/// GREATER is 3 and GREATER_EQ is 4. Use the names rather than relying on numeric ordering.
		/// </summary>
		public const int EQUAL = 0;
		public const int LOWER_EQ = 1;
		public const int LOWER = 2;
		public const int GREATER_EQ = 4;
		public const int GREATER = 3;
		public const int DIFFERENT = 5;
		public const int LIKE = 6;
		#endregion
	}
	#endregion
}
