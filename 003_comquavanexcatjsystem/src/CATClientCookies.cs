/*
 * Stores the cookies a client receives and builds the Cookie header to send back. readCookies
 * splits a Set-Cookie or Set-Cookie2 line into single cookies. createCookie parses each cookie's
 * attributes, passes it through the active CATCookieFilterManager filter, and replaces or appends
 * it in _cookies, keyed by host, name and path. writeCookies drops expired cookies, keeps those
 * whose domain, path, secure flag and port list fit the target URL, sorts them by path, filters
 * them and joins them into a header. getInstance keeps one store per CATSession when
 * CATUtilities.isInServer() is true and one static store otherwise; clearCookies replaces
 * whichever one is current.
 */
namespace com.quavanex.catjsystem {
    using System;
    using System.Collections;

    [System.Serializable]
    public partial class CATClientCookies : java.io.Serializable {
        private const System.String SET_COOKIE = "Set-Cookie";
        private const System.String SET_COOKIE2 = "Set-Cookie2";
        private const System.String EXPIRES = "expires";
        private const System.String PATH = "path";
        private const System.String DOMAIN = "domain";
        private const System.String SECURE = "secure";
        private const System.String VERSION = "version";
        private const System.String DISCARD = "discard";
        private const System.String COMMENT = "comment";
        private const System.String COMMENT_URL = "comment-url";
        private const System.String MAX_AGE = "max-age";
        private const System.String PORT = "port";
        /// <summary>
        /// Every writeCookies result ends with this string, whether or not any cookie is sent.
        /// </summary>
        private const System.String COOKIE2 = "Cookie2: $Version=1";
        /// <summary>
        /// Session property names: the first holds this store, the second an array of CATCookie
        /// used to seed it.
        /// </summary>
        private const System.String CLIENTCOOKIES = "CATClientCookies";
        private const System.String COOKIES = "CATCookies";
        private static readonly java.text.SimpleDateFormat cookieDate;

        /// <summary>
        /// Store returned by getInstance only outside the server.
        /// </summary>
        private static CATClientCookies _instance;

        /// <summary>
        /// List of CATCookie. Every addition goes through createCookie, which replaces a matching
        /// entry, so no two entries share host, name and path. writeCookies nulls expired entries
        /// during its scan and then removes them.
        /// </summary>
        private System.Collections.ArrayList _cookies;

        static CATClientCookies() {
            // The expires attribute in the Netscape cookie form: "Wed, 09-Jun-2021 10:18:14 GMT".
            cookieDate = new java.text.SimpleDateFormat("EEE, dd-MMM-yyyy HH:mm:ss zzz", java.util.Locale.US);
            cookieDate.setTimeZone(java.util.TimeZone.getTimeZone("GMT"));
        }

        public static CATClientCookies getInstance() {
            if (CATUtilities.isInServer()) {
                CATSession sess = CATSession.getCurrentSession();
                CATClientCookies cc = (CATClientCookies) sess.getProperty(CLIENTCOOKIES);
                // The first call in a session creates the store and saves it in the session before
                // seeding it from CATCookies.
                if (cc == null) {
                    cc = new CATClientCookies();
                    sess.setProperty(CLIENTCOOKIES, cc);
                    System.Object cookies = sess.getProperty(COOKIES);
                    if (cookies != null) {
                        CATCookie[] cks = (CATCookie[]) cookies;
                        // Seeding happens only when the session has an HTTP.Server value;
                        // otherwise the new store stays empty.
                        System.String server = (System.String) sess.getProperty("HTTP.Server");
                        if (server != null) {
                            // A trailing '/' is added so that the parsed URL has a path, which
                            // becomes the seeded cookies' path.
                            System.String hostURL = server + '/';
                            CATParsedURL aux = new CATParsedURL(hostURL);
                            System.String host = aux.getHost();
                            System.String domain = "";
                            int i = host.IndexOf('.');
                            // The domain is taken from the first dot. For example, host
                            // "app.example.com" gives "; domain=.example.com", which domainMatches
                            // accepts for that host. A host without a dot adds no domain
                            // attribute, so the cookie's domain stays the host.
                            if (i != -1) domain = "; domain=" + host.Substring(i);
                            // The space before ':' is harmless because readCookies trims the
                            // header name before comparing it.
                            for (int k = 0; k < cks.Length; k++) cc.readCookies("Set-Cookie :" + cks[k].getName() + "=" + cks[k].getValue() + domain, hostURL);
                        }
                    }
                }

                return cc;
            }

            // Outside the server, one store is created on first use and shared by every later
            // caller.
            if (_instance == null) _instance = new CATClientCookies();
            return _instance;
        }

