/*
 * Holds one cookie: the protocol, host and port it came from, its name and value, and the optional
 * attributes. The constructor marks expires and max_age as unset with -1 and records the creation
 * time. CATClientCookies fills the fields and later reads them to decide when to send the cookie
 * and when it expires. generateServerHeader renders the set attributes as a Set-Cookie line, and
 * ToString lists every field.
 */
namespace com.quavanex.catjsystem {

    using System;

    [System.Serializable]
    public class CATCookie : java.io.Serializable {
        /// <summary>
        /// Creation time in milliseconds; writeCookies adds max_age * 1000 to it to find expiry.
        /// </summary>
        private System.Int64 timestamp;
        /// <summary>
        /// Set by the constructor argument and read by isNewCookie. When true, version defaults to
        /// 1 and generateServerHeader adds "; Version=1".
        /// </summary>
        private bool af;
        private System.String protocol;
        private System.String host;
        private int port;
        private System.String name;
        private System.String value;
        /// <summary>
        /// Absolute expiry in milliseconds, or -1 when unset.
        /// </summary>
        private System.Int64 expires;
        private System.String path;
        private System.String domain;
        private bool secure;
        private int version;
        private bool discard;
        private System.String comment;
        private System.String commentURL;
        /// <summary>
        /// Lifetime in seconds from timestamp, or -1 when unset.
        /// </summary>
        private int max_age;
        /// <summary>
        /// Null means the cookie may be sent to any port.
        /// </summary>
        private int[] portlist;

        public CATCookie()
            : this(false) {
        }

        public CATCookie(bool bNewFormat) {
            af = bNewFormat;
            // In the old format, version stays at its default of 0.
            if (af) version = 1;
            expires = -1;
            timestamp = java.lang.System.currentTimeMillis();
            max_age = -1;
        }
 
        public virtual System.String getComment() { return comment; }
        public virtual System.String getCommentURL() { return commentURL; }
        public virtual bool isDiscard() { return discard; }
        public virtual System.String getDomain() { return domain; }
        public virtual System.Int64 getExpires() { return expires; }
        public virtual System.String getHost() { return host; }
        public virtual bool isNewCookie() { return af; }
        public virtual int getMax_age() { return max_age; }
        public virtual System.String getName() { return name; }
        public virtual System.String getPath() { return path; }
        public virtual int getPort() { return port; }
        public virtual int[] getPortlist() { return portlist; }
        public virtual System.String getProtocol() { return protocol; }
        public virtual bool isSecure() { return secure; }
        public virtual System.String getValue() { return value; }
        public virtual int getVersion() { return version; }
        public virtual void setComment(System.String comment) { this.comment = comment; }
        public virtual void setCommentURL(System.String commentURL) { this.commentURL = commentURL; }
        public virtual void setDiscard(bool discard) { this.discard = discard; }
        public virtual void setDomain(System.String domain) { this.domain = domain; }
        public virtual void setExpires(System.Int64 expires) { this.expires = expires; }
        public virtual void setHost(System.String host) { this.host = host; }
        public virtual void setIsNewCookie(bool isNewCookie) { af = isNewCookie; }
        public virtual void setMax_age(int max_age) { this.max_age = max_age; }
        public virtual void setName(System.String name) { this.name = name; }
        public virtual void setPath(System.String path) { this.path = path; }
        public virtual void setPort(int port) { this.port = port; }
        public virtual void setPortlist(int[] portlist) { this.portlist = portlist; }
        public virtual void setProtocol(System.String protocol) { this.protocol = protocol; }
        public virtual void setSecure(bool secure) { this.secure = secure; }
        public virtual void setValue(System.String value) { this.value = value; }
        public virtual void setVersion(int version) { this.version = version; }

        /// <summary>
        /// Writes only the attributes that are set: null strings, a max_age of -1 and false flags
        /// are left out. Expires, discard, port list and commentURL are never written. For example,
        /// name a, value 1 and path "/" give "Set-Cookie: a=1; Path=/". Values are appended as they
        /// are, without quoting.
        /// </summary>
        public virtual System.String generateServerHeader() {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("Set-Cookie: ").Append(name).Append('=').Append(value);
            if (comment != null) sb.Append("; Comment=").Append(comment);
            if (domain != null) sb.Append("; Domain=").Append(domain);
            if (max_age != -1) sb.Append("; Max-Age=").Append(max_age);
            if (path != null) sb.Append("; Path=").Append(path);
            if (secure) sb.Append("; Secure");
            if (af) sb.Append("; Version=1");
            return sb.ToString();
        }

        public override System.String ToString() {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append((!af ? "Cookie[" : "Cookie2[")).Append("protocol=").Append(protocol).Append(' ').Append("host=").Append(host).Append(' ').Append("port=").Append(port).Append(' ').Append("name=").Append(name).Append(' ').Append("value=").Append(value).Append(' ').Append("expires=").Append(expires).Append(' ').Append("path=").Append(path).Append(' ').Append("domain=").Append(domain).Append(' ').Append("secure=").Append(secure ? "true" : "false").Append(' ').Append("version=").Append(version).Append(' ').Append("discard=").Append(discard ? "true" : "false").Append(' ').Append("comment=").Append(comment).Append(' ').Append("commentURL=").Append(commentURL).Append(' ').Append("max_age=").Append(max_age).Append(' ');
            if (portlist != null) {
                sb.Append("portlist=");
                // Each port is followed by a comma, including the last one.
                for (int i = 0; i < portlist.Length; i++) sb.Append(portlist[i]).Append(',');
            }

            sb.Append(']');
            return sb.ToString();
        }

        public virtual System.Int64 getTimestamp() { return timestamp; }
    }
}
