/*
 * Unchecked exception that keeps a component, a message class and details apart while building its
 * message as "component.class details"; for example ("Net", "Timeout", "no reply") gives
 * "Net.Timeout no reply". The getters return the three parts unchanged.
 */
using System.Runtime;
namespace com.quavanex.catjsystem
{
	public class CATRuntimeError : java.lang.RuntimeException
	{
		private string _component;
		private string _messageClass;
		private string _messageDetails;
		public CATRuntimeError(string iComponent, string iMessageClass, string iMessageDetails) : base(iComponent + "." + iMessageClass + " " + iMessageDetails)
		{
			_component = iComponent;
			_messageClass = iMessageClass;
			_messageDetails = iMessageDetails;
		}
		public virtual string getComponent()
		{
			return _component;
		}
		public virtual string getMessageClass()
		{
			return _messageClass;
		}
		public virtual string getMessageDetails()
		{
			return _messageDetails;
		}
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		[com.ms.vjsharp.cor.JavaFlags(0x408005)]
		public override object MemberwiseClone()
		{
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			return base.MemberwiseClone();
		}
	}
}
