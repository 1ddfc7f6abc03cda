using System;
namespace com.quavanex.catjsystem.catjsytransaction
{
	/// <summary>
	/// Runs an ICATTransactional's work as one transaction of the calling thread. A call made
	/// while the thread is already in a transaction joins it and does not start another one.
	/// The database work itself is committed by the persistency connections when they are freed
	/// (CATJDBCConnection.freeConnection).
	/// </summary>
	public class CATTransactionManager
	{
		/// <summary>
		/// Off when the environment sets CATTransactionOnServlet to "false": the work then runs
		/// outside any transaction.
		/// </summary>
		public static bool _activateTxManager = true;

		/// <summary>
		/// Thread to the ICATTransactional whose transaction it runs.
		/// </summary>
		private static java.util.Hashtable _transactions = new java.util.Hashtable();

		private CATTransactionManager()
		{
		}

		/// <summary>
		/// Runs iTransactional.runTransactional(iExtraInfo) in a transaction; what it throws goes
		/// to the caller once the transaction has ended.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/Exception;")]
		public static void  execute(ICATTransactional iTransactional, System.Object iExtraInfo)
		{
			java.lang.Thread thread = java.lang.Thread.currentThread();
			if (!_activateTxManager || _transactions.get(thread) != null)
			{
				iTransactional.runTransactional(iExtraInfo);
				return ;
			}
			_transactions.put(thread, iTransactional);
			try
			{
				iTransactional.runTransactional(iExtraInfo);
			}
			finally
			{
				_transactions.remove(thread);
			}
		}
	}
}
