/*
 * Defines the type of the replica's _nullInstance marker, which Instance stores in a slot to mark
 * it as explicitly cleared and finds again by reference comparison. The type has no fields, so
 * streaming it writes and reads nothing.
 */
namespace com.quavanex.catjsystem.catjsyreplica
{
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    [com.ms.vjsharp.cor.JavaInterfaces("1;com/quavanex/catjsystem/binarystream/Streamable;")]
	[com.ms.vjsharp.cor.JavaFlags(48)]
	public sealed class NullInstance : com.quavanex.catjsystem.binarystream.Streamable
	{
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
        public void writeObject(com.quavanex.catjsystem.binarystream.ObjectOutputStream oStream)
		{
		}

		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
        public void readObject(com.quavanex.catjsystem.binarystream.ObjectInputStream iStream)
		{
		}

        [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
        [com.ms.vjsharp.cor.JavaFlags(4227077)]
        public object MemberwiseClone()
        {
            com.ms.vjsharp.lang.ObjectImpl.clone(this);
            return base.MemberwiseClone();
        }

		[com.ms.vjsharp.cor.JavaFlags(0)]
        public NullInstance()
		{
		}

		[com.ms.vjsharp.cor.JavaFlags(4227073)]
		public override string ToString()
		{
			return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
		}
	}
}
