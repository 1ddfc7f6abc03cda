/*
 * Holds what CATPersistencyManager needs to build a connection. That is the instance name used as
 * the registry key, the name of the driver class that is loaded and constructed with this object,
 * and the parameters handed to it.
 */
namespace com.quavanex.catjsystem.catjsypersistency
{
	#region Source
	//
	//	Instance definition: mapping between instance name and connection java class &
	//	connection class specific parameters.
	//
	public class CATInstanceDefinition
	{
		#region Constructors
		public CATInstanceDefinition(string iName, string iDriverClass, string[] iParameters)
		{
			_name = iName;
			_driverclass = iDriverClass;
			// The parameter array is kept by reference and all three fields are public and
			// writable, so later changes made through either reference show up here.
			_parameters = iParameters;
		}
		#endregion
		#region Methods
		#region MemberwiseClone
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		[com.ms.vjsharp.cor.JavaFlags(4227077)]
		public virtual object MemberwiseClone()
		{
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			return base.MemberwiseClone();
		}
		#endregion
		#region ToString
		[com.ms.vjsharp.cor.JavaFlags(4227073)]
		public override string ToString()
		{
			return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
		}
		#endregion
		#endregion
		#region Fields
		public string _name;
		public string _driverclass;
		public string[] _parameters;
		#endregion
	}
	#endregion
}
