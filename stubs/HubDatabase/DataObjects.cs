// Stand-in for the hub database server and its COM client library (EPIPDCLIENTLib / ERGOPLANDOIMPLLib /
// PPRCoAuxiliaryLib), which can't be had here: the data objects of ERGOPLANDOIMPLLib (class, id,
// attributes, named child relations, owner), the table query, and the two server methods the change
// order import calls on a calc model.
namespace ERGOPLANDOIMPLLib
{
	public interface IEP_BaseDataObject
	{
		string GetId();
		object GetAttribute( string name );
		void SetAttribute( string name, object value );
		IEnumBaseDataObject GetChildren( string relation );
		IEP_BaseDataObject NewChild( string relation, string className );
		IEP_BaseDataObject AddChild( string relation, IEP_BaseDataObject child );
		void RemoveChild( string relation, IEP_BaseDataObject child );
		int GetListCount( string relation );
		void ExecuteServerMethod( string method );
		void CommitTransaction();
	}

	public interface IEnumBaseDataObject
	{
		/// <summary>The next object, or null at the end.</summary>
		IEP_BaseDataObject GetSingleNext();
	}

	public interface IEP_Query
	{
		void ResetSearch( short concatenation );
		void SetSearchTable( string className );
		void SetSearchAttribute( string attribute, ushort varType, object value, ushort concatenation );
		object GetSearchResult();
		object GetObjectById( object id );
	}

	/// <summary>COM VARTYPE numbers.</summary>
	public enum VarTypeWords
	{
		VT_EMPTY = 0,
		VT_I4 = 3,
		VT_BSTR = 8,
		VT_UNKNOWN = 13
	}
}

