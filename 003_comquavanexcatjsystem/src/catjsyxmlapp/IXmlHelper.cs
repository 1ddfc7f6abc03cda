/*
 * Declares per-tag XML handling. getHelper finds a helper by tag or by Java class, and
 * createInstance builds a child node under a parent from a tag and parallel attribute arrays.
 * writeXml writes a node to a StringBuffer or a Writer.
 */
using System;
namespace com.quavanex.catjsystem.catjsyxmlapp
{

	[com.ms.vjsharp.cor.JavaInterface][com.ms.vjsharp.cor.JavaFlags(1544)]
	public interface IXmlHelper
	{
		IXmlHelper getHelper(System.String tag);

		IXmlHelper getHelper(java.lang.Class clazz);
		
		/// <summary>
		/// attributeNumber is passed next to the name and value arrays, so it should match their
		/// use.
		/// </summary>
		ICATXml createInstance(ICATXml parentxml, System.String tag, int attributeNumber, System.String[] attributeNames, System.String[] attributeValues);
		
		void  setValue(ICATXml obj, System.String value);
		
		void  writeXml(ICATXml node, System.String indent, java.lang.StringBuffer sb);

		void  writeXml(ICATXml node, java.io.Writer writer, System.String indent);
	}
}
