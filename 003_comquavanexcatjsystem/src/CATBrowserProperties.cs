using System; 
using System.Collections;
using java.util;

namespace com.quavanex.catjsystem {
    /// <summary>
    /// Description of the browser properties.
    /// </summary>
    public class CATBrowserProperties {
        public const int BROWSERTYPE_UNKNOWN = 0;
        public const int BROWSERTYPE_IE = 1;
        public const int BROWSERTYPE_NETSCAPE = 2;
        public const int BROWSERTYPE_OPERA = 3;
        public const int BROWSERTYPE_ICE = 4;
        public const int BROWSERTYPE_MOZILLA = 5;
        private int _browsertype;
        private bool _iswindows = false;
        private string _userAgent;
        private float _version;

        private static java.util.WeakHashMap _instances;

        private static CATTrace _trace;

        static CATBrowserProperties () {
            _instances = new java.util.WeakHashMap();
            _trace = CATTrace.getTrace("CATWeb", "CATJSystem.CATBrowserProperties");
        }
        
        /// <summary>
        /// The properties of the browser that sent specified header. The
        /// underlying browser instance is shared between all targets that
        /// use the same 'user-agent' header.
        /// </summary>
        public static CATBrowserProperties get (string iUserAgent) {
            lock (_instances) {
                // A null header is stored and parsed under the fixed key "UnknownAgent", which
                // becomes BROWSERTYPE_UNKNOWN with version 0.
                if (iUserAgent == null) iUserAgent = "UnknownAgent";
                java.lang.@ref.SoftReference cached = (java.lang.@ref.SoftReference)_instances.get(iUserAgent);
                CATBrowserProperties browser = cached == null ? null : (CATBrowserProperties)cached.get();
                // One instance is cached per distinct user-agent string; entries may be dropped
                // when memory runs low, and are then rebuilt on the next request.
                if (browser == null) {
                    browser = new CATBrowserProperties(iUserAgent);
                    _instances.put(iUserAgent, new java.lang.@ref.SoftReference(browser));
                }
                return browser;
            }
        }

        /// <summary>
        /// Returns the browser userAgent
        /// </summary>
        public virtual string getUserAgent() {
            return _userAgent;
        }

        /// <summary>
        /// Returns the browser type.
        /// </summary>
        public virtual int getType() {
            return _browsertype;           
        }
        
        /// <summary>
        /// Returns the browser version.
        /// </summary>
        public virtual float getVersion() {
            return _version;
        }
        
        /// <summary>
        /// Tells if the browser is running under Windows platform
        /// </summary>
        public virtual bool isWindows() {
            return _iswindows; 
        }
        
        public virtual string getTypeTag() {
            switch (_browsertype) {
                case BROWSERTYPE_IE:            return "MSIE";
                case BROWSERTYPE_NETSCAPE:      return "Netscape";                
                case BROWSERTYPE_OPERA:         return "Opera";
                case BROWSERTYPE_ICE:           return "ICEBrowser";
                case BROWSERTYPE_MOZILLA:       return "Mozilla";
                default:                        return "UNKN";
            }
        } 
        
        private CATBrowserProperties (string iUserAgent) {
            _trace.println("CATBrowserProperties("+iUserAgent+")");                 
            this._userAgent = iUserAgent;              
            initBrowser();
            _trace.println( "type: "+this.getTypeTag()+
                            ", version: "+this._version);
        }
        
        private void initBrowser () {
            int i;
            
            // Platform checking
            i = this._userAgent.IndexOf("Windows");
            if (i >= 0) this._iswindows = true;

            /*
            IE6: (Windows)
            Mozilla/4.0 (compatible; MSIE 6.0; Windows 98; Win 9x 4.90; Hotbar 4.2.3.0) 
            
            Mozilla 1.4 (Windows):
            Mozilla/5.0 (Windows; U; Windows NT 5.0; en-US; rv:1.4) Gecko/20030624
            */
            
            // Gecko engine?
            i = this._userAgent.IndexOf("Gecko");
            // Gecko agents are checked for Netscape first, because they also contain "rv:", which
            // would otherwise classify them as Mozilla.
            if (i >= 0) {
                // String buffer contains "Gecko", whatever the Netscape client version (4, 6, 7, ...)
                // Let's check real user-agent type...
                i = this._userAgent.IndexOf("Netscape");
                if (i >= 0) {
                    // Netscape Browser
                    this._browsertype = BROWSERTYPE_NETSCAPE;
                    // Skips "Netscape" (8 chars) and reads the version after the next "/". If
                    // there is no "/", j is -1 and the read starts at 0, so the version is 0 for
                    // strings that begin with "Mozilla".
                    int j = this._userAgent.IndexOf("/", i+8);
                    this._version = this.readVersion(this._userAgent, j+1);
                    // Version is only informative
                    return;
                }
                i = this._userAgent.IndexOf("rv:");
                if (i >= 0) {
                    // Potential Mozilla user-agent
                    this._browsertype = BROWSERTYPE_MOZILLA;
                    this._version = this.readVersion(this._userAgent, i+3);
                    return;
                }
            }
            else {           
                // Opera? Not a Gecko engine!                
                i = this._userAgent.IndexOf("Opera");
                if (i >= 0) {
                    this._browsertype = BROWSERTYPE_OPERA;
                    this._version = this.readVersion(this._userAgent, i+5);
                    return;
                }
                
                // ICEBrowser?
                i = this._userAgent.IndexOf("ICE");
                if (i >= 0) {
                    this._browsertype = BROWSERTYPE_ICE;
                    int j = this._userAgent.IndexOf("/", i+3);
                    this._version = this.readVersion(this._userAgent, j+1);
                    return;                    
                }
                
                // Internet Explorer?
                i = this._userAgent.IndexOf("MSIE");
                if (i >= 0) {
                    this._browsertype = BROWSERTYPE_IE;
                    this._version = this.readVersion(this._userAgent, i+4);
                    return;
                }

                // Mozilla?
                i = this._userAgent.IndexOf("Mozilla/");
                // A non-Gecko "Mozilla/" agent is treated as Netscape. Example: "Mozilla/4.7 [en]"
                // gives version 4.7.
                if (i >= 0) {
                    this._browsertype = BROWSERTYPE_NETSCAPE;
                    this._version = this.readVersion(this._userAgent, i+8);
                    return;
                }
            }
        }

        /// <summary>
        /// Skips leading spaces, then reads digits with at most one decimal point. Example: " 6.0;
        /// " gives 6.0, and "1.4)" gives 1.4. A start index at or past the end gives 0.
        /// </summary>
        private float readVersion (string str, int i) {
            float edecimal = 0f;
            int epower = 0;

            while (i < str.Length) {
                char c = str[i];
                if (c != ' ') break;
                i++;
            }
            while (i < str.Length) {
        		char c = str[i++];
        		if (c <= '9' && c >= '0') {
        		    edecimal = edecimal*10+(c-'0');
        		    // epower stays 0 until the '.' is seen, then gains a factor of 10 for each
        		    // digit after it. For "5.5", the value is 55 / 10.
        		    epower *= 10;
        		}
        	    else if (c == '.') {
                    // Any further '.' is ignored and the digits keep accumulating, so "4.2.3"
                    // reads as 423 / 100 = 4.23.
                    if (epower == 0)
                        epower = 1;
        		}
        		else
        		    break;
            }
            if (epower > 0) edecimal /= epower;
        
            return edecimal;
        }
    }
}