namespace HubDatabase
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Runtime.InteropServices;
	using System.Text.RegularExpressions;
	using ERGOPLANDOIMPLLib;

	internal sealed class DataObject : IEP_BaseDataObject
	{
		public const string CalcModelClass = "crcalcmodel";
		public const string StatusRelationPrefix = "sb_";
		public const int AlreadyLinked = unchecked( (int) 0x8004085E );

		private readonly Store m_store;
		private readonly Dictionary<string, object> m_attributes = new Dictionary<string, object>( StringComparer.OrdinalIgnoreCase );
		private readonly Dictionary<string, List<DataObject>> m_relations = new Dictionary<string, List<DataObject>>( StringComparer.OrdinalIgnoreCase );

		public DataObject( Store store, string id, string className, DataObject owner )
		{
			m_store = store;
			Id = id;
			ClassName = className;
			Owner = owner;
			InvalidatedBy = "";
		}

		public string Id { get; private set; }
		public string ClassName { get; private set; }
		public DataObject Owner { get; set; }

		/// <summary>Id of the calc model whose "invalidate_all_changeorders" marked this object invalid; "" when valid.</summary>
		public string InvalidatedBy { get; set; }

		public IEnumerable<KeyValuePair<string, object>> Attributes
		{
			get { return m_attributes; }
		}

		public IEnumerable<KeyValuePair<string, List<DataObject>>> Relations
		{
			get { return m_relations; }
		}

		public List<DataObject> Relation( string name, bool create )
		{
			List<DataObject> list;
			if( !m_relations.TryGetValue( name, out list ) && create )
			{
				list = new List<DataObject>();
				m_relations.Add( name, list );
			}
			return list;
		}

		public void Unlink( DataObject child )
		{
			foreach( List<DataObject> list in m_relations.Values )
			{
				list.RemoveAll( c => c == child );
			}
		}

		public bool IsOwnedBy( DataObject obj )
		{
			for( DataObject owner = Owner; owner != null; owner = owner.Owner )
			{
				if( owner == obj )
				{
					return true;
				}
			}
			return false;
		}

		public override string ToString()
		{
			return Id;
		}

		// IEP_BaseDataObject

		public string GetId()
		{
			return Id;
		}

		public object GetAttribute( string name )
		{
			object value;
			if( m_attributes.TryGetValue( name, out value ) )
			{
				return value;
			}
			return string.Equals( name, "objectuuid", StringComparison.OrdinalIgnoreCase ) ? Id : "";
		}

		public void SetAttribute( string name, object value )
		{
			if( value == null )
			{
				m_attributes.Remove( name );
			}
			else if( value is DataObject )
			{
				m_attributes[ name ] = value;
			}
			else
			{
				m_attributes[ name ] = Convert.ToString( value, CultureInfo.InvariantCulture );
			}
		}

		public IEnumBaseDataObject GetChildren( string relation )
		{
			return new ObjectEnumerator( Relation( relation, false ) ?? new List<DataObject>() );
		}

		public IEP_BaseDataObject NewChild( string relation, string className )
		{
			DataObject child = m_store.Create( className, this );
			Relation( relation, true ).Add( child );
			return child;
		}

		public IEP_BaseDataObject AddChild( string relation, IEP_BaseDataObject child )
		{
			DataObject obj = Known( child );
			List<DataObject> list = Relation( relation, true );
			if( list.Contains( obj ) )
			{
				throw new COMException( "Object " + obj.Id + " is already linked to " + Id + " in relation '" + relation + "'. 0x8004085E", AlreadyLinked );
			}
			list.Add( obj );
			if( IsStatusRelation( relation ) )
			{
				obj.InvalidatedBy = "";
			}
			return obj;
		}

		public void RemoveChild( string relation, IEP_BaseDataObject child )
		{
			DataObject obj = Known( child );
			List<DataObject> list = Relation( relation, false );
			if( list == null || !list.Remove( obj ) )
			{
				throw Store.Error( "Object " + obj.Id + " is not linked to " + Id + " in relation '" + relation + "'." );
			}
		}

		public int GetListCount( string relation )
		{
			List<DataObject> list = Relation( relation, false );
			return list == null ? 0 : list.Count;
		}

		public void ExecuteServerMethod( string method )
		{
			if( !string.Equals( ClassName, CalcModelClass, StringComparison.OrdinalIgnoreCase ) )
			{
				throw Store.Error( "Server method '" + method + "' is not available on class '" + ClassName + "'." );
			}
			if( method == "invalidate_all_changeorders" )
			{
				foreach( KeyValuePair<string, List<DataObject>> relation in m_relations )
				{
					if( IsStatusRelation( relation.Key ) )
					{
						foreach( DataObject changeOrder in relation.Value )
						{
							changeOrder.InvalidatedBy = Id;
						}
						relation.Value.Clear();
					}
				}
			}
			else if( method == "changeorder_garbage_collection" )
			{
				foreach( DataObject obj in Store.Sorted( m_store.Objects ) )
				{
					if( obj.InvalidatedBy == Id )
					{
						m_store.Delete( obj );
					}
				}
			}
			else
			{
				throw Store.Error( "Unknown server method '" + method + "'." );
			}
		}

		public void CommitTransaction()
		{
			m_store.Save();
		}

		// helpers

		private bool IsStatusRelation( string relation )
		{
			return string.Equals( ClassName, CalcModelClass, StringComparison.OrdinalIgnoreCase )
				&& relation.StartsWith( StatusRelationPrefix, StringComparison.OrdinalIgnoreCase );
		}

		private DataObject Known( IEP_BaseDataObject child )
		{
			DataObject obj = child as DataObject;
			if( obj == null || !m_store.Contains( obj ) )
			{
				throw Store.Error( "Object '" + child + "' is not in the database." );
			}
			return obj;
		}
	}

	internal sealed class ObjectEnumerator : IEnumBaseDataObject
	{
		private readonly List<DataObject> m_objects;
		private int m_next;

		public ObjectEnumerator( IEnumerable<DataObject> objects )
		{
			m_objects = new List<DataObject>( objects );
		}

		public IEP_BaseDataObject GetSingleNext()
		{
			return m_next < m_objects.Count ? m_objects[ m_next++ ] : null;
		}
	}

	internal sealed class Query : IEP_Query
	{
		private readonly Store m_store;
		private readonly List<KeyValuePair<string, object>> m_criteria = new List<KeyValuePair<string, object>>();
		private string m_table = "";

		public Query( Store store )
		{
			m_store = store;
		}

		public void ResetSearch( short concatenation )
		{
			m_table = "";
			m_criteria.Clear();
		}

		public void SetSearchTable( string className )
		{
			m_table = className ?? "";
		}

		/// <summary>Adds a criterion; all criteria must hold. A database object as value scopes the search to it.</summary>
		public void SetSearchAttribute( string attribute, ushort varType, object value, ushort concatenation )
		{
			m_criteria.Add( new KeyValuePair<string, object>( attribute, value ) );
		}

		public object GetSearchResult()
		{
			List<DataObject> found = new List<DataObject>();
			foreach( DataObject obj in Store.Sorted( m_store.Objects ) )
			{
				if( ( m_table == "" || string.Equals( obj.ClassName, m_table, StringComparison.OrdinalIgnoreCase ) )
					&& m_criteria.TrueForAll( c => Matches( obj, c.Key, c.Value ) ) )
				{
					found.Add( obj );
				}
			}
			return new ObjectEnumerator( found );
		}

		public object GetObjectById( object id )
		{
			DataObject obj = m_store.Find( Convert.ToString( id, CultureInfo.InvariantCulture ) );
			if( obj == null )
			{
				throw Store.Error( "Object '" + id + "' not found." );
			}
			return obj;
		}

		private static bool Matches( DataObject obj, string attribute, object value )
		{
			object actual = obj.GetAttribute( attribute );
			DataObject scope = value as DataObject;
			if( scope != null )
			{
				return actual == scope || obj.IsOwnedBy( scope );
			}
			string pattern = "^" + Regex.Escape( Convert.ToString( value, CultureInfo.InvariantCulture ) ?? "" ).Replace( "\\*", ".*" ) + "$";
			return Regex.IsMatch( actual.ToString(), pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline );
		}
	}
}
