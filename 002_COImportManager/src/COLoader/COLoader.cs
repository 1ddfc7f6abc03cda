namespace COLoader
{
	using System;

	/// <summary>
	/// The change-order import tool that PPRLoader starts for "-co file -project id", with its
	/// own command line passed through; "-force" loads change orders whose export is not newer.
	/// </summary>
	public class COLoader
	{
		public static int Main( string[] args )
		{
			string xmlFile = "";
			string projectId = "";
			bool force = false;

			for( int i = 0; i < args.Length; i++ )
			{
				if( args[i] == "-co" && i + 1 < args.Length )
				{
					xmlFile = args[++i];
				}
				else if( args[i] == "-project" && i + 1 < args.Length )
				{
					projectId = args[++i];
				}
				else if( args[i] == "-force" )
				{
					force = true;
				}
			}

			COImportManager.COImportManager manager = COImportManager.COImportManager.Instance;
			if( !manager.Initialize() )
			{
				return 1;
			}
			manager.parseConfig();
			if( !manager.SetXMLFile( xmlFile, true ) || !manager.SetProjectId( projectId, false ) )
			{
				return 2;
			}
			if( force )
			{
				manager.SetForcedLoad();
			}
			if( !manager.Parse( xmlFile, false ) || !manager.Dump() )
			{
				return 3;
			}
			if( !manager.Connect() )
			{
				return 4;
			}
			bool imported = manager.Import();
			manager.Terminate();
			return imported ? 0 : 5;
		}
	}
}
