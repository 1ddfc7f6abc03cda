using System;
using com.quavanex.catjsystem.catjsyxmlparser;
using com.ms.vjsharp.lang;

namespace com.quavanex.catjsystem.catjsyxmlapp
{
	/// <summary>
	/// The helper behind allowAnyElement: any tag, at any depth below it, becomes a node of one
	/// class derived from CATXmlDefaultNode, which keeps the tag, the attributes, the text and the
	/// children as they come.
	/// </summary>
	[com.ms.vjsharp.cor.JavaInterfaces("1;com/quavanex/catjsystem/catjsyxmlapp/IXmlHelper;")]
	public class CATXmlAnyElement : IXmlHelper
	{
		private static readonly System.Type[] constructorParameter = new System.Type[] { typeof(ICATXml) };

		private System.Reflection.ConstructorInfo _constructor;

		/// <summary>
		/// cls extends CATXmlDefaultNode; its nodes are built with its constructor taking the
		/// parent node.
		/// </summary>
		public CATXmlAnyElement(java.lang.Class cls)
		{
			_constructor = cls.ToType().GetConstructor(constructorParameter);
			if (_constructor == null)
			{
				throw new java.lang.RuntimeException("class " + cls.getName() + " has no public constructor taking the parent");
			}
		}

		public virtual IXmlHelper getHelper(String tag)
		{
			return this;
		}

		public virtual IXmlHelper getHelper(java.lang.Class clazz)
		{
			return this;
		}

		public virtual ICATXml createInstance(ICATXml parentxml, String tag, int attributeNumber, String[] attributeNames, String[] attributeValues)
		{
			CATXmlDefaultNode node = (CATXmlDefaultNode)_constructor.Invoke(new object[] { parentxml });
			node.setTag(tag);
			node.setAttributeValues(attributeNumber, attributeNames, attributeValues);
			return node;
		}

		/// <summary>
		/// Text made only of white space, such as the indentation around child tags, is not kept
		/// as content.
		/// </summary>
		public virtual void setValue(ICATXml obj, String value)
		{
			if (value != null && StringImpl.length(StringImpl.trim(value)) > 0)
			{
				((CATXmlDefaultNode)obj).setContent(value);
			}
		}

		public virtual void writeXml(ICATXml node, String indent, java.lang.StringBuffer sb)
		{
			CATXmlDefaultNode xmlNode = (CATXmlDefaultNode)node;
			String tag = Util.encodeName(xmlNode.getTag());
			sb.append(indent);
			sb.append('<');
			sb.append(tag);
			for (java.util.Enumeration names = xmlNode.getAttributeNames(); names.hasMoreElements(); )
			{
				String name = (String)names.nextElement();
				String value = xmlNode.getAttributeValue(name);
				if (value != null)
				{
					sb.append(' ');
					sb.append(Util.encodeName(name));
					sb.append('=');
					sb.append(Util.encodeAttributeValue(value));
				}
			}
			String content = xmlNode.getContent();
			if (content == null && xmlNode.countChildren() == 0)
			{
				sb.append("/>\n");
				return;
			}
			sb.append('>');
			if (content != null)
			{
				sb.append(Util.encodeValue(content));
			}
			if (xmlNode.countChildren() > 0)
			{
				sb.append('\n');
				for (java.util.Enumeration children = xmlNode.getChildren(); children.hasMoreElements(); )
				{
					Object child = children.nextElement();
					if (child is CATXmlDefaultNode)
					{
						writeXml((ICATXml)child, indent + "\t", sb);
					}
				}
				sb.append(indent);
			}
			sb.append("</");
			sb.append(tag);
			sb.append(">\n");
		}

		public virtual void writeXml(ICATXml node, java.io.Writer writer, String indent)
		{
			java.lang.StringBuffer sb = new java.lang.StringBuffer();
			writeXml(node, indent, sb);
			writer.write(sb.ToString());
		}
	}
}