        /// <summary>
        /// Keeps the cookies of one response header line received from iHostURL. "Set-Cookie: a=1;
        /// path=/" sets one cookie in the old format; a Set-Cookie2 line may carry several cookies
        /// separated by commas, each in the new format. Other header lines are ignored.
        /// </summary>
        public virtual void readCookies(System.String iHeader, System.String iHostURL) {
            int i = iHeader.IndexOf(':');
            if (i == -1) return;
            System.String name = iHeader.Substring(0, i).Trim();
            System.String value = iHeader.Substring(i + 1).Trim();
            // Header names are compared case-insensitively, so "set-cookie" also matches.
            if (name.ToLower().Equals(SET_COOKIE.ToLower())) {
                createCookie(value, iHostURL, false);
            } else if (name.ToLower().Equals(SET_COOKIE2.ToLower())) {
                bool quoted = false;
                int start = 0;
                // k runs one past the end so the last piece is also emitted. Commas inside double
                // quotes do not split. For example, a=1, b="x,y" yields "a=1" and b="x,y". An
                // empty piece reaches createCookie and is dropped there for lack of '='.
                for (int k = 0; k <= value.Length; k++) {
                    if (k < value.Length && value[k] == '"') quoted = !quoted;
                    if (k == value.Length || (value[k] == ',' && !quoted)) {
                        createCookie(value.Substring(start, k - start), iHostURL, true);
                        start = k + 1;
                    }
                }
            }
        }

        [System.Obsolete]
        public virtual void readCookies(System.String iHeader, java.net.URL iFromURL) {
            readCookies(iHeader, iFromURL.toExternalForm());
        }

