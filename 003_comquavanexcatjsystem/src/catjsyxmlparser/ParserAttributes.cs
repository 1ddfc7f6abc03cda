/*
 * Holds one element's attributes in five parallel arrays indexed together: uri, local name,
 * qualified name, type and value. length counts the entries in use. A producer fills it with
 * addAttribute and can empty it with clear for reuse, while readers such as XmlApplicationParser
 * iterate up to getLength().
 */
namespace com.quavanex.catjsystem.catjsyxmlparser
{
    public class ParserAttributes {
        private int length;
        private string[] _uri;
        private string[] _local;
        private string[] _qname;
        private string[] _type;
        private string[] _value;

        public ParserAttributes() {
            _uri = new string[10];
            _local = new string[10];
            _qname = new string[10];
            _type = new string[10];
            _value = new string[10];
        }

        public virtual int getLength() {
            return length;
        }

        /// <summary>
        /// Getters check only the array bounds, not length.
        /// </summary>
        public virtual string getURI(int index) {
            return _uri[index];
        }

        public virtual string getLocalName(int index) {
            return _local[index];
        }

        public virtual string getQName(int index) {
            return _qname[index];
        }

        public virtual string getType(int index) {
            return _type[index];
        }

        public virtual string getValue(int index) {
            return _value[index];
        }

        /// <summary>
        /// Only the count is reset; the arrays and old entries stay, so an index past getLength()
        /// can still return a value from before.
        /// </summary>
        public virtual void clear() {
            length = 0;
        }

        public virtual void addAttribute(string uri, string localName,
                                         string qName, string type,
                                         string value) {
            // Grows before writing when every slot is full. For example, with 10 entries
            // increaseCapacity(15) doubles 10 to 20.
            if (length == _uri.Length)
                increaseCapacity(length + 5);
            _uri[length] = uri;
            _local[length] = localName;
            _qname[length] = qName;
            _type[length] = type;
            _value[length++] = value;
        }

        private void increaseCapacity(int n) {
            int len = _uri.Length;
            if (len >= n)
                return;
            // Doubles from the current capacity until it reaches n, then copies each of the five
            // arrays into new arrays of that size.
            for (; len < n; len *= 2) { }
            string[] t = _uri;
            _uri = new string[len];
            java.lang.System.arraycopy(t, 0, _uri, 0, t.Length);
            t = _local;
            _local = new string[len];
            java.lang.System.arraycopy(t, 0, _local, 0, t.Length);
            t = _qname;
            _qname = new string[len];
            java.lang.System.arraycopy(t, 0, _qname, 0, t.Length);
            t = _type;
            _type = new string[len];
            java.lang.System.arraycopy(t, 0, _type, 0, t.Length);
            t = _value;
            _value = new string[len];
            java.lang.System.arraycopy(t, 0, _value, 0, t.Length);
        }

        /// <summary>
        /// The format is Attributes=([uri=..., localName=..., qName=..., type=..., value=...],
        /// ...), and an empty set prints as Attributes=().
        /// </summary>
        public override string ToString() {
            java.lang.StringBuffer sb = new java.lang.StringBuffer();
            sb.append("Attributes=(");
            int length = getLength();
            for (int i = 0; i < length; i++) {
                if (i != 0)
                    sb.append(", ");
                sb.append("[uri=");
                sb.append(getURI(i));
                sb.append(", localName=");
                sb.append(getLocalName(i));
                sb.append(", qName=");
                sb.append(getQName(i));
                sb.append(", type=");
                sb.append(getType(i));
                sb.append(", value=");
                sb.append(getValue(i));
                sb.append(']');
            }
            sb.append(')');
            return sb.ToString();
        }

        public new virtual object MemberwiseClone() {
            com.ms.vjsharp.lang.ObjectImpl.clone(this);
            return base.MemberwiseClone();
        }

    }
}
