/*
 * An application exception carrying, besides the class, component and detail given to
 * CATSystemException, a message key that getNLSMessageKey returns unchanged.
 */
namespace com.quavanex.catjsystem
{
    public class CATWebApplicationException : CATSystemException
    {
        public string _NLSMessage;
        public CATWebApplicationException(string iclass, string icomponent, string idetail, string NLSMessageKey)
            : base(iclass, icomponent, idetail)
        {
            _NLSMessage = "";
            _NLSMessage = NLSMessageKey;
        }
        public virtual string getNLSMessageKey()
        {
            return _NLSMessage;
        }
    }
}