        /// <summary>
        /// Defaults come from the source URL: protocol, port, host and path, with the domain set to
        /// the host. The name=value pair is the text before the first ';'; without '=' the cookie
        /// is discarded.
        /// </summary>
        private void createCookie(System.String iCookieValue, System.String iHostURL, bool iNewFormat) {
            CATCookie cookie = new CATCookie(iNewFormat);
            CATParsedURL aux = new CATParsedURL(iHostURL);
            cookie.setProtocol(aux.getProtocol());
            cookie.setPort(aux.getPort());
            cookie.setHost(aux.getHost());
            cookie.setPath(aux.getPath());
            cookie.setDomain(aux.getHost());
            int i = iCookieValue.IndexOf(';');
            System.String val = i != -1 ? iCookieValue.Substring(0, (i) - (0)) : iCookieValue;
            val = val.Trim();
            int es = val.IndexOf('=');
            if (es == -1) return;
            cookie.setName(val.Substring(0, (es) - (0)).Trim());
            System.String value = val.Substring(es + 1).Trim();
            // Surrounding double quotes are removed from the value, so "abc" in quotes is stored
            // as abc.
            if (value.Length > 0 && value[0] == '"' && value[value.Length - 1] == '"') value = value.Substring(1, (value.Length - 1) - (1));
            cookie.setValue(value);

            // Each pass cuts the remainder after the previous ';'. i is then the next ';' and last
            // is the end of the current attribute. Attributes are matched by a name prefix on the
            // lower-cased text, and an unrecognised attribute is skipped.
            while (i != -1) {
                iCookieValue = iCookieValue.Substring(i + 1).Trim();
                i = iCookieValue.IndexOf(';');
                int last = i != -1 ? i : iCookieValue.Length;
                System.String prop = null;
                System.String fValue = iCookieValue.ToLower();

                if (fValue.StartsWith(EXPIRES)) {
                    prop = extractValue(iCookieValue, last);
                    // The date is read with cookieDate in GMT and stored as milliseconds in
                    // expires.
                    if (prop != null) cookie.setExpires(cookieDate.parse(prop).getTime());
                    continue;
                }

                if (fValue.StartsWith(PATH)) {
                    prop = extractValue(iCookieValue, last);
                    if (prop != null) cookie.setPath(prop);
                    continue;
                }

                if (fValue.StartsWith(DOMAIN)) {
                    prop = extractValue(iCookieValue, last);
                    if (prop != null) {
                        // A domain that does not cover the source host discards the whole cookie.
                        // For example, for host "a.example.com", ".example.com" is accepted and
                        // "other.com" is rejected.
                        if (!domainMatches(cookie.getHost(), prop)) return;
                        cookie.setDomain(prop);
                    }
                    continue;
                }

                if (fValue.StartsWith(SECURE)) {
                    cookie.setSecure(true);
                    continue;
                }

                if (fValue.StartsWith(VERSION)) {
                    prop = extractValue(iCookieValue, last);
                    if (prop != null) cookie.setVersion(System.Int32.Parse(prop));
                    continue;
                }

                if (fValue.StartsWith(DISCARD)) {
                    cookie.setDiscard(true);
                    continue;
                }

                if (fValue.StartsWith(COMMENT)) {
                    prop = extractValue(iCookieValue, last);
                    if (prop != null) cookie.setComment(prop);
                    continue;
                }

                if (iCookieValue.StartsWith(COMMENT_URL)) {
                    prop = extractValue(iCookieValue, last);
                    if (prop != null) cookie.setCommentURL(prop);
                    continue;
                }

                if (fValue.StartsWith(MAX_AGE)) {
                    prop = extractValue(iCookieValue, last);
                    if (prop != null) cookie.setMax_age(System.Int32.Parse(prop));
                    continue;
                }

                if (fValue.StartsWith(PORT)) {
                    prop = extractValue(iCookieValue, last);
                    if (prop != null) {
                        java.util.StringTokenizer tokens = new java.util.StringTokenizer(prop, ",");
                        int[] intTokens = new int[tokens.countTokens()];
                        // A value such as "80,8080" becomes {80, 8080}; writeCookies then sends
                        // the cookie only to those ports.
                        for (int j = 0; j < intTokens.Length; j++) intTokens[j] = System.Int32.Parse(tokens.nextToken());
                        cookie.setPortlist(intTokens);
                    }

                    continue;
                }
            }

            // The filter gets "Receive" and then "name=value". If it returns null or an array
            // whose length is not 2, the cookie is dropped. Otherwise the name and value are read
            // back from element 1, split at its first '='.
            int size = 2;
            System.String[] cookieTab = new System.String[size];
            cookieTab[0] = "Receive";
            cookieTab[1] = cookie.getName() + '=' + cookie.getValue();
            CATICookieFilter filterExit = CATCookieFilterManager.getCookieFilterExit();
            if (filterExit != null) {
                cookieTab = filterExit.filterCookies(cookieTab);
                if (cookieTab == null || cookieTab.Length != 2) return;
                es = cookieTab[1].IndexOf('=');
                cookie.setName(cookieTab[1].Substring(0, (es) - (0)));
                cookie.setValue(cookieTab[1].Substring(es + 1));
            }

            // add records that an entry with the same host, name and path was found. That entry is
            // replaced in place, which keeps its list position; otherwise the cookie is appended.
            bool add = false;
            for (int j = 0; j < _cookies.Count; j++) {
                CATCookie c = (CATCookie) _cookies[j];
                if (c.getHost().Equals(cookie.getHost()) && c.getName().Equals(cookie.getName()) && c.getPath().Equals(cookie.getPath())) {
                    _cookies[j] = cookie;
                    add = true;
                    break;
                }
            }

            if (!add) _cookies.Add(cookie);
        }

