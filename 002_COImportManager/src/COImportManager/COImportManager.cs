/*
 * Imports change orders from an XML file into a server database reached through a COM client,
 * keeping all state in one shared instance. Connect creates the client, registers a client id and
 * fetches the archive root, project root and a generic query object from the server. Parse streams
 * the XML into EPChangeOrderCache and EPPartInstanceProxyCache and derives the calc model id,
 * consulting the attribute maps that parseConfig fills. Import then resolves project and calc
 * model, stores each cached change order, links part instances and child orders, and commits. The
 * Find methods all reuse the one query object and scope their searches by the current project, so
 * Connect must precede them, Parse must precede Import, and Terminate ends the session.
 */
namespace COImportManager
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.InteropServices;
	using EPIPDCLIENTLib;
	using ERGOPLANDOIMPLLib;
	using COImport;
	using COSettings;
	using System.IO;
	using PPRCoAuxiliaryLib;

	/// <summary>
	/// The only instance comes from the nested holder class, whose static constructor builds it;
	/// every method reads and writes the shared fields below, so results depend on which earlier
	/// calls have run.
	/// </summary>
	public sealed class COImportManager
	{
		// properties

		public static COImportManager Instance
		{
			get 
			{
				// The holder's static constructor runs before its field is first read, so the
				// object is built once, on the first use of Instance.
				return COImportManagerInstance.m_instance;
			}
		}

		// methods

		public bool Initialize()
		{
			// Only logs and reports success; no connection is opened here, which is left to
			// Connect.
			if( Instance == null )
			{
				return false;
			}

			bool status = true;

			COLogger.Instance.Log( "COImportManager initialized." );

			return status;
		}

		public void Terminate()
		{
			// Precondition: Connect has run, because m_ipdClient is used here without a null
			// check.
			if( Instance == null )
			{
				return;
			}

			COLogger.Instance.Log( "Commiting all changes." );

			// Pending transactions are committed before the client id is unregistered and the
			// connection dropped, so work not yet committed through Commit is still written.
			m_ipdClient.CommitAllTransactions();
			
			COLogger.Instance.Log( "Disconnecting from Manufacturing Hub database." );

			m_ipdClient.UnregisterClientId(m_clientId);
			m_ipdClient.Disconnect();
			// With the client cleared and the flag reset, GetClient returns null and
			// IsClientConnected returns false until Connect creates a new client.
			m_ipdClient = null;
			m_connected = false;

			COLogger.Instance.Log( "COImportManager finalized." );
		}

		public bool Connect()
		{
			// Takes the credentials from the settings singleton and hands them to the two-argument
			// overload.
			return Connect(COSettings.COSettingsManager.Instance.UserName,COSettings.COSettingsManager.Instance.Password);
		}
 
		public bool Connect( string username, string password )
		{
			if( Instance == null )
			{
				return false;
			}

			// Each call builds a fresh client and replaces whatever m_ipdClient held before.
			m_ipdClient = new EPIPDClient();
			
			m_ipdClient.SetLoginInfo( username, password );

			COLogger.Instance.Log( "Connecting to Manufacturing Hub database." );

			// The three steps run in this order and each one returns false with a warning if it
			// throws: probing whether module authentication is enabled, setting the authentication
			// id from the auxiliary library's signature, and obtaining a client id.
			try
			{
				m_ipdClient.IsClientModuleAuthenticationEnabled();
			}
			catch
			{
                string message = "Client is not authorized to connect to Manufacturing Hub database.";
				COLogger.Instance.Warning( message );
				return false;
			}
			try
			{
				// The signature from the auxiliary library becomes the client's module
				// authentication id; it has to be set before GetNewClientId is asked for an id.
				PPRCoAuxiliaryLib.PPRCoAuxiliary clientAuth = new PPRCoAuxiliaryLib.PPRCoAuxiliary();
				m_ipdClient.SetClientModuleAuthenticationId( clientAuth.GetSignature() );
			}
			catch
			{
                string message = "Could not authorize the client connection to Manufacturing Hub database.";
				COLogger.Instance.Warning( message );
				return false;
			}
			try
			{
				m_clientId = m_ipdClient.GetNewClientId();
			}
			catch
			{
                string message = "Could not connect to Manufacturing Hub database or login aborted.";
				COLogger.Instance.Warning( message );
				return false;

			}
			// The out arguments overwrite the local copies of username and password with the
			// values the client reports.
			m_ipdClient.GetUserInfo(out username, out password);

			// A client id of zero or below means the session is not usable: m_connected is not set
			// here and no root objects are fetched. For example, GetNewClientId returning 0 skips
			// this whole block.
			if( 0 < m_clientId )
			{
				m_connected = true;

				// Reads the session value stored under this loader's key and the batch-transaction
				// key, using the user session data type.
				m_ipdSDM = m_ipdClient.GetSessionDataMng();
				if( m_ipdSDM != null )
				{
					object dataObj;
					m_ipdSDM.GetData( KeyBase, KeyBatchTransaction, (ushort) 11, out dataObj, SESSIONDATATYPE.SDT_SM_User );
				}

				COLogger.Instance.Log( "Retrieving root objects (archive root, project root, query)." );

				// The three root objects are created on the server by ProgID under this client id.
				// If any creation throws, the error is logged as critical but m_connected is
				// already true, so Connect still returns true while some of the roots or m_query
				// may be null.
				try
				{
					m_archiveRoot = (IEP_BaseDataObject) m_ipdClient.GetServerCOMObjectSlowByProgId(m_clientId,"ERGOPLANDOIMPL.DOArchivRoot");
					m_projectRoot = (IEP_BaseDataObject) m_ipdClient.GetServerCOMObjectSlowByProgId(m_clientId,"ERGOPLANDOIMPL.DOProjectRoot");
					m_query = (IEP_Query) m_ipdClient.GetServerCOMObjectSlowByProgId(m_clientId,"ERGOPLANDOIMPL.EPGenericQuery");
				}
				catch( Exception e )
				{
					string message = "Exception '" + e.Message + "' occured during Connect(...).";
					COLogger.Instance.CriticalError( message );
				}
			}
			
			return m_connected;
		}

		/// <summary>
		/// These accessors hand out the objects cached by Connect, FindProject, SetProjectId,
		/// FindCalcModel, SetCalcModelId and Import; each may be null until the call that fills it
		/// has succeeded.
		/// </summary>
		public EPIPDCLIENTLib.IEPIPDClient GetClient()
		{
			return m_ipdClient;
		}

		public Int32 GetClientId()
		{
			return m_clientId;
		}

		public bool IsClientConnected()
		{
			return m_connected;
		}

		public IEP_Query GetQuery()
		{
			return m_query;
		}

		public IEP_BaseDataObject GetProjectRoot()
		{
			return m_projectRoot;
		}

		public IEP_BaseDataObject GetArchiveRoot()
		{
			return m_archiveRoot;
		}

		public IEP_BaseDataObject GetProject()
		{
			return m_currentProject;
		}

		public IEP_BaseDataObject GetCalcModel()
		{
			return m_currentCalcModel;
		}

		public IEP_BaseDataObject[] GetProjects()
		{
			IEP_BaseDataObject[] projects = null;
			return projects;
		}

		public IEP_BaseDataObject[] GetCalcModels( string domain )
		{
			IEP_BaseDataObject[] calcModels = null;
			return calcModels;
		}

		/// <summary>
		/// The id is stored even when the check fails. With check set, FindProject needs a prior
		/// Connect, since it returns null while m_query is null; a miss is logged as fatal and
		/// returns false.
		/// </summary>
		public bool SetProjectId( string projectId, bool check )
		{
			m_currentProjectId = projectId;

			if( check )
			{
				m_currentProject = FindProject( m_currentProjectId );
				if( m_currentProject == null )
				{
					string message = "Project '" + m_currentProjectId + "' not found.";
					COLogger.Instance.FatalError( message );
					return false;
				}
			}

			return true;
		}

        /// <summary>
        /// Once set, Import in performance mode stores change orders whose XML export time is not
        /// newer than the database's. Nothing in this class clears the flag again.
        /// </summary>
        public void SetForcedLoad()
        {
            m_forcedLoad = true;
        }

		/// <summary>
		/// Works like SetProjectId. FindCalcModel narrows the search to the current project only
		/// when m_currentProject is already set, so a checked SetProjectId should come first. A
		/// unique hit also replaces m_currentCalcModelId with the stored nameshort.
		/// </summary>
		public bool SetCalcModelId( string calcModelId, bool check )
		{
			m_currentCalcModelId = calcModelId;
			
			if( check )
			{
				m_currentCalcModel = FindCalcModel( m_currentCalcModelId );
				if( m_currentCalcModel == null )
				{
					string message;
					if( m_foundPRCEnvTable == true )
					{
                        message = "Calc model '" + m_currentCalcModelId + "' not found.";
					}
					else
					{
                        message = "Calc model '" + m_currentCalcModelId + "' not found.";
					}

					COLogger.Instance.FatalError( message );
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Only records the path and optionally checks that the file exists; Parse sets m_xmlFile
		/// again from its own argument.
		/// </summary>
		public bool SetXMLFile( string xmlFile, bool check )
		{
			m_xmlFile = xmlFile;

			if( check )
			{
				if( !File.Exists(m_xmlFile) )
				{
					string message = "XML file '" + m_xmlFile + "' not found.";
					COLogger.Instance.FatalError( message );
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Searches the project table for nameshort equal to projectId and reads at most two
		/// results. No result gives null. Two or more give a warning and return the first without
		/// storing it. Only a single match is stored as m_currentProject. Needs m_query and
		/// m_projectRoot from Connect.
		/// </summary>
		public IEP_BaseDataObject FindProject( string projectId )
		{
			if( m_query == null )
			{
				return null;
			}

			m_projectRoot.GetListCount( ProjectClassName );

			// m_query is shared by every search in this class, so each search first clears the
			// criteria left by the previous one.
			m_query.ResetSearch( (short) SearchConcatenation.SC_NoCatenation );
			m_query.SetSearchTable( ProjectClassName );

			string searchString = projectId;
						
			// In these queries each criterion carries the concatenation to the next one: every
			// criterion but the last uses SC_And and the last uses SC_NoCatenation. Here there is
			// only one criterion.
			m_query.SetSearchAttribute( "nameshort", (ushort) VarTypeWords.VT_BSTR, searchString, (ushort) SearchConcatenation.SC_NoCatenation );

			IEnumBaseDataObject projectQuery = (IEnumBaseDataObject) m_query.GetSearchResult();
			if( projectQuery == null )
			{
				return null;
			}
			
			// Pulling a second result is enough to tell a unique match from an ambiguous one;
			// further results are never read.
			IEP_BaseDataObject project1 = (IEP_BaseDataObject) projectQuery.GetSingleNext();
			if( project1 == null )
			{
				return null;
			}

			IEP_BaseDataObject project2 = (IEP_BaseDataObject) projectQuery.GetSingleNext();
			if( project2 != null )
			{
				string message = "More than one project with 'nameshort'='" + projectId + "' found.";
				COLogger.Instance.Warning( message );
				return project1;
			}

			m_currentProject = project1;

			return m_currentProject;
		}

		/// <summary>
		/// An empty projectAttr means the search is not restricted to the current project.
		/// </summary>
		public IEP_BaseDataObject FindObject( string searchType, string searchAttr, string enoviaId)
		{
			return FindObject( searchType, searchAttr, enoviaId, "" );
		}

		/// <summary>
		/// Matches searchAttr as a string equal to enoviaId and, when projectAttr is not empty,
		/// also requires projectAttr to reference m_currentProject. An empty searchType or enoviaId
		/// returns null without querying. Unlike FindProject, a second match is logged as critical
		/// and null is returned, so an ambiguous id is treated as not found.
		/// </summary>
		public IEP_BaseDataObject FindObject( string searchType, string searchAttr, string enoviaId, string projectAttr )
		{
			if( searchType == "" || enoviaId == "" )
			{
				return null;
			}

			m_query.ResetSearch( (short) SearchConcatenation.SC_NoCatenation );
			m_query.SetSearchTable( searchType );
			
			if( projectAttr != "" )
			{
				m_query.SetSearchAttribute( searchAttr, (ushort) VarTypeWords.VT_BSTR, enoviaId, (ushort) SearchConcatenation.SC_And );
				m_query.SetSearchAttribute( projectAttr, (ushort) VarTypeWords.VT_UNKNOWN, m_currentProject, (ushort) SearchConcatenation.SC_NoCatenation );
			}
			else
			{
				m_query.SetSearchAttribute( searchAttr, (ushort) VarTypeWords.VT_BSTR, enoviaId, (ushort) SearchConcatenation.SC_NoCatenation );
			}

			IEnumBaseDataObject query = (IEnumBaseDataObject) m_query.GetSearchResult();
			if( query == null )
			{
				return null;
			}
			
			IEP_BaseDataObject object1 = (IEP_BaseDataObject) query.GetSingleNext();
			if( object1 == null )
			{
				return null;
			}

			IEP_BaseDataObject object2 = (IEP_BaseDataObject) query.GetSingleNext();
			if( object2 != null )
			{
				string projectId = m_currentProject.ToString();
				string message = "More than one '" + searchType + "' object with 'vpm_instanceid2'='" + enoviaId + "' was found in project '" + projectId + "'.";
				COLogger.Instance.CriticalError( message );
				return null;
			}
			return object1;
		}

		/// <summary>
		/// searchCriteria holds alternating attribute names and values, read in pairs at indexes
		/// i*2 and i*2+1, and each value is passed with type word 0. For example, a five-element
		/// array gives 5/2 = 2 pairs and its fifth element is ignored, while a one-element array
		/// passes the length check but adds no pair. The ProjectClassName attribute must always
		/// reference m_currentProject. A second match returns null after a critical log.
		/// </summary>
		public IEP_BaseDataObject FindObject( string searchType, Array searchCriteria )
		{
			if( searchType == "" )
			{
				return null;
			}

			Int32 criteriaCount = searchCriteria.GetLength(0);		
			if( criteriaCount <= 0 )
			{
				return null;
			}

			m_query.ResetSearch( (short) SearchConcatenation.SC_NoCatenation );
			m_query.SetSearchTable( searchType );

			for( Int32 i = 0; i < criteriaCount / 2; i++ )
			{
				string attr = searchCriteria.GetValue(i * 2).ToString();
				object value = searchCriteria.GetValue(i * 2 + 1);

				m_query.SetSearchAttribute( attr, (ushort) 0, value, (ushort) SearchConcatenation.SC_And );
			}
			
			// The project criterion comes last and closes the chain that the SC_And criteria in
			// the loop above opened.
			m_query.SetSearchAttribute( ProjectClassName, (ushort) 0, m_currentProject, (ushort) SearchConcatenation.SC_NoCatenation );
			
			IEnumBaseDataObject query = (IEnumBaseDataObject) m_query.GetSearchResult();
			if( query == null )
			{
				return null;
			}
			
			IEP_BaseDataObject object1 = (IEP_BaseDataObject) query.GetSingleNext();
			if( object1 == null )
			{
				return null;
			}

			IEP_BaseDataObject object2 = (IEP_BaseDataObject) query.GetSingleNext();
			if( object2 != null )
			{
				string message = "More than one '" + searchType + "' object matching the search criteria was found.";
				COLogger.Instance.CriticalError( message );
				return null;
			}
			return object1;
		}

		/// <summary>
		/// Searches by externalid within the current project through the dodefaultimpl reference.
		/// The table depends on CreationOfCOMode in the same way as the NewObject call in Import,
		/// so change orders created in one mode are found again in later runs of that same mode. A
		/// duplicate is logged as critical and gives null.
		/// </summary>
		public IEP_BaseDataObject FindChangeOrder( string enoviaId )
		{
			if( enoviaId == "" )
			{
				return null;
			}

			m_query.ResetSearch( (short) SearchConcatenation.SC_NoCatenation );
			if(COSettings.COSettingsManager.Instance.CreationOfCOMode)
			{
				m_query.SetSearchTable( "mfgchangeorder" );
			}
			else
			{
				m_query.SetSearchTable( "enoviachangeorder" );
			}
			m_query.SetSearchAttribute( "externalid", (ushort) VarTypeWords.VT_BSTR, enoviaId, (ushort) SearchConcatenation.SC_And );
			m_query.SetSearchAttribute( "dodefaultimpl", (ushort) VarTypeWords.VT_UNKNOWN, m_currentProject, (ushort) SearchConcatenation.SC_NoCatenation );

			IEnumBaseDataObject query = (IEnumBaseDataObject) m_query.GetSearchResult();
			if( query == null )
			{
				return null;
			}
			
			IEP_BaseDataObject changeOrder1 = (IEP_BaseDataObject) query.GetSingleNext();
			if( changeOrder1 == null )
			{
				return null;
			}

			IEP_BaseDataObject changeOrder2 = (IEP_BaseDataObject) query.GetSingleNext();
			if( changeOrder2 != null )
			{
				string projectId = m_currentProject.ToString();
				string message = "More than one change order with 'externalid'='" + enoviaId + "' was found in project '" + projectId + "'.";
				COLogger.Instance.CriticalError( message );
				return null;
			}
			return changeOrder1;
		}

		/// <summary>
		/// Finds a part instance in the current project with vpm_instanceid2 equal to enoviaId1
		/// and, when enoviaId2 is not empty, vpm_instanceid1 matching the lower-cased enoviaId2
		/// with a leading '*'. A duplicate gives null after a critical log. An empty enoviaId1
		/// returns null without querying.
		/// </summary>
		public IEP_BaseDataObject FindPartInstance( string enoviaId1, string enoviaId2 )
		{
			if( enoviaId1 == "" )
			{
				return null;
			}

			m_query.ResetSearch( (short) SearchConcatenation.SC_NoCatenation );
			m_query.SetSearchTable( "ergocompbase" );

			string upperEnoviaId2;
			// A '*' is added only when it is missing. Example: "AB12" becomes "*ab12", while "*XY"
			// becomes "*xy" and gets no second '*'. For an empty enoviaId2 the result "*" is built
			// but not used, since the criterion below is skipped.
			if( enoviaId2.StartsWith("*") )
			{
				upperEnoviaId2 = enoviaId2.ToLower();
			}
			else
			{
				upperEnoviaId2 = "*" + enoviaId2.ToLower();
			}
			m_query.SetSearchAttribute( "vpm_instanceid2", (ushort) VarTypeWords.VT_BSTR, enoviaId1, (ushort) SearchConcatenation.SC_And );
			if( enoviaId2 != "" )
			{
				m_query.SetSearchAttribute( "vpm_instanceid1", (ushort) VarTypeWords.VT_BSTR, upperEnoviaId2, (ushort) SearchConcatenation.SC_And );
			}
			// Here ProjectClassName is used as the attribute name that references the owning
			// project, not as a table name.
			m_query.SetSearchAttribute( ProjectClassName, (ushort) VarTypeWords.VT_UNKNOWN, m_currentProject, (ushort) SearchConcatenation.SC_NoCatenation );

			IEnumBaseDataObject query = (IEnumBaseDataObject) m_query.GetSearchResult();
			if( query == null )
			{
				return null;
			}
			
			IEP_BaseDataObject partInstance1 = (IEP_BaseDataObject) query.GetSingleNext();
			if( partInstance1 == null )
			{
				return null;
			}

			IEP_BaseDataObject partInstance2 = (IEP_BaseDataObject) query.GetSingleNext();
			if( partInstance2 != null )
			{
				string projectId = m_currentProject.ToString();
				string message;
				if( enoviaId2 != "" )
				{
					message = "More than one part instance with 'vpm_instanceid2'='" + enoviaId1 + "' and 'vpm_instanceid1' ending with '" + upperEnoviaId2 + "' was found in project '" + projectId + "'.";
				}
				else
				{
					message = "More than one part instance with 'vpm_instanceid2'='" + enoviaId1 + "' was found in project '" + projectId + "'.";
				}
				COLogger.Instance.CriticalError( message );
				return null;
			}
			return partInstance1;
		}

		/// <summary>
		/// Searches the calc model table by nameshort and, when a project is current, also by
		/// externalid equal to the project's id. Returns null while m_query is null. A unique match
		/// is stored in m_currentCalcModel. Duplicates return the first with a warning and leave
		/// both the calc model field and its id field unchanged.
		/// </summary>
		public IEP_BaseDataObject FindCalcModel( string calcModelId )
		{
			if( m_query == null )
			{
				return null;
			}

			m_projectRoot.GetListCount( "calcmodels" );

			// 0 is the value of SC_NoCatenation, the same reset that the other searches use.
			m_query.ResetSearch( 0 );
			m_query.SetSearchTable( "crcalcmodel" );

			string searchString = calcModelId;

			if( m_currentProject != null )
			{
				m_query.SetSearchAttribute( "nameshort", (ushort) VarTypeWords.VT_BSTR, searchString, (ushort) SearchConcatenation.SC_And );
				m_query.SetSearchAttribute( "externalid", (ushort) VarTypeWords.VT_BSTR, m_currentProject.GetId(), (ushort) SearchConcatenation.SC_NoCatenation );
			}
			else
			{
				m_query.SetSearchAttribute( "nameshort", (ushort) VarTypeWords.VT_BSTR, searchString, (ushort) SearchConcatenation.SC_NoCatenation );
			}

			IEnumBaseDataObject query = (IEnumBaseDataObject) m_query.GetSearchResult();
			if( query == null )
			{
				return null;
			}
			
			IEP_BaseDataObject calcModel1 = (IEP_BaseDataObject) query.GetSingleNext();
			if( calcModel1 == null )
			{
				return null;
			}

			IEP_BaseDataObject calcModel2 = (IEP_BaseDataObject) query.GetSingleNext();
			if( calcModel2 != null )
			{
				string message;
				// m_foundPRCEnvTable is false when Parse built the id with a '*' in place of the
				// environment table, which is why these messages then speak of a match rather than
				// equality.
				if( m_foundPRCEnvTable == true )
				{
					if( m_currentProject != null )
					{
						message = "More than one calc model with 'nameshort'='" + calcModelId + "' found in project '" + m_currentProjectId + "'.";
					}
					else
					{
						message = "More than one calc model with 'nameshort'='" + calcModelId + "' found.";
					}
				}
				else
				{
					if( m_currentProject != null )
					{
						message = "More than one calc model with 'nameshort' matching '" + calcModelId + "' found in project '" + m_currentProjectId + "'.";
					}
					else
					{
						message = "More than one calc model with 'nameshort' matching '" + calcModelId + "' found.";
					}
				}
				COLogger.Instance.Warning( message );
				return calcModel1;
			}
			m_currentCalcModel = calcModel1;
			// The id is replaced by the stored nameshort, so after a pattern such as "A_*.B" has
			// matched, later log lines in Import show the concrete name.
			m_currentCalcModelId = (string) m_currentCalcModel.GetAttribute( "nameshort" );
			return m_currentCalcModel;
		}

		/// <summary>
		/// Fetches an object by id through the shared query. A null m_query or an empty id gives
		/// null, and an exception is logged as critical and also gives null.
		/// </summary>
		public IEP_BaseDataObject GetObject( string objectId )
		{
			if( m_query == null )
			{
				return null;
			}

			if( objectId == "" )
			{
				return null;
			}

			IEP_BaseDataObject baseObject = null;
			try
			{
				baseObject = (IEP_BaseDataObject) m_query.GetObjectById( (object) objectId );
			}
			catch( Exception e )
			{
				string message = "Exception '" + e.Message + "' occured during fetch of GetObjectById(\"" + objectId + "\").";
				COLogger.Instance.CriticalError( message );
			}
			return baseObject;
		}

		/// <summary>
		/// Appends to the caller's list rather than replacing it, so the return value counts
		/// entries that were already there. Example: a list holding 2 items and a parent with 3
		/// children returns 5. If enumeration throws partway, children added before the failure
		/// stay in the list and are counted.
		/// </summary>
		public Int32 GetChildren( IEP_BaseDataObject parent, String childList, ref List<IEP_BaseDataObject> children )
		{
			if( parent == null )
			{
				return 0;
			}
			
			if( childList == "" )
			{
				return 0;
			}

			try
			{
				IEnumBaseDataObject query = parent.GetChildren( childList );
				IEP_BaseDataObject child = query.GetSingleNext();
				while( child != null )
				{
					children.Add( child );
					child = query.GetSingleNext();
				}
			}
			catch( Exception e )
			{
				// The parent id is read inside its own try so that a failing GetId only leads to
				// the shorter message instead of a second exception.
				string parentId = "";
				try
				{
					parentId = parent.GetId();
				}
				catch
				{
				}
				string message;
				if( parentId != "" )
				{
					message = "Exception '" + e.Message + "' occured during fetch of GetChildren(\"" + childList + "\") on object \"" + parentId + "\".";
				}
				else
				{
					message = "Exception '" + e.Message + "' occured during fetch of GetChildren(\"" + childList + "\").";
				}
				COLogger.Instance.CriticalError( message );
			}
			return children.Count;
		}

		/// <summary>
		/// Creates a child of childType with class classType under parent. Returns null for a null
		/// parent, for an empty type or class name, or when creation throws, which is logged as
		/// critical.
		/// </summary>
		public IEP_BaseDataObject NewObject( IEP_BaseDataObject parent, String childType, String classType )
		{
			if( parent == null )
			{
				return null;
			}
			
			if( classType == "" || childType == "" )
			{
				return null;
			}

			IEP_BaseDataObject child = null;
			try
			{
				child = parent.NewChild( childType, classType );
			}
			catch( Exception e )
			{
				string parentId = "";
				try
				{
					parentId = parent.GetId();
				}
				catch
				{
				}
				string message;
				if( parentId != "" )
				{
					message = "Exception '" + e.Message + "' occured during creation of NewChild(\"" + childType + "\", \"" + classType + "\") on parent '" + parentId + "'.";
				}
				else
				{
					message = "Exception '" + e.Message + "' occured during creation of NewChild(\"" + childType + "\", \"" + classType + "\").";
				}
				COLogger.Instance.CriticalError( message );
			}
			return child;
		}

		/// <summary>
		/// Returns the object that parent.AddChild gives back, or null on bad arguments or an
		/// exception. The detailed message needs both ids: if parent.GetId succeeds but child.GetId
		/// throws, childId stays empty and the short message is used.
		/// </summary>
		public IEP_BaseDataObject AddChild( IEP_BaseDataObject parent, IEP_BaseDataObject child, String childType )
		{
			if( parent == null || child == null )
			{
				return null;
			}

			if( childType == "" )
			{
				return null;
			}

			IEP_BaseDataObject addedChild = null;

			try
			{
				addedChild = parent.AddChild( childType, child );
			}
			catch( Exception e )
			{
				string parentId = "";
				string childId = "";
				try
				{
					parentId = parent.GetId();
					childId = child.GetId();
				}
				catch
				{
				}
				string message;
				if( parentId != "" && childId != "" )
				{
					message = "Exception '" + e.Message + "' occured during execution of AddChild(\"" + childType + "\", \"" + childId + "\") on parent '" + parentId + "'.";
				}
				else
				{
					message = "Exception '" + e.Message + "' occured during execution of AddChild(\"" + childType + "\").";
				}
				COLogger.Instance.CriticalError( message );
			}
			return addedChild;
		}

		/// <summary>
		/// The result only reports whether the arguments passed the checks. An exception from the
		/// server call is logged as critical and the method still returns true.
		/// </summary>
		public bool RemoveChild( IEP_BaseDataObject parent, IEP_BaseDataObject child, String childType )
		{
			if( parent == null || child == null )
			{
				return false;
			}

			if( childType == "" )
			{
				return false;
			}

			try
			{
				parent.RemoveChild( childType, child );
			}
			catch( Exception e )
			{
				string parentId = "";
				string childId = "";
				try
				{
					parentId = parent.GetId();
					childId = child.GetId();
				}
				catch
				{
				}
				string message;
				if( parentId != "" && childId != "" )
				{
					message = "Exception '" + e.Message + "' occured during execution of RemoveChild(\"" + childType + "\", \"" + childId + "\") on parent '" + parentId + "'.";
				}
				else
				{
					message = "Exception '" + e.Message + "' occured during execution of RemoveChild(\"" + childType + "\").";
				}
				COLogger.Instance.CriticalError( message );
			}
			return true;
		}

		/// <summary>
		/// Runs the server method on the current calc model. Returns false when no calc model is
		/// set or when the call throws. Import calls it before storing change orders, and
		/// DeleteInvalidChangeOrders afterwards, both only when CallServerMethods is set.
		/// </summary>
		public bool InvalidateAllChangeOrders()
		{
			bool result = false;
			
			if( m_currentCalcModel != null )
			{
				string message = "Invalidating all change orders of calc model '" + m_currentCalcModelId + "'.";
				COLogger.Instance.Log(message);

				try
				{
					m_currentCalcModel.ExecuteServerMethod("invalidate_all_changeorders");
					result = true;
				}
				catch( Exception e )
				{
					message = "Exception '" + e.Message + "' occured during execution of server method 'invalidate_all_changeorders' on calc model '" + m_currentCalcModelId + "'.";
					COLogger.Instance.CriticalError( message );
				}
			}
			return result;
		}

		/// <summary>
		/// Same pattern as InvalidateAllChangeOrders with the garbage-collection server method;
		/// Import runs it after all links are made and before Commit.
		/// </summary>
		public bool DeleteInvalidChangeOrders()
		{
			bool result = false;
			
			if( m_currentCalcModel != null )
			{
				string message = "Deleting all invalid change orders of calc model '" + m_currentCalcModelId + "'.";
				COLogger.Instance.Log(message);

				try
				{
					m_currentCalcModel.ExecuteServerMethod("changeorder_garbage_collection");
					result = true;
				}
				catch( Exception e )
				{
					message = "Exception '" + e.Message + "' occured during execution of server method 'changeorder_garbage_collection' on calc model '" + m_currentCalcModelId + "'.";
					COLogger.Instance.CriticalError( message );
				}
			}
			return result;
		}

		/// <summary>
		/// With the Commit setting off, returns true without committing, so a disabled commit
		/// counts as success. Otherwise it commits the current project's transaction and returns
		/// false when no project is set or the commit throws.
		/// </summary>
		public bool Commit()
		{
			bool result = false;

			if( COSettings.COSettingsManager.Instance.Commit == false )
			{
				return true;
			}

			if( m_currentProject != null )
			{
				try
				{
					m_currentProject.CommitTransaction();
					result = true;
				}
				catch( Exception e )
				{
					string message = "Exception '" + e.Message + "' occured during commit.";
					COLogger.Instance.CriticalError( message );
				}
			}

			return result;
		}

		/// <summary>
		/// Needs a prior Parse to fill EPChangeOrderCache. Project and calc model are looked up
		/// from the stored ids unless already set, and either one missing is fatal. Three walks
		/// over the cache follow: the first stores every order and links its part instances,
		/// ResolveChangeOrderStructure attaches child orders, and the last links parents to
		/// children. Once project and calc model are found, the result stays true; later failures
		/// are only logged.
		/// </summary>
		public bool Import()
		{
			bool result = true;

			if( m_currentProject == null )
			{
				m_currentProject = FindProject( m_currentProjectId );
			}

			if( m_currentProject == null )
			{
				string message = "Project '" + m_currentProjectId + "' not found.";
				COLogger.Instance.FatalError( message );
				return false;
			}

			string infoMessage = "Found project '" + m_currentProjectId + "'.";
			COLogger.Instance.Log( infoMessage );

			if( m_currentCalcModel == null )
			{
				m_currentCalcModel = FindCalcModel( m_currentCalcModelId );
			}

			if( m_currentCalcModel == null )
			{
				string message;
				if( m_foundPRCEnvTable == true )
				{
					message = "Calc model '" + m_currentCalcModelId + "' not found in project '" + m_currentProjectId + "'.";
				}
				else
				{
					message = "No matching calc models '" + m_currentCalcModelId + "' found in project '" + m_currentProjectId + "'.";
				}
				COLogger.Instance.FatalError( message );
				return false;
			}

			infoMessage = "Found calc model '" + m_currentCalcModelId + "'.";
			COLogger.Instance.Log( infoMessage);

			// This single proxy is handed to every stored change order and child link in this run.
			EPCalcModelProxy calcModelProxy = new EPCalcModelProxy( m_currentCalcModel, true );
			if( COSettings.COSettingsManager.Instance.CallServerMethods )
			{
				InvalidateAllChangeOrders();
			}

			EPChangeOrder changeOrder = null;
			string status = "";
			string strToIgnoreCo = "";
            string strToIgnoreCoLink = "";
			// The lengths stay -1 unless performance mode is on, which keeps both status filters
			// below disabled. A setting string that is empty gives length 0 and also disables its
			// filter.
			int strToIgnoreCoLen = -1;
            int strToIgnoreCoLenLink = -1;
            bool skipCO = false;
            bool skipPartInstanceLink = false;
            bool skipLinkCO = false;
            bool performanceImprovementCO = false;

            performanceImprovementCO = COSettingsManager.Instance.GetImproveCOPerfo();
            if (performanceImprovementCO)
            {
                strToIgnoreCo = COSettingsManager.Instance.GetStrToIgnoreCO();
                strToIgnoreCoLen = strToIgnoreCo.Length;

                strToIgnoreCoLink = COSettingsManager.Instance.GetStrToIgnoreCOLink();
                strToIgnoreCoLenLink = strToIgnoreCoLink.Length;
            }

            // The skip flags and m_dbExportAt are reset for every order, so a database timestamp
            // read for the previous order cannot take part in this order's comparison.
            while (EPChangeOrderCache.Instance.hasMoreChangeOrders())
			{
                skipCO = false;
                skipPartInstanceLink = false;
                skipLinkCO = false;
                m_dbExportAt = "";
                changeOrder = EPChangeOrderCache.Instance.getNextChangeOrder();

				if( changeOrder != null )
				{
                    status = changeOrder.VStatus;

                    // An order whose VStatus equals any entry of StatusValuesToIgnoreCO is not
                    // stored or linked at all. The comparison uses String.Equals, so it is exact
                    // and case-sensitive.
                    if (performanceImprovementCO && strToIgnoreCoLen > 0)
                    {
                        string[] stringValues = COSettingsManager.Instance.StatusValuesToIgnoreCO;
                        foreach (String statusStr in stringValues)
                        {
                            if (statusStr.Equals(status))
                            {
                                skipCO = true;
                                break;
                            }
                        }
                    }

                    IEP_BaseDataObject iep_ChangeObj = null;
                    
                    if (!skipCO)
                    {
                    
                        string changeOrderId = changeOrder.ExternalId;
                        // An empty ExternalId is reported as critical in the else branch below and
                        // the order is not stored.
                        if( changeOrderId != "" )
                        {
                            // Without an attached object, the order is looked up by externalid. A
                            // hit marks it Existing and loads its attributes, which supplies
                            // dbExportedAt for the timestamp check; a miss leaves iep_ChangeObj
                            // null, so a new object is created further down.
                            if( changeOrder.getObject() == null )
                            {
                                iep_ChangeObj = FindChangeOrder( changeOrderId );
                                if( iep_ChangeObj != null )
                                {
                                    changeOrder.UpdateState = EPChangeOrder.UpdateStateType.Existing;
                                    changeOrder.setObject( iep_ChangeObj );
                                    changeOrder.loadAttributes();
                                    m_dbExportAt = changeOrder.dbExportedAt;
                                }
                            }
                            else
                            {
                                // An object attached earlier is reused, and its attributes are
                                // reloaded so that dbExportedAt reflects the database.
                                iep_ChangeObj = changeOrder.getObject();
                                changeOrder.loadAttributes();
                                m_dbExportAt = changeOrder.dbExportedAt;
                            }

                            if (performanceImprovementCO)
                            {
                                //in this case no need to process anything
                                //CO is available and xml has same export.at value
                                if (m_dbExportAt == m_xmlExportAt)
                                {
                                    if (m_dbExportAt.Length != 0 && m_xmlExportAt.Length != 0)
                                    {
                                        // no changes in this CO. export.at value same.
                                        infoMessage = "Creation/Updation of Part Link to New/Existing change order '" + changeOrder.Name + "' (" + changeOrderId + ") skipped, as the 'export.at' is the same.";
                                        COLogger.Instance.Log(infoMessage);
                                        skipPartInstanceLink = true;
                                    }

                                }
                                else
                                {
                                    int dbYear = 0;
                                    int dbMonth = 0;
                                    int dbDay = 0;
                                    int dbHour = 0;
                                    int dbMin = 0;
                                    int dbSec = 0;

                                    int xmlYear = 0;
                                    int xmlMonth = 0;
                                    int xmlDay = 0;
                                    int xmlHour = 0;
                                    int xmlMin = 0;
                                    int xmlSec = 0;

                                    bool formatError = false;

                                    bool parse = false;
                                    if (m_dbExportAt.Length != 0)
                                    {
                                        parse = m_dbExportAt.Contains("-");
                                        if (parse == true)
                                        {
                                            // A value qualifies only if it splits on '-' into
                                            // exactly four parts, with the last holding
                                            // hour.minute.second split on '.'. For example
                                            // "2021-03-04-10.20.30" gives year 2021, month 3, day
                                            // 4, hour 10, minute 20, second 30. Any other shape
                                            // leaves the fields at zero, as does a non-numeric part.
                                            string[] firstSplitValue = m_dbExportAt.Split('-');
                                            if (4 == firstSplitValue.Length)
                                            {
                                                int.TryParse(firstSplitValue[0], out dbYear);
                                                int.TryParse(firstSplitValue[1], out dbMonth);
                                                int.TryParse(firstSplitValue[2], out dbDay);
                                                parse = false;
                                                string[] secondSplitValue = firstSplitValue[3].Split('.');
                                                if (3 == secondSplitValue.Length)
                                                {
                                                    int.TryParse(secondSplitValue[0], out dbHour);
                                                    int.TryParse(secondSplitValue[1], out dbMin);
                                                    int.TryParse(secondSplitValue[2], out dbSec);
                                                }
                                            }
                                        }
                                    }

                                    parse = false;
                                    if (m_xmlExportAt.Length != 0)
                                    {
                                        parse = m_xmlExportAt.Contains("-");
                                        if (parse == true)
                                        {
                                            string[] firstSplitValue = m_xmlExportAt.Split('-');
                                            if (4 == firstSplitValue.Length)
                                            {
                                                int.TryParse(firstSplitValue[0], out xmlYear);
                                                int.TryParse(firstSplitValue[1], out xmlMonth);
                                                int.TryParse(firstSplitValue[2], out xmlDay);
                                                parse = false;
                                                string[] secondSplitValue = firstSplitValue[3].Split('.');
                                                if (3 == secondSplitValue.Length)
                                                {
                                                    int.TryParse(secondSplitValue[0], out xmlHour);
                                                    int.TryParse(secondSplitValue[1], out xmlMin);
                                                    int.TryParse(secondSplitValue[2], out xmlSec);
                                                }
                                            }
                                        }
                                    }

                                    formatError = false;
                                    // This compares the two timestamps field by field, from year
                                    // down to second. formatError ends up true when the XML
                                    // value is newer than the database value, or when the database
                                    // has no value at all. It ends up false when the XML value is
                                    // older, or when the two are equal after parsing. On equal
                                    // values, the part-instance links are skipped as well.
                                    if (m_xmlExportAt.Length != 0 || m_dbExportAt.Length != 0)
                                    {
                                        // Example: database "2022-05-01-08.00.00" and XML
                                        // "2022-04-30-23.59.59" have equal years, and dbMonth 5 is
                                        // not below xmlMonth 4, so formatError stays false and the
                                        // order is skipped unless forced.
                                        if (dbYear == xmlYear)
                                        {
                                            if (dbMonth == xmlMonth)
                                            {
                                                if (dbDay == xmlDay)
                                                {
                                                    if (dbHour == xmlHour)
                                                    {
                                                        if (dbMin == xmlMin)
                                                        {
                                                            if (dbSec == xmlSec)
                                                            {
                                                                //equal
                                                                skipPartInstanceLink = true;
                                                            }
                                                            else
                                                            {
                                                                if (dbSec < xmlSec)
                                                                {
                                                                    formatError = true;
                                                                }
                                                            }
                                                        }
                                                        else
                                                        {
                                                            if (dbMin < xmlMin)
                                                            {
                                                                formatError = true;
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (dbHour < xmlHour)
                                                        {
                                                            formatError = true;
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    if (dbDay < xmlDay)
                                                    {
                                                        formatError = true;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                if (dbMonth < xmlMonth)
                                                {
                                                    formatError = true;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (dbYear < xmlYear)
                                            {
                                                formatError = true;
                                            }
                                        }
                                    }

                                    if (m_dbExportAt.Length == 0)
                                    {
                                        formatError = true;
                                    }

                                    // When formatError is false, the XML is older or equal. Unless
                                    // the run is forced, the order is skipped entirely: nothing is
                                    // stored, nothing is linked, and its children get no
                                    // processing in this pass.
                                    if (formatError == false)
                                    {
                                        // no updates for the change order. No need to process.
                                        if (m_forcedLoad == false)
                                        {
                                            infoMessage = "Creation of New change order '" + changeOrder.Name + "' (" + changeOrderId + ") skipped as it is older data. Use '-force' option.";
                                            COLogger.Instance.Log(infoMessage);
                                            continue;//here we need to continue to next CO, not a break 
                                        }
                                        else
                                        {
                                            infoMessage = "Creation of New change order '" + changeOrder.Name + "' (" + changeOrderId + ") is forced.";
                                            COLogger.Instance.Log(infoMessage);
                                        }
                                    }
                                }
                            }

                            // Reached for orders with no database match. The new object is created
                            // directly under the current project, in the same CreationOfCOMode
                            // table that FindChangeOrder searches.
                            if (iep_ChangeObj == null)
                            {
                                if (COSettings.COSettingsManager.Instance.CreationOfCOMode)
                                {
                                    iep_ChangeObj = NewObject(m_currentProject, "mfgchangeorder", "mfgchangeorder");
                                }
                                else
                                {
                                    iep_ChangeObj = NewObject(m_currentProject, "enoviachangeorder", "enoviachangeorder");
                                }

                                changeOrder.UpdateState = EPChangeOrder.UpdateStateType.New;
                                infoMessage = "New change order '" + changeOrder.Name + "' (" + changeOrderId + ").";
                                COLogger.Instance.Log(infoMessage);
                            }

                            // store runs only after both the database object and the calc model
                            // proxy are attached, and the link to the calc model follows the
                            // store.
                            changeOrder.setObject(iep_ChangeObj);
                            changeOrder.setCalcModel(calcModelProxy);
                            changeOrder.store();

                            changeOrder.link(calcModelProxy);

                            // A status listed in StatusValuesToIgnoreCOLink keeps the stored order
                            // but skips its part-instance links.
                            if (performanceImprovementCO && strToIgnoreCoLenLink > 0)
                            {
                                string[] stringValues = COSettingsManager.Instance.StatusValuesToIgnoreCOLink;
                                foreach (String statusStr in stringValues)
                                {
                                    if (statusStr.Equals(status))
                                    {
                                        skipLinkCO = true;
                                        break;
                                    }
                                }
                            }
                            

                            if (!skipLinkCO && !skipPartInstanceLink)
                            {
                                // Loads the part-instance links for each OperationType value from
                                // Add up to and including Extend.
                                for (EPPartInstanceLink.OperationType operationType = EPPartInstanceLink.OperationType.Add;
                                operationType <= EPPartInstanceLink.OperationType.Extend;
                                operationType++)
                                {
                                    changeOrder.loadPartInstances(operationType);
                                }

                                while (changeOrder.hasMorePartInstances())
                                {
                                    EPPartInstanceLink partInstanceLink = changeOrder.getNextPartInstance();
                                    EPPartInstanceProxy partInstance = partInstanceLink.getPartInstance();
                                    EPPartInstanceLink.OperationType operationType = partInstanceLink.Operation;
                                    string el1 = partInstanceLink.Id;
                                    string link_uuid = partInstanceLink.LinkUuid;

                                    // A link without a proxy first tries the proxy cache by id,
                                    // then creates a cache entry. If that proxy has no database
                                    // object, FindPartInstance is called with the link's LinkUuid
                                    // as the second id, and a hit sets both Name and Number to the
                                    // id.
                                    if (partInstance == null)
                                    {
                                        partInstance = EPPartInstanceProxyCache.Instance.getPartInstance(el1);
                                        if (partInstance == null)
                                        {
                                            partInstance = EPPartInstanceProxyCache.Instance.newPartInstance(el1);
                                        }
                                        if (partInstance.getObject() == null)
                                        {
                                            IEP_BaseDataObject iep_ActObj = null;
                                            iep_ActObj = FindPartInstance(el1, link_uuid);
                                            if (iep_ActObj != null)
                                            {
                                                partInstance.setObject(iep_ActObj);
                                                partInstance.Name = el1;
                                                partInstance.Number = el1;
                                            }
                                        }
                                        partInstanceLink.setPartInstance(partInstance);
                                    }

                                    // Only instances that have a database object and are not
                                    // marked Removed are linked; a missing instance is logged, not
                                    // treated as an error.
                                    if (partInstance != null && partInstance.getObject() != null)
                                    {
                                        if (partInstanceLink.UpdateState != EPPartInstanceLink.UpdateStateType.Removed)
                                        {
                                            changeOrder.link(partInstance, operationType);
                                        }
                                    }
                                    else
                                    {
                                        infoMessage = "Part instance '" + el1 + "' for '" + EPPartInstanceLink.getOperation(operationType) + "' relation to change order '" + changeOrderId + "' not found.";
                                        COLogger.Instance.Log(infoMessage);
                                    }
                                }

                                // Resetting returns the part-instance iterator to the start before
                                // the loaded links are removed for every operation type that was
                                // loaded above.
                                changeOrder.resetPartInstances();
                                for (EPPartInstanceLink.OperationType operationType = EPPartInstanceLink.OperationType.Add;
                                    operationType <= EPPartInstanceLink.OperationType.Extend;
                                    operationType++)
                                {
                                    changeOrder.removePartInstances(operationType);
                                }
                            }
                            else if(!skipPartInstanceLink)
                            {                                
                                // Logged only when the status filter caused the skip; a skip
                                // caused by the timestamps takes no message here.
                                infoMessage = "Creation/Updation of Part Link to New/Existing change order '" + changeOrder.Name + "' with change order status '" + changeOrder.VStatus + "' skipped.";
                                COLogger.Instance.Log(infoMessage);
                            }
                        }
                        else
                        {
                            string message = "Invalid change order '" + changeOrder.Name + "', empty id.";
                            COLogger.Instance.CriticalError( message );
                        }
                    }
                    else
                    {
                        infoMessage = "Ignoring change order '" + changeOrder.Name + "' with change order status '" + changeOrder.VStatus + "'.";
                        COLogger.Instance.Log(infoMessage);
                    }
                }
 			}

            // ResolveChangeOrderStructure walks the cache from its current position and resets it
            // again when done, so this reset lets it see every order and the next loop also starts
            // at the first one.
            EPChangeOrderCache.Instance.resetChangeOrders();

            ResolveChangeOrderStructure();

			// Orders with an ignored status are skipped again. For the others, each resolved child
			// is linked to its parent unless the child's status is ignored, and a child still in
			// Unknown status takes over the parent's Status. Every resolved child is linked to the
			// calc model, even one whose status is ignored.
			while( EPChangeOrderCache.Instance.hasMoreChangeOrders() )
			{
                skipCO = false;
				changeOrder = EPChangeOrderCache.Instance.getNextChangeOrder();
				if( changeOrder != null)
				{
                    status = changeOrder.VStatus;

                    if (performanceImprovementCO && strToIgnoreCoLen > 0)
                    {
                        string[] stringValues = COSettingsManager.Instance.StatusValuesToIgnoreCO;
                        foreach (String statusStr in stringValues)
                        {
                            if (statusStr.Equals(status))
                            {
                                skipCO = true;
                                break;
                            }
                        }
                    }

                    if (!skipCO)
                    {
                        changeOrder.loadChildChangeOrders();
					
                        // A missing database object is only logged; child linking still goes ahead
                        // for this order.
                        if( changeOrder.getObject() == null )
                        {
                            infoMessage = "No database object for change order '" + changeOrder.Name + "' (" + changeOrder.ExternalId + ").";
                            COLogger.Instance.Log( infoMessage );
                        }

                        string coId = changeOrder.ExternalId;

                        while( changeOrder.hasMoreChildChangeOrders() )
                        {
                            skipCO = false;
                            EPChangeOrderLink childChangeOrderLink = changeOrder.getNextChildChangeOrder();
                            EPChangeOrder childChangeOrder = childChangeOrderLink.getChangeOrder();
                            if( childChangeOrder == null )
                            {
                                // A link without a resolved order is looked up in the cache by its
                                // Id; when no order is found there, the link is passed over.
                                childChangeOrder = EPChangeOrderCache.Instance.findChangeOrder( childChangeOrderLink.Id );
                                if( childChangeOrder != null )
                                {
                                    childChangeOrderLink.setChangeOrder( childChangeOrder );
                                    coId = childChangeOrder.ExternalId;
                                }
                            }
                            else
                            {
                                coId = childChangeOrder.ExternalId;
                            }
                            if( childChangeOrder != null )
                            {
                                status = childChangeOrder.VStatus;

                                if (performanceImprovementCO && strToIgnoreCoLen > 0)
                                {
                                    string[] stringValues = COSettingsManager.Instance.StatusValuesToIgnoreCO;
                                    foreach (String statusStr in stringValues)
                                    {
                                        if (statusStr.Equals(status))
                                        {
                                            skipCO = true;
                                            break;
                                        }
                                    }
                                }

                                if(!skipCO)
                                {
                                    changeOrder.link( childChangeOrder );
                                    if( childChangeOrder.Status == EPChangeOrder.StatusType.Unknown)
                                    {
                                        childChangeOrder.Status = changeOrder.Status;
                                    }
                                }
                                childChangeOrder.link( calcModelProxy );
                            }
                        }

                        // The child iterator is reset before the child links are removed, once all
                        // of them have been linked.
                        changeOrder.resetChildChangeOrders();
                        changeOrder.removeChildChangeOrders();
                    }
				}
			}

			EPChangeOrderCache.Instance.resetChangeOrders();

			if( COSettings.COSettingsManager.Instance.CallServerMethods )
			{
				DeleteInvalidChangeOrders();
			}

			Commit();

			return result;
		}

		/// <summary>
		/// Streams the XML and fills the caches. Instance elements set which record the following
		/// attributes, values and targets belong to. Attribute elements choose the link operation
		/// or the package status. Value elements fill change orders, part-instance links and
		/// package data. Target elements attach child ids or set statuses. Returns false only when
		/// the file does not exist.
		/// </summary>
		public bool Parse( string xmlFile, bool analyze )
		{
			// Clearing the calc model makes Import look it up again with the id built at the end
			// of this parse.
			m_currentCalcModel = null;

			if( !File.Exists(xmlFile) )
			{
				return false;
			}			
			
			// Reset before reading so that only a PRCEnvTable value in this file decides between
			// an exact calc model id and a '*' pattern.
			m_foundPRCEnvTable = false;

			EPChangeOrder changeOrder = null;
			EPChangeOrder.StatusType changeOrderStatus = EPChangeOrder.StatusType.Unknown;
			EPPartInstanceLink.OperationType partInstanceLinkOperation = EPPartInstanceLink.OperationType.Unknown;
			EPPartInstanceLink partInstanceLink = null;
			string xmlConfigurationId = "";
			string xmlPRC = "";
			string xmlPRCOTD = "";
			string xmlPRCEnvTable = "";
			string xmlPartInstanceLinkId = "";

			m_xmlFile = xmlFile;

            COXMLReader.COXMLReader xmlReader = COXMLReader.COXMLReader.Create( m_xmlFile );

			xmlReader.AnalyzeMode = analyze;

			while( xmlReader.Read() )
			{
				bool endTag = false;
				// An empty element has no separate end node, so EndElement is called right after
				// its start is handled; otherwise any node that is not a start element ends an
				// element.
				if( xmlReader.IsEmptyElement )
				{
					endTag = true;
				}
				if( xmlReader.IsStartElement() )
				{
					xmlReader.StartElement();

                    COXMLReader.COXMLReader.ElementType element = xmlReader.GetElement();

					switch( element )
					{
						case COXMLReader.COXMLReader.ElementType.Package:
							xmlReader.ReadPackage();
							break;
                        case COXMLReader.COXMLReader.ElementType.Instance:
							{
								xmlReader.ReadInstance();
								COXMLReader.COXMLReader.InstanceType instance = xmlReader.GetInstance();
								switch( instance )
								{
									case COXMLReader.COXMLReader.InstanceType.ChangeOrder:
										{
											string changeOrderId = xmlReader.GetId();
											// xmlConfigurationId always ends up holding the id of
											// the latest change-order instance; a later UUID value
											// uses it to pick the cached change order.
											if(changeOrderId != xmlConfigurationId)
											{
												xmlConfigurationId = changeOrderId;
											}
										}
										break;
									case COXMLReader.COXMLReader.InstanceType.PartInstanceLink:
											xmlPartInstanceLinkId = xmlReader.GetId();
										break;
									case COXMLReader.COXMLReader.InstanceType.Package:
										{
											string packageId = xmlReader.GetId();
											// The first package id becomes the PRC part of the
											// calc model id; every later package is warned about
											// and ignored.
											if( xmlPRC == "" )
											{
												xmlPRC = packageId;
											}
											else
											{
												string message = "Multiple product specifications found. Using '" + xmlPRC + "', ignoring '" + packageId + "'.";
												COLogger.Instance.Warning( message );
											}
										}
										break;
									default:
										COLogger.Instance.Warning( "Unknown XML instance type." );
										break;
								}
							}
							break;
						case COXMLReader.COXMLReader.ElementType.Attribute:
							xmlReader.ReadAttribute();
							string attribute = xmlReader.GetAttribute();
                            // Inside a change order or part-instance link, the attribute name sets
                            // the operation for the links that follow: AddII, CutII, and ExtII or
                            // ExtendII. ChangeOrder resets it to Unknown, so UUID values after it
                            // create no link. Any other name keeps the previous operation.
                            if (xmlReader.GetInstance() == COXMLReader.COXMLReader.InstanceType.ChangeOrder || xmlReader.GetInstance() == COXMLReader.COXMLReader.InstanceType.PartInstanceLink)
							{
								if( attribute == "AddII" )
								{
									partInstanceLinkOperation = EPPartInstanceLink.OperationType.Add;
								}
								else if( attribute == "CutII" )
								{
									partInstanceLinkOperation = EPPartInstanceLink.OperationType.Cut;
								}
								else if( attribute == "ExtII" || attribute == "ExtendII" )
								{
									partInstanceLinkOperation = EPPartInstanceLink.OperationType.Extend;
								}
								else if( attribute == "ChangeOrder" )
								{
									partInstanceLinkOperation = EPPartInstanceLink.OperationType.Unknown;
								}
							}
                            else if (xmlReader.GetInstance() == COXMLReader.COXMLReader.InstanceType.Package)
							{
								// Inside a package the attribute name sets the status that the
								// following target elements give to their change orders; an
								// unrecognised name resets it to Unknown.
								if( attribute == "Available" )
								{
									changeOrderStatus = EPChangeOrder.StatusType.Available;
								}
								else if( attribute == "In Work" )
								{
									changeOrderStatus = EPChangeOrder.StatusType.InWork;
								}
								else if( attribute == "Incorporated" )
								{
									changeOrderStatus = EPChangeOrder.StatusType.Incorporated;
								}
								else if( attribute == "Non-Incorporated" || attribute == "Not Incorporated" || attribute == "Non Incorporated" )
								{
									changeOrderStatus = EPChangeOrder.StatusType.NonIncorporated;
								}
								else if( attribute == "Obsolete" )
								{
									changeOrderStatus = EPChangeOrder.StatusType.Obsolete;
								}
								else if( attribute == "Removed" )
								{
									changeOrderStatus = EPChangeOrder.StatusType.Removed;
								}
								else
								{
									changeOrderStatus = EPChangeOrder.StatusType.Unknown;
								}
							}
							break;
						case COXMLReader.COXMLReader.ElementType.Value:
							{
								xmlReader.ReadValue();
								string value = xmlReader.GetValue();

								string tag = xmlReader.GetAttribute();
                                COXMLReader.COXMLReader.InstanceType instance = xmlReader.GetInstance();
								switch( instance )
								{
                                    case COXMLReader.COXMLReader.InstanceType.ChangeOrder:
										// UUID selects the cached change order for the current
										// instance id and sets its ExternalId. Name, description
										// and status values land on the order chosen by the latest
										// UUID, so UUID must come first in each change order. If
										// the cache has no entry, the order's values are ignored
										// until the next UUID.
										if( tag == "UUID" )
										{
											changeOrder = EPChangeOrderCache.Instance.getChangeOrder( xmlConfigurationId );
											if( changeOrder != null )
											{
												changeOrder.ExternalId = value;
												EPChangeOrderCache.Instance.addUnloadedChangeOrderId( changeOrder.ExternalId );
											}
										}

										if( changeOrder == null )
										{
											break;
										}

										if( tag == "OTD" )
										{
										}
										else if( tag == "V_name" )
										{
											changeOrder.Name = value;
											changeOrder.NameShort = value;
										}
										else if( tag == "V_description" )
										{
											changeOrder.Description = value;
										}
										else if( tag == "V_status" )
										{
											changeOrder.VStatus = value;
										}

                                        // Parse never resets m_xmlExportAt, so this copies the
                                        // last export.at read by any parse so far, and only if one
                                        // has been read.
                                        if (m_xmlExportAt != "")
                                        {
                                            changeOrder.xmlExportedAt = m_xmlExportAt;
                                        }

                                        // The reverse map is keyed by the name taken from a config
                                        // context line. Example: general line "general=Weight;"
                                        // and context line "context=V.V_weight;" give the entry
                                        // "V_weight" to "Weight", so a value tagged V_weight is
                                        // added as mapped attribute Weight.
                                        if (COSettingsManager.Instance.useConfig && m_attrMap2.ContainsKey(tag))
										{
											string vpmAttributeName;
											m_attrMap2.TryGetValue(tag,out vpmAttributeName);
											if(vpmAttributeName != null)
											{
												changeOrder.addMappedAttr( vpmAttributeName, value );
											}
										}
										break;

                                    case COXMLReader.COXMLReader.InstanceType.PartInstanceLink:
										// Part-instance values are used only after a link instance
										// id has been read. Every UUID is registered as an
										// unloaded part instance, even when no change order is
										// current. A link is created only under a current change
										// order with a known operation, and it gets the link
										// instance id as its Uuid.
										if(xmlPartInstanceLinkId != "")
										{
											if( tag == "UUID" )
											{
												string el1_act = value;
                                                EPPartInstanceProxyCache.Instance.addUnloadedPartInstanceId(el1_act);

												if(changeOrder != null)
												{
													if( el1_act != "" )
													{
														partInstanceLink = null;
                                                        if (partInstanceLinkOperation != EPPartInstanceLink.OperationType.Unknown)
														{
															partInstanceLink = changeOrder.addPartInstance( el1_act, partInstanceLinkOperation );
															partInstanceLink.Uuid = xmlPartInstanceLinkId;
														}
													}
												}
											}
											else if( tag == "LinkUUID" )
											{
												string linkUuid = value;
												// LinkUUID goes to the link created by the latest
												// UUID value, so within a link it must follow the
												// UUID.
												if(partInstanceLink != null)
												{
													if( linkUuid != "" )
													{
														partInstanceLink.LinkUuid = linkUuid;
													}
												}
											}
										}
										break;
                                    case COXMLReader.COXMLReader.InstanceType.Package:
										// Package values are kept only once a package id has been
										// read. PRCOTD and PRCEnvTable feed the calc model id, and
										// PRCEnvTable also sets m_foundPRCEnvTable; export.at
										// becomes the file-wide export time that Import compares.
										if( xmlPRC != "" )
										{
											if( tag == "OTD" )
											{
												string xmlOTD = value;
											}
											else if( tag == "PRC" )
											{
											}
											else if( tag == "PRCOTD" )
											{
												xmlPRCOTD = value;
											}
											else if( tag == "PRCEnvTable" )
											{
												xmlPRCEnvTable = value;
												m_foundPRCEnvTable = true;
											}
                                            else if (tag == "export.at")
                                            {
                                                m_xmlExportAt = value;
                                            }
                                        }
										break;
									default:
										COLogger.Instance.Warning( "Unknown XML instance type." );
										break;
								}
							}
							break;
						case COXMLReader.COXMLReader.ElementType.Target:
							xmlReader.ReadTarget();
							string target = xmlReader.GetTarget();
                            // Under a package, a target names a cached change order that receives
                            // the status chosen by the latest package attribute. Under a change
                            // order, the target is recorded as a child id for
                            // ResolveChangeOrderStructure.
                            if (xmlReader.GetInstance() == COXMLReader.COXMLReader.InstanceType.Package)
							{
								if( target != "" )
								{
									EPChangeOrder childChangeOrder = EPChangeOrderCache.Instance.getChangeOrder( target );
									if( childChangeOrder != null )
									{
										childChangeOrder.Status = changeOrderStatus;
										childChangeOrder.isLinkedToCalcModel();
									}									
								}
							}
                            else if (xmlReader.GetInstance() == COXMLReader.COXMLReader.InstanceType.ChangeOrder)
							{
								if( changeOrder != null )
								{
									if( target != "" )
									{
										changeOrder.addChildChangeOrder( target );
									}
								}
							}
							break;
						default:
							COLogger.Instance.Warning( "Unknown XML element type." );
							break;
					}

					if( endTag )
					{
						xmlReader.EndElement();
					}
				}
				else
				{	
					xmlReader.EndElement();
				}
			}

			// The calc model id is PRC, '_', the environment table or '*', '.', then PRCOTD.
			// Example: PRC "A100", table "E2" and OTD "7" give "A100_E2.7"; without a table the
			// result is "A100_*.7", which FindCalcModel uses as a pattern.
			m_currentCalcModelId = xmlPRC;
			if( m_foundPRCEnvTable == true )
			{
				m_currentCalcModelId = m_currentCalcModelId + "_" + xmlPRCEnvTable + ".";
			}
			else
			{
				m_currentCalcModelId = m_currentCalcModelId + "_*.";
			}
			m_currentCalcModelId = m_currentCalcModelId + xmlPRCOTD;

			// Kept separately because Dump shows the OTD as the PRC and description of the calc
			// model.
			m_currentPRCId = xmlPRCOTD;

			return true;
		}

		public bool UnitTests()
		{
			bool result = false;

			return result;
		}

		/// <summary>
		/// Logs the project and file, then a calc model proxy built only from the parsed id,
		/// without any database lookup, followed by both caches. Needs a prior Parse or SetXMLFile
		/// to get past the file check.
		/// </summary>
		public bool Dump()
		{
			if( m_xmlFile == "" )
			{
				return false;
			}
			string message = "";
			if( m_currentProjectId != "" )
			{
				message = "---- Project and File ----";
				COLogger.Instance.Log( message );

                string actualProjId = m_currentProjectId;

				message = "    project=" + actualProjId;
				COLogger.Instance.Log( message );

				message = "    xmlfile=" + m_xmlFile;
				COLogger.Instance.Log( message );
			}
			if( m_currentCalcModelId != "" )
			{
				EPCalcModelProxy calcModel = new EPCalcModelProxy( m_currentCalcModelId );
				if( calcModel != null)
				{
					calcModel.Name = m_currentCalcModelId;	// no display name thus use trick
					calcModel.PRC = m_currentPRCId;
					calcModel.Description = m_currentPRCId;
					calcModel.dump( true );
				}
			}
			EPChangeOrderCache.Instance.dump();
			EPPartInstanceProxyCache.Instance.dump(false);

			return true;
		}

		/// <summary>
		/// For each cached order, child links without an order are resolved through the cache by
		/// the link's Uuid, and a found child in Unknown status inherits the parent's Status.
		/// Children that cannot be found are only logged. Child iterators are reset per order and
		/// the cache iterator at the end, so the caller can walk the cache again from the start.
		/// </summary>
		public void ResolveChangeOrderStructure()
		{
			while( EPChangeOrderCache.Instance.hasMoreChangeOrders() )
			{
				EPChangeOrder changeOrder = EPChangeOrderCache.Instance.getNextChangeOrder();
				if( changeOrder != null)
				{
					string changeOrderId = changeOrder.ExternalId;
					while( changeOrder.hasMoreChildChangeOrders() )
					{
						EPChangeOrderLink childChangeOrderLink = changeOrder.getNextChildChangeOrder();
						EPChangeOrder childChangeOrder = childChangeOrderLink.getChangeOrder();
						string childChangeOrderUuid = childChangeOrderLink.Uuid;
						if( childChangeOrder == null )
						{
							childChangeOrder = EPChangeOrderCache.Instance.findChangeOrder( childChangeOrderUuid );
							if( childChangeOrder != null )
							{
								if( childChangeOrder.Status == EPChangeOrder.StatusType.Unknown)
								{
									childChangeOrder.Status = changeOrder.Status;
								}
								childChangeOrderLink.setChangeOrder( childChangeOrder );
							}
							else
							{
								string message = "Change order '" + childChangeOrderUuid + "' not found (child of change order '" + changeOrder.Name + "' (" + changeOrderId + "').";
								COLogger.Instance.Log( message );
							}
						}
					}
					changeOrder.resetChildChangeOrders();
				}
			}
			EPChangeOrderCache.Instance.resetChangeOrders();
		}

		public bool ReadAllChangeOrders( string xmlFile )
		{
			if( !File.Exists(xmlFile) )
			{
				return false;
			}	
			
			return true;
		}

		public bool Clean()
		{
			return true;
		}

        /// <summary>
        /// Hands the clearing of cached change orders to the cache itself.
        /// </summary>
        public void ResetCOInfo()
        {
            EPChangeOrderCache.Instance.ResetCOCache();
        }

        /// <summary>
        /// Reads the config file named in the settings line by line. A line containing "general"
        /// supplies the key, taking the text after its first '=' and dropping its last character. A
        /// later "context" line, trimmed the same way, supplies the value from after its first '.'.
        /// A key already mapped, or a value already in the reverse map, is logged and left out of
        /// the reverse map. Any exception stops reading and is logged at info level, and entries
        /// read so far are kept.
        /// </summary>
        public void parseConfig()
        {
            string filename = COSettingsManager.Instance.GetCOFileName();
            
            if (filename != "")
            {
                try
                {
                    StreamReader input = new StreamReader(filename);
                    string line = input.ReadLine();

                    string key = "";
                    string value = "";

                    while (line != null)
                    {                        
                        if (line.Contains("general"))
                        {
                            line = line.Substring(line.IndexOf("=") + 1);
                            key = line.Substring(0, line.Length - 1);
                        }
                        else if (line.Contains("context"))
                        {
                            line = line.Substring(line.IndexOf("=") + 1);
                            line = line.Substring(0, line.Length - 1);
                            value = line.Substring(line.IndexOf(".") + 1);

                            // A context line without a preceding general line, or one leaving an
                            // empty value, adds nothing; the key stays pending for the next
                            // context line.
                            if (key != "" && value != "")
                            {
                                if (!m_attrMap.ContainsKey(key))
                                {
                                    m_attrMap.Add(key, value);
                                    // A key is added to the forward map even when its value is
                                    // already taken in the reverse map; only the reverse entry is
                                    // dropped.
                                    if (!m_attrMap2.ContainsKey(value))
                                    {
                                        m_attrMap2.Add(value, key);
                                    }
                                    else
                                    {
                                        string message = "multiple definitions for VPM attribute " + value + " ignored for mapping ";
                                        COLogger.Instance.Info(message);
                                        key = value = "";
                                    }
                                    key = value = "";
                                }
                                else
                                {
                                    string message = "multiple definitions for VPM attribute " + key + " ignored for mapping ";
                                    COLogger.Instance.Info(message);
                                    key = value = "";
                                }
                            }
                        }

                        line = input.ReadLine();
                    }

                    mapIterator = m_attrMap.GetEnumerator();

                    input.Close();
                }
                catch (Exception ex)
                {
                    string message = "exception occured while reading config file " + ex.Message;
                    COLogger.Instance.Info(message);
                }
            }
        }

		// members

		private const string KeyBase = "COLoader";
		private const string KeyBatchTransaction = "batchtransaction";
		/// <summary>
		/// Used as the project search table and also as the attribute name that references the
		/// project in FindObject and FindPartInstance.
		/// </summary>
		private const string ProjectClassName = "ergoproject";

		private EPIPDCLIENTLib.IEPIPDClient m_ipdClient;
		private EPIPDCLIENTLib.IEP_SessionDataMng m_ipdSDM;
		private String m_xmlFile;
		private IEP_BaseDataObject m_archiveRoot;
		private IEP_BaseDataObject m_projectRoot;
		/// <summary>
		/// Shared by all searches; each one calls ResetSearch first, so two searches must not be
		/// built at the same time.
		/// </summary>
		private IEP_Query m_query;
		/// <summary>
		/// Scopes the searches for objects, change orders, part instances and calc models; it is
		/// set by a unique FindProject hit, or by SetProjectId or Import through it.
		/// </summary>
		private IEP_BaseDataObject m_currentProject;
		private IEP_BaseDataObject m_currentCalcModel;
		private bool m_connected;
		private bool m_forcedLoad;
		/// <summary>
		/// Positive only after a successful GetNewClientId; Connect treats zero or below as not
		/// connected.
		/// </summary>
		private Int32 m_clientId;
		/// <summary>
		/// Set by Parse when the package supplies PRCEnvTable; it chooses between exact and pattern
		/// wording in the calc model messages.
		/// </summary>
		private bool m_foundPRCEnvTable;
		private Dictionary<string, string>.Enumerator mapIterator;

		private String m_currentProjectId = "";
		private String m_currentCalcModelId = "";
        private String m_currentPRCId = "";

		/// <summary>
		/// Set from the package export.at value and compared by Import with each order's database
		/// export time.
		/// </summary>
		private String m_xmlExportAt = "";
		/// <summary>
		/// Holds the database export time of the order currently handled in Import and is cleared
		/// at the start of each order.
		/// </summary>
		private String m_dbExportAt = "";
		/// <summary>
		/// Forward map from the general key to the context name, filled by parseConfig.
		/// </summary>
		private Dictionary<string, string> m_attrMap = new Dictionary<string, string>();
		/// <summary>
		/// Reverse map from the context name to the general key; Parse looks up XML value tags
		/// here.
		/// </summary>
		private Dictionary<string, string> m_attrMap2 = new Dictionary<string,string>();

		// singelton

		private class COImportManagerInstance
		{
			// constructors
			
			static COImportManagerInstance()
			{
				m_instance = new COImportManager();
			}

			// members
			
			internal static readonly COImportManager m_instance;
		}

		// types

		public enum SearchConcatenation
		{
			/// <summary>
			/// These values are cast to short or ushort where the query API expects a concatenation
			/// code; SC_NoCatenation is 0, SC_And 1 and SC_Or 2.
			/// </summary>
			SC_NoCatenation = 0,
			SC_And,
			SC_Or
		}

		public enum SearchOperator
		{
			SO_Equal = 1,
			SO_NotEqual = 2,
			SO_LessThan = 3,
			SO_LessThanOrEqual = 4,
			SO_GreaterThan = 5,
			SO_GreaterThanOrEqual = 6,
			SO_CaseSensitive = 8
		}
	}
}
