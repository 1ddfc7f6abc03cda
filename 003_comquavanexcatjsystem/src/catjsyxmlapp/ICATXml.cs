/*
 * Declares an XML tree node whose children are added through addChild.
 */
namespace com.quavanex.catjsystem.catjsyxmlapp
{
	[com.ms.vjsharp.cor.JavaInterface]
	public interface ICATXml
	{
		java.util.Enumeration getChildren();

		void  addChild(ICATXml child);
	}
}
