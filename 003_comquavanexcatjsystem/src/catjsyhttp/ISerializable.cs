/*
 * Declares an object that writes itself to a java.io.OutputStream and reports failure as
 * TransportException.
 */
namespace com.quavanex.catjsystem.catjsyhttp
{
	[com.ms.vjsharp.cor.JavaInterface]
	public interface ISerializable
	{
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;com/quavanex/catjsystem/catjsyhttp/TransportException;")]
		void  serialize(java.io.OutputStream stream);
	}
}
