namespace COXMLReader
{
	using System;
	using System.Collections.Generic;
	using System.Xml;
	using COImport;

	/// <summary>
	/// Reads a change-order export for COImportManager.Parse. The export's root element is
	/// Package (its VersionUUID attribute names the export version). It holds Instance
	/// elements (attributes type and id), which hold Attribute elements (attribute name),
	/// Value elements (attribute name, text content) and Target elements (text content: the
	/// id of the instance referred to):
	///   &lt;Instance type="ChangeOrder" id="..."&gt;&lt;Attribute name="ChangeOrder"&gt;
	///     &lt;Value name="UUID"&gt;...&lt;/Value&gt;&lt;Target&gt;child id&lt;/Target&gt;&lt;/Attribute&gt;&lt;/Instance&gt;
	/// GetAttribute gives the name of the innermost open Attribute or named Value.
	/// </summary>
	public class COXMLReader
	{
		public enum ElementType
		{
			Unknown,
			Package,
			Instance,
			Attribute,
			Value,
			Target
		}

		public enum InstanceType
		{
			Unknown,
			ChangeOrder,
			PartInstanceLink,
			Package
		}

		private XmlReader m_reader;
		private bool m_onNextNode;
		private bool m_analyzeMode;
		private ElementType m_element = ElementType.Unknown;
		private InstanceType m_instance = InstanceType.Unknown;
		private string m_versionUuid = "";
		private string m_id = "";
		private string m_value = "";
		private string m_target = "";
		private List<ElementType> m_openElements = new List<ElementType>();
		private List<string> m_attributes = new List<string>();

		private COXMLReader( XmlReader reader )
		{
			m_reader = reader;
		}

		public static COXMLReader Create( string xmlFile )
		{
			return new COXMLReader( XmlReader.Create( xmlFile ) );
		}

		public bool AnalyzeMode
		{
			get { return m_analyzeMode; }
			set { m_analyzeMode = value; }
		}

		public bool IsEmptyElement
		{
			get { return m_reader.IsEmptyElement; }
		}

		/// <summary>
		/// Moves to the next start or end tag. Reading a Value's or Target's text leaves the
		/// reader on the tag after the text, which is then the next node.
		/// </summary>
		public bool Read()
		{
			if( m_onNextNode )
			{
				m_onNextNode = false;
				return true;
			}
			while( m_reader.Read() )
			{
				if( m_reader.NodeType == XmlNodeType.Element || m_reader.NodeType == XmlNodeType.EndElement )
				{
					return true;
				}
			}
			m_reader.Close();
			return false;
		}

		public bool IsStartElement()
		{
			return m_reader.NodeType == XmlNodeType.Element;
		}

		public void StartElement()
		{
			switch( m_reader.LocalName )
			{
				case "Package": m_element = ElementType.Package; break;
				case "Instance": m_element = ElementType.Instance; break;
				case "Attribute": m_element = ElementType.Attribute; break;
				case "Value": m_element = ElementType.Value; break;
				case "Target": m_element = ElementType.Target; break;
				default: m_element = ElementType.Unknown; break;
			}
			m_openElements.Add( m_element );
			m_attributes.Add( null );
			if( m_analyzeMode )
			{
				COLogger.Instance.Log( new string( ' ', 2 * m_openElements.Count ) + "<" + m_reader.LocalName + "> " + m_element );
			}
		}

		public void EndElement()
		{
			int last = m_openElements.Count - 1;
			if( last < 0 )
			{
				return;
			}
			if( m_openElements[last] == ElementType.Instance )
			{
				m_instance = InstanceType.Unknown;
				m_id = "";
			}
			m_openElements.RemoveAt( last );
			m_attributes.RemoveAt( last );
		}

		public ElementType GetElement()
		{
			return m_element;
		}

		public InstanceType GetInstance()
		{
			return m_instance;
		}

		public string GetVersionUuid()
		{
			return m_versionUuid;
		}

		public string GetId()
		{
			return m_id;
		}

		public string GetAttribute()
		{
			for( int i = m_attributes.Count - 1; i >= 0; i-- )
			{
				if( m_attributes[i] != null )
				{
					return m_attributes[i];
				}
			}
			return "";
		}

		public string GetValue()
		{
			return m_value;
		}

		public string GetTarget()
		{
			return m_target;
		}

		public void ReadPackage()
		{
			m_versionUuid = XmlAttribute( "VersionUUID" );
		}

		public void ReadInstance()
		{
			m_id = XmlAttribute( "id" );
			switch( XmlAttribute( "type" ) )
			{
				case "ChangeOrder": m_instance = InstanceType.ChangeOrder; break;
				case "PartInstanceLink": m_instance = InstanceType.PartInstanceLink; break;
				case "Package": m_instance = InstanceType.Package; break;
				default: m_instance = InstanceType.Unknown; break;
			}
		}

		public void ReadAttribute()
		{
			m_attributes[m_attributes.Count - 1] = XmlAttribute( "name" );
		}

		public void ReadValue()
		{
			string name = m_reader.GetAttribute( "name" );
			if( name != null )
			{
				m_attributes[m_attributes.Count - 1] = name;
			}
			m_value = ReadText();
		}

		public void ReadTarget()
		{
			m_target = ReadText();
		}

		private string XmlAttribute( string name )
		{
			string value = m_reader.GetAttribute( name );
			return value == null ? "" : value;
		}

		private string ReadText()
		{
			if( m_reader.IsEmptyElement )
			{
				return "";
			}
			string text = m_reader.ReadString().Trim();
			m_onNextNode = m_reader.NodeType == XmlNodeType.Element || m_reader.NodeType == XmlNodeType.EndElement;
			return text;
		}
	}
}