        /// <summary>
        /// Comparison ignores case, and a null argument never matches. A domain with a leading dot
        /// matches hosts ending in it or equal to it without the dot: ".example.com" fits
        /// "a.example.com" and "example.com". Without the dot, the host must be equal or end in "."
        /// plus the domain, so "example.com" fits "a.example.com" but not "badexample.com".
        /// </summary>
        private static bool domainMatches(System.String iHost, System.String iDomain) {
            if (iHost == null || iDomain == null) return false;
            System.String h = iHost.ToLower();
            System.String d = iDomain.ToLower();
            if (d.Length > 0 && d[0] == '.') return h.EndsWith(d) || h.Equals(d.Substring(1));
            return h.Equals(d) || h.EndsWith("." + d);
        }

        /// <summary>
        /// Returns the text after the first '=' up to iLast, trimmed, with surrounding quotes
        /// removed. When that '=' is at or beyond iLast, it returns null.
        /// </summary>
        private System.String extractValue(System.String iVal, int iLast) {
            int i = iVal.IndexOf('=');
            if (i < iLast) {
                System.String res = iVal.Substring(i + 1, (iLast) - (i + 1)).Trim();
                if (res.Length > 0 && res[0] == '"' && res[res.Length - 1] == '"') res = res.Substring(1, (res.Length - 1) - (1));
                return res;
            }

            return null;
        }

        [System.Obsolete]
        public virtual System.String[] writeCookies(java.net.URL iToURL) {
            return writeCookies(iToURL.toExternalForm());
        }

        public virtual System.String[] writeCookies(System.String iToURL) {
            CATParsedURL aux = new CATParsedURL(iToURL);
            System.String path = aux.getPath();
            System.String host = aux.getHost();
            bool removeFromServer = false;
            System.Int64 now = java.lang.System.currentTimeMillis();
            System.Collections.ArrayList send = new System.Collections.ArrayList();
            int i;
            for (i = 0; i < _cookies.Count; i++) {
                CATCookie c = (CATCookie) _cookies[i];
                // An expires value of -1 means no expiry. Expired entries are nulled rather than
                // removed so the indices stay valid during the scan.
                if (c.getExpires() != -1 && c.getExpires() <= now) {
                    _cookies[i] = null;
                    removeFromServer = true;
                    continue;
                }

                // max-age is counted in seconds from the cookie's creation timestamp. For example,
                // a cookie with max-age 60 is dropped once now reaches timestamp + 60000.
                if (c.getMax_age() != -1 && c.getTimestamp() + c.getMax_age() * 1000L <= now) {
                    _cookies[i] = null;
                    removeFromServer = true;
                    continue;
                }

                // The cookie's path must be a prefix of the target path, for example "/app" is
                // sent for "/app/page".
                if (!domainMatches(host, c.getDomain()) || !path.StartsWith(c.getPath())) continue;
                // A secure cookie is sent only when the protocol is exactly "https".
                if (!aux.getProtocol().Equals("https") && c.isSecure()) continue;
                // With a port list, the cookie is sent only if the target port appears in it;
                // without one, any port qualifies.
                if (c.getPortlist() != null) {
                    for (int j = 0; j < c.getPortlist().Length; j++) {
                        if (c.getPortlist()[j] == aux.getPort()) {
                            send.Add(c);
                            break;
                        }
                    }
                } else {
                    send.Add(c);
                }
            }

            int size = send.Count;
            CATCookie[] sendTab = new CATCookie[size];
            send.CopyTo(sendTab);
            // Reverse ordinal order on the path puts longer paths before their prefixes, for
            // example "/app/x", then "/app", then "/".
            sort(sendTab);

            if (removeFromServer) {
                // Iterating backwards keeps RemoveAt from shifting entries that have not yet been
                // checked.
                for (i = _cookies.Count - 1; i >= 0; i += -1) if (_cookies[i] == null) _cookies.RemoveAt(i);
            }

            size = sendTab.Length + 1;
            System.String[] sendStr = new System.String[size];
            // The filter gets "Send" followed by one "name=value" per selected cookie, and its
            // returned array is used in place of this one.
            sendStr[0] = "Send";
            for (i = 0; i < sendTab.Length; i++) sendStr[i + 1] = sendTab[i].getName() + '=' + sendTab[i].getValue();
            CATICookieFilter filterExit = CATCookieFilterManager.getCookieFilterExit();
            if (filterExit != null) sendStr = filterExit.filterCookies(sendStr);
            // A length of 1 means only the leading marker is left, so no Cookie header is built.
            if (sendStr.Length > 1) {
                System.Text.StringBuilder header = new System.Text.StringBuilder();
                header.Append("Cookie: ");
                for (int j = 1; j < sendStr.Length; j++) {
                    if (j > 1) header.Append("; ");
                    // Anything from a ';' onward in an entry is dropped, so "a=1; path=/" is sent
                    // as "a=1".
                    int k = sendStr[j].IndexOf(';');
                    if (k != -1)
                        header.Append(sendStr[j].Substring(0, (k) - (0)));
                    else
                        header.Append(sendStr[j]);
                }

                size = 2;
                System.String[] result = new System.String[size];
                result[0] = header.ToString();
                result[1] = COOKIE2;
                return result;
            }

            size = 1;
            System.String[] resultCookies = new System.String[size];
            resultCookies[0] = COOKIE2;
            return resultCookies;
        }

