using System;
namespace com.quavanex.catjsystem.catjsytransaction
{
	/// <summary>
	/// Work that CATTransactionManager runs as one transaction.
	/// </summary>
	[com.ms.vjsharp.cor.JavaInterface]
	public interface ICATTransactional
	{
		/// <summary>
		/// The people and organization services the work runs with.
		/// </summary>
		com.quavanex.catjsystem.catjsypo.CATPO getPO();

		/// <summary>
		/// Does the work; iExtraInfo is what was handed to CATTransactionManager.execute.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/Exception;")]
		void  runTransactional(System.Object iExtraInfo);
	}
}
