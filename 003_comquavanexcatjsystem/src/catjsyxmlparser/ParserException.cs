/*
 * Exception the XML parser throws for elements, names and schemas it rejects, with an optional
 * message.
 */
namespace com.quavanex.catjsystem.catjsyxmlparser
{
    public class ParserException : java.lang.Exception {
        public ParserException() : base() {
        }

        public ParserException(string s) : base(s) {
        }

        public override object MemberwiseClone() {
            com.ms.vjsharp.lang.ObjectImpl.clone(this);
            return base.MemberwiseClone();
        }

    }
}