        /// <summary>
        /// A stable merge sort runs on a clone used as scratch space, so cookies with equal paths
        /// keep their list order.
        /// </summary>
        private static void sort(CATCookie[] a) {
            CATCookie[] aux = (CATCookie[]) a.Clone();
            sort(aux, a, 0, a.Length);
        }
        private static void sort(CATCookie[] src, CATCookie[] dest, int low, int high) {
            int length = high - low;
            // Ranges shorter than 7 are sorted by insertion directly in dest.
            if (length < 7) {
                for (int i = low; i < high; i++) for (int j = i; j > low && compare(dest[j - 1], dest[j]) > 0; j += -1) swap(dest, j, j - 1);
                return;
            }

            int mid = (low + high) / 2;
            sort(dest, src, low, mid);
            sort(dest, src, mid, high);
            // If the two halves are already in order, the merge is skipped and the range is copied
            // across.
            if (compare(src[mid - 1], src[mid]) <= 0) {
                System.Array.Copy(src, low, dest, low, length);
                return;
            }

            // Taking from the left half on ties (compare <= 0) keeps the sort stable.
            for (int i = low, p = low, q = mid; i < high; i++) {
                if (q >= high || p < mid && compare(src[p], src[q]) <= 0)
                    dest[i] = src[p++];
                else
                    dest[i] = src[q++];
            }
        }

        private static int compare(CATCookie o1, CATCookie o2) {
            // Negating the ordinal comparison gives descending path order.
            return -System.String.CompareOrdinal(o1.getPath(), o2.getPath());
        }

        private static void swap(System.Object[] x, int a, int b) {
            System.Object t = x[a];
            x[a] = x[b];
            x[b] = t;
        }

        /// <summary>
        /// Returns an empty store and installs it as the current one. This object is left
        /// unchanged, so code holding it still sees the old cookies.
        /// </summary>
        public virtual CATClientCookies clearCookies() {
            CATClientCookies res = new CATClientCookies();
            if (CATUtilities.isInServer())
                CATSession.getCurrentSession().setProperty(CLIENTCOOKIES, res);
            else
                _instance = res;
            return res;
        }

        public CATClientCookies() {
            _cookies = new System.Collections.ArrayList();
        }
    }
}
