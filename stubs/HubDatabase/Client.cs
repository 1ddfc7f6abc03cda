// Stand-in for the hub database server and its COM client library (EPIPDCLIENTLib / ERGOPLANDOIMPLLib /
// PPRCoAuxiliaryLib), which can't be had here: the client connection. Sign-in and client-module
// authentication are plain stand-ins that let the code run (nothing is checked); the client opens the
// database on first use, commits save it, and Disconnect drops uncommitted changes.
namespace EPIPDCLIENTLib
{
	using System.Threading;
	using ERGOPLANDOIMPLLib;
	using HubDatabase;

	public enum SESSIONDATATYPE
	{
		SDT_SM_User = 0,
		SDT_SM_Session = 1
	}

	public interface IEP_SessionDataMng
	{
		void GetData( string key, string subKey, ushort type, out object data, SESSIONDATATYPE dataType );
	}

	public interface IEPIPDClient
	{
		void SetLoginInfo( string user, string password );
		bool IsClientModuleAuthenticationEnabled();
		void SetClientModuleAuthenticationId( string id );
		int GetNewClientId();
		void GetUserInfo( out string user, out string password );
		IEP_SessionDataMng GetSessionDataMng();
		object GetServerCOMObjectSlowByProgId( int clientId, string progId );
		void CommitAllTransactions();
		void UnregisterClientId( int clientId );
		void Disconnect();
	}

	public class EPIPDClient : IEPIPDClient
	{
		private static int s_lastClientId;

		private string m_user = "";
		private string m_password = "";
		private Store m_store;

		public void SetLoginInfo( string user, string password )
		{
			m_user = user ?? "";
			m_password = password ?? "";
		}

		public bool IsClientModuleAuthenticationEnabled()
		{
			return true;
		}

		public void SetClientModuleAuthenticationId( string id )
		{
		}

		public int GetNewClientId()
		{
			return Interlocked.Increment( ref s_lastClientId );
		}

		public void GetUserInfo( out string user, out string password )
		{
			user = m_user;
			password = m_password;
		}

		public IEP_SessionDataMng GetSessionDataMng()
		{
			return new SessionDataMng();
		}

		public object GetServerCOMObjectSlowByProgId( int clientId, string progId )
		{
			switch( progId )
			{
				case "ERGOPLANDOIMPL.DOProjectRoot":
					return Database.Root( "doprojectroot" );
				case "ERGOPLANDOIMPL.DOArchivRoot":
					return Database.Root( "doarchivroot" );
				case "ERGOPLANDOIMPL.EPGenericQuery":
					return new Query( Database );
				default:
					throw Store.Error( "Class not registered: '" + progId + "'." );
			}
		}

		public void CommitAllTransactions()
		{
			if( m_store != null )
			{
				m_store.Save();
			}
		}

		public void UnregisterClientId( int clientId )
		{
		}

		public void Disconnect()
		{
			m_store = null;
		}

		private Store Database
		{
			get { return m_store ?? ( m_store = Store.Open() ); }
		}

		private sealed class SessionDataMng : IEP_SessionDataMng
		{
			/// <summary>Nothing is stored: the data is always null.</summary>
			public void GetData( string key, string subKey, ushort type, out object data, SESSIONDATATYPE dataType )
			{
				data = null;
			}
		}
	}
}

namespace PPRCoAuxiliaryLib
{
	public class PPRCoAuxiliary
	{
		public string GetSignature()
		{
			return "PPRCoAuxiliary stand-in signature";
		}
	}
}
