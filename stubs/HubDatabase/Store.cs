// Stand-in for the hub database server and its COM client library (EPIPDCLIENTLib / ERGOPLANDOIMPLLib /
// PPRCoAuxiliaryLib), which can't be had here: the server's object table, kept in memory and saved as a
// whole to a plain XML data file on commit. The data file is named by HUBDB_FILE, else ./hubdb.xml;
// while it doesn't exist, the database is loaded from hubdb.seed.xml beside this assembly.
namespace HubDatabase
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.IO;
	using System.Runtime.InteropServices;
	using System.Text;
	using System.Xml;

	internal sealed class Store
	{
		public const string SeedFileName = "hubdb.seed.xml";

		private readonly Dictionary<string, DataObject> m_objects = new Dictionary<string, DataObject>( StringComparer.Ordinal );
		private int m_lastId;

		public static string DataFile
		{
			get
			{
				string file = Environment.GetEnvironmentVariable( "HUBDB_FILE" );
				return string.IsNullOrEmpty( file ) ? Path.Combine( Directory.GetCurrentDirectory(), "hubdb.xml" ) : file;
			}
		}

		public static string SeedFile
		{
			get { return Path.Combine( Path.GetDirectoryName( typeof( Store ).Assembly.Location ), SeedFileName ); }
		}

		public static Store Open()
		{
			Store store = new Store();
			string file = File.Exists( DataFile ) ? DataFile : SeedFile;
			if( File.Exists( file ) )
			{
				store.Load( file );
			}
			return store;
		}

		public IEnumerable<DataObject> Objects
		{
			get { return m_objects.Values; }
		}

		public bool Contains( DataObject obj )
		{
			DataObject found;
			return obj != null && m_objects.TryGetValue( obj.Id, out found ) && found == obj;
		}

		public DataObject Find( string id )
		{
			DataObject found;
			return id != null && m_objects.TryGetValue( id, out found ) ? found : null;
		}

		public DataObject Create( string className, DataObject owner )
		{
			m_lastId++;
			DataObject obj = new DataObject( this, "OBJ" + m_lastId.ToString( "D6", CultureInfo.InvariantCulture ), className, owner );
			m_objects.Add( obj.Id, obj );
			return obj;
		}

		/// <summary>Finds the first object of the class, creating it (without owner) when there is none.</summary>
		public DataObject Root( string className )
		{
			foreach( DataObject obj in Sorted( m_objects.Values ) )
			{
				if( string.Equals( obj.ClassName, className, StringComparison.OrdinalIgnoreCase ) )
				{
					return obj;
				}
			}
			return Create( className, null );
		}

		/// <summary>Deletes the object and everything it owns, and unlinks them from every relation.</summary>
		public void Delete( DataObject obj )
		{
			if( !m_objects.Remove( obj.Id ) )
			{
				return;
			}
			foreach( DataObject other in new List<DataObject>( m_objects.Values ) )
			{
				other.Unlink( obj );
				if( other.Owner == obj )
				{
					Delete( other );
				}
			}
		}

		public static List<DataObject> Sorted( IEnumerable<DataObject> objects )
		{
			List<DataObject> list = new List<DataObject>( objects );
			list.Sort( ( a, b ) => string.CompareOrdinal( a.Id, b.Id ) );
			return list;
		}

		public static COMException Error( string message )
		{
			return new COMException( message, unchecked( (int) 0x80004005 ) );
		}

		// data file

		private void Load( string file )
		{
			XmlDocument doc = new XmlDocument();
			doc.Load( file );
			XmlNodeList nodes = doc.DocumentElement.SelectNodes( "object" );
			foreach( XmlElement node in nodes )
			{
				DataObject obj = new DataObject( this, node.GetAttribute( "id" ), node.GetAttribute( "class" ), null );
				m_objects.Add( obj.Id, obj );
				int number;
				if( obj.Id.StartsWith( "OBJ" ) && int.TryParse( obj.Id.Substring( 3 ), NumberStyles.None, CultureInfo.InvariantCulture, out number ) )
				{
					m_lastId = Math.Max( m_lastId, number );
				}
			}
			foreach( XmlElement node in nodes )
			{
				DataObject obj = m_objects[ node.GetAttribute( "id" ) ];
				obj.Owner = Find( node.GetAttribute( "owner" ) );
				obj.InvalidatedBy = node.GetAttribute( "invalidatedby" );
				foreach( XmlElement attr in node.SelectNodes( "attribute" ) )
				{
					obj.SetAttribute( attr.GetAttribute( "name" ), attr.HasAttribute( "ref" ) ? (object) Find( attr.GetAttribute( "ref" ) ) : attr.InnerText );
				}
				foreach( XmlElement relation in node.SelectNodes( "relation" ) )
				{
					List<DataObject> children = obj.Relation( relation.GetAttribute( "name" ), true );
					foreach( XmlElement child in relation.SelectNodes( "child" ) )
					{
						DataObject target = Find( child.GetAttribute( "ref" ) );
						if( target != null )
						{
							children.Add( target );
						}
					}
				}
			}
		}

		public void Save()
		{
			string file = DataFile;
			string temp = file + ".tmp";
			XmlWriterSettings settings = new XmlWriterSettings { Indent = true, IndentChars = "  ", Encoding = new UTF8Encoding( false ) };
			using( XmlWriter writer = XmlWriter.Create( temp, settings ) )
			{
				writer.WriteStartElement( "hubdb" );
				foreach( DataObject obj in Sorted( m_objects.Values ) )
				{
					writer.WriteStartElement( "object" );
					writer.WriteAttributeString( "id", obj.Id );
					writer.WriteAttributeString( "class", obj.ClassName );
					if( Contains( obj.Owner ) )
					{
						writer.WriteAttributeString( "owner", obj.Owner.Id );
					}
					if( !string.IsNullOrEmpty( obj.InvalidatedBy ) )
					{
						writer.WriteAttributeString( "invalidatedby", obj.InvalidatedBy );
					}
					foreach( KeyValuePair<string, object> attr in obj.Attributes )
					{
						DataObject target = attr.Value as DataObject;
						if( target != null && !Contains( target ) )
						{
							continue;
						}
						writer.WriteStartElement( "attribute" );
						writer.WriteAttributeString( "name", attr.Key );
						if( target != null )
						{
							writer.WriteAttributeString( "ref", target.Id );
						}
						else
						{
							writer.WriteString( (string) attr.Value );
						}
						writer.WriteEndElement();
					}
					foreach( KeyValuePair<string, List<DataObject>> relation in obj.Relations )
					{
						writer.WriteStartElement( "relation" );
						writer.WriteAttributeString( "name", relation.Key );
						foreach( DataObject child in relation.Value )
						{
							writer.WriteStartElement( "child" );
							writer.WriteAttributeString( "ref", child.Id );
							writer.WriteEndElement();
						}
						writer.WriteEndElement();
					}
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
			if( File.Exists( file ) )
			{
				File.Delete( file );
			}
			File.Move( temp, file );
		}
	}
}
