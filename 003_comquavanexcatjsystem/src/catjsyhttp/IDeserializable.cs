/*
 * Declares an object that fills itself from a java.io.InputStream and reports failure as
 * TransportException.
 */
namespace com.quavanex.catjsystem.catjsyhttp
{
	[com.ms.vjsharp.cor.JavaInterface]
	public interface IDeserializable
	{
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;com/quavanex/catjsystem/catjsyhttp/TransportException;")]
		void  deserialize(java.io.InputStream stream);
	}
}
