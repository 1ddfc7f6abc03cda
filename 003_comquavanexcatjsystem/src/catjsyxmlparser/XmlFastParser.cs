/*
 * Reads XML from a Reader in one forward pass and reports SAX-style events to an ISaxParser client
 * without building a tree. Each static extract call makes a fresh instance, and parse splits the
 * buffer at '<' and '>' into text runs and markup. processTag sorts markup into skipped
 * declarations and comments, end tags and start tags. Start tags go through the attribute methods
 * and processQName, which resolve prefixes against the mapping arrays that processNamespace grows
 * and cleanPrefix shrinks. Per-depth caches keep each open element's names for its end tag.
 */
namespace com.quavanex.catjsystem.catjsyxmlparser {
	public partial class XmlFastParser {
		public static void extract(com.quavanex.catjsystem.catjsyxmlparser.ISaxParser client, java.io.File file) {
			java.io.Reader rdr = new java.io.InputStreamReader((java.io.InputStream)new java.io.FileInputStream(file),"UTF8");
			new XmlFastParser(client).parse(rdr);
			rdr.close();
		}
		public static void extract(com.quavanex.catjsystem.catjsyxmlparser.ISaxParser client, string xml) {
			java.io.Reader rdr = new java.io.StringReader(xml);
			new XmlFastParser(client).parse(rdr);
			rdr.close();
		}
		public static void extract(com.quavanex.catjsystem.catjsyxmlparser.ISaxParser client,char[] ch, int len) {
			java.io.Reader rdr = new java.io.CharArrayReader(ch, 0, len);
			new XmlFastParser(client).parse(rdr);
			rdr.close();
		}
		/// <summary>
		/// Unlike the other overloads, this one leaves the reader open; the caller owns it.
		/// </summary>
		public static void extract(com.quavanex.catjsystem.catjsyxmlparser.ISaxParser client, java.io.Reader rdr) {
			new com.quavanex.catjsystem.catjsyxmlparser.XmlFastParser(client).parse(rdr);
		}
		private XmlFastParser(com.quavanex.catjsystem.catjsyxmlparser.ISaxParser client) {
			buffer = new char[BUFLENGTH];
			attrs = new com.quavanex.catjsystem.catjsyxmlparser.ParserAttributes();
			cUri = new string[CACHEDEPTH];
			cLocalName = new string[CACHEDEPTH];
			cQName = new string[CACHEDEPTH];
			bEnd = false;
			curdepth = -1;
			this.client = client;
			this._isNamespaceAware = client.isNamespaceAware();
		}
		/// <summary>
		/// start marks the first character not yet reported, and index scans ahead of it. When a
		/// scan runs out of data, the tail from start moves to the front and more is read behind
		/// it, so text or a tag split across reads is seen whole.
		/// </summary>
		public virtual void parse(java.io.Reader rdr) {
			int start = 0;
			bool inQuote = false;
			char quote = '\u0000';
			if(com.quavanex.catjsystem.catjsyxmlparser.XmlFastParser.mon.isTracing(14)) com.quavanex.catjsystem.catjsyxmlparser.XmlFastParser.mon.traceText("XmlParser startDocument");
			client.startDocument();
			int count = rdr.read(buffer);
			if(count == -1) return;
			int index = 0;
			while(true) {
				for(;index < count;index++) if(buffer[index] == '<') break;
				if(index == count) {
					int remaining = count - start;
					// With the 8192-char buffer, a 5000-char tail is over half, so it goes to a
					// new 16384-char buffer; a 3000-char tail just shifts down.
					if(remaining > buffer.Length / 2) {
						char[] oldBuffer = buffer;
						buffer = new char[oldBuffer.Length * 2];
						java.lang.System.arraycopy(oldBuffer,start,buffer,0,remaining);
					}
					else if(remaining > 0) java.lang.System.arraycopy(buffer,start,buffer,0,remaining);
					int read = rdr.read(buffer,remaining,buffer.Length - remaining);
					if(read == -1) {
						if(com.quavanex.catjsystem.catjsyxmlparser.XmlFastParser.mon.isTracing(14)) com.quavanex.catjsystem.catjsyxmlparser.XmlFastParser.mon.traceText("XmlParser endDocument");
						client.endDocument();
						return;
					}
					index = remaining;
					count = (remaining + read);
					start = 0;
				}
				else {
					if(index - start > 0) {
						bool hasEntity = false;
						// Text containing '&' is decoded into a new array. Other text is passed as
						// a slice of the shared buffer, which later reads overwrite.
						for(int i = start;i < index;i++) if(buffer[i] == '&') {
							processCharacters(start,index);
							hasEntity = true;
							break;
						}
						if(!hasEntity) {
							if(com.quavanex.catjsystem.catjsyxmlparser.XmlFastParser.mon.isTracing(14)) com.quavanex.catjsystem.catjsyxmlparser.XmlFastParser.mon.traceText("XmlParser characters ch=" + new string(buffer,start,index - start));
							client.characters(buffer,start,index - start);
						}
					}
					start = (index = index + 1);
					while(true) {
						for(;index < count;index++) {
							char c = buffer[index];
							if(inQuote) {
								if(c == quote) inQuote = false;
							}
							else {
								if(c == '>') break;
								// Quote tracking keeps a '>' inside an attribute value from ending
								// the tag. Markup starting with '!' ignores quotes, so an
								// apostrophe in a comment cannot hide its end.
								if((c == '"' || c == '\'') && buffer[start] != '!') {
									inQuote = true;
									quote = c;
								}
							}
						}
						if(index == count) {
							int remaining = count - start;
							if(remaining > buffer.Length / 2) {
								char[] oldBuffer = buffer;
								buffer = new char[oldBuffer.Length * 2];
								java.lang.System.arraycopy(oldBuffer,start,buffer,0,remaining);
							}
							else if(remaining > 0) java.lang.System.arraycopy(buffer,start,buffer,0,remaining);
							int read = rdr.read(buffer,remaining,buffer.Length - remaining);
							if(read == -1) throw new java.io.EOFException();
							index = remaining;
							count = (remaining + read);
							start = 0;
						}
						else {
							// processTag returns false only for a comment whose '>' lacks a
							// preceding '--'. The scan then resumes past that '>' from the same
							// start, so '<!-- a > b -->' is one comment.
							if(processTag(start,index)) {
								start = (index = index + 1);
								break;
							}
							index++;
						}
					}
				}
			}
		}
		/// <summary>
		/// deb is the index just after '&lt;' and end is the index of '&gt;'. The method returns
		/// true once the markup is finished with.
		/// </summary>
		private bool processTag(int deb,int end) {
			char[] buffer = this.buffer;
			switch(buffer[deb]) {
			case '?' :
				return true;
			case '!' :
				// Markup starting with '!' but not '!--', such as a DOCTYPE or CDATA section, is
				// skipped without events. Markup shorter than '!----' is also taken as finished.
				if(end - deb < 5) return true;
				if(buffer[deb + 1] != '-' || buffer[deb + 2] != '-') return true;
				if(buffer[end - 2] != '-' || buffer[end - 1] != '-') return false;
				return true;
			case '/' :
				// The end tag's own text is not read: the names cached at this depth are reported
				// instead. cleanPrefix runs before curdepth drops, so it removes the mappings
				// declared on this element.
				if(com.quavanex.catjsystem.catjsyxmlparser.XmlFastParser.mon.isTracing(14)) com.quavanex.catjsystem.catjsyxmlparser.XmlFastParser.mon.traceText("XmlParser endElement uri=" + cUri[curdepth] + " localName=" + cLocalName[curdepth] + " qName=" + cQName[curdepth]);
				client.endElement(cUri[curdepth],cLocalName[curdepth],cQName[curdepth]);
				cleanPrefix();
				curdepth--;
				return true;
			default :
				// Depth rises before attributes are read, so this tag's namespace declarations are
				// recorded at its own depth.
				curdepth++;
				// A trailing '/' marks an empty element, which gets endElement right after
				// startElement.
				if(buffer[end - 1] == '/') {
					end--;
					bEnd = true;
				}
				else bEnd = false;
				attrs.clear();
				// The first character at or below space ends the tag name. The rest is parsed as
				// attributes, and end is cut back so processQName sees only the name.
				for(int i = deb;i < end;i++) if(buffer[i] <= 32) {
					extractAttributes(i + 1,end);
					end = i;
					break;
				}
				processQName(deb,end);
				if(com.quavanex.catjsystem.catjsyxmlparser.XmlFastParser.mon.isTracing(14)) com.quavanex.catjsystem.catjsyxmlparser.XmlFastParser.mon.traceText("XmlParser startElement uri=" + sUri + " localName=" + sLocalName + " qName=" + sQName + " " + attrs);
				client.startElement(sUri,sLocalName,sQName,attrs);
				if(bEnd) {
					if(com.quavanex.catjsystem.catjsyxmlparser.XmlFastParser.mon.isTracing(14)) com.quavanex.catjsystem.catjsyxmlparser.XmlFastParser.mon.traceText("XmlParser endElement uri=" + sUri + " localName=" + sLocalName + " qName=" + sQName);
					client.endElement(sUri,sLocalName,sQName);
					cleanPrefix();
					curdepth--;
				}
				return true;
			}
		}
		/// <summary>
		/// Reports buffer[deb] to buffer[end - 1] as one characters call, with the entities
		/// replaced by their characters.
		/// </summary>
		private void processCharacters(int deb,int end) {
			char[] chars = new char[end - deb];
			int length = com.quavanex.catjsystem.catjsyxmlparser.Util.decodeEntities(buffer,deb,end,chars);
			if(com.quavanex.catjsystem.catjsyxmlparser.XmlFastParser.mon.isTracing(14)) com.quavanex.catjsystem.catjsyxmlparser.XmlFastParser.mon.traceText("XmlParser characters ch=" + new string(chars,0,length));
			client.characters(chars,0,length);
		}
		/// <summary>
		/// A name runs to '=' or whitespace. The value starts at the next non-space character,
		/// which serves as its quote, and ends at the next copy of that character. For a="x", the
		/// name ends at '=', the value spans the quoted "x", and found breaks out of the inner
		/// loops.
		/// </summary>
		private void extractAttributes(int deb,int end) {
			char[] buffer = this.buffer;
			for(int nameStart = deb;nameStart < end;nameStart++) {
				if(buffer[nameStart] <= 32) continue;
				bool found = false;
				for(int nameEnd = nameStart + 1;nameEnd < end && !found;nameEnd++) {
					if(buffer[nameEnd] != '=' && buffer[nameEnd] > 32) continue;
					for(int valueStart = nameEnd + 1;valueStart < end && !found;valueStart++) {
						if(buffer[valueStart] <= 32) continue;
						char quote = buffer[valueStart];
						bool hasEntity = false;
						for(int valueEnd = valueStart + 1;valueEnd < end;valueEnd++) if(buffer[valueEnd] == '&') hasEntity = true;
						else if(buffer[valueEnd] == quote) {
							extractAttributeValuePair(nameStart,nameEnd - nameStart,valueStart,valueEnd + 1 - valueStart,hasEntity);
							nameStart = valueEnd + 1;
							found = true;
							break;
						}
					}
				}
			}
		}
		/// <summary>
		/// iVal and lVal span the value including its quotes. For a="x", lVal is 3, and the plain
		/// path copies the one char between the quotes.
		/// </summary>
		private void extractAttributeValuePair(int iAtt,int lAtt,int iVal,int lVal,bool bamp) {
			char[] buffer = this.buffer;
			string name = com.quavanex.catjsystem.catjsyxmlparser.StringPool.addString(buffer,iAtt,lAtt);
			string value = (bamp) ? com.quavanex.catjsystem.catjsyxmlparser.Util.decodeAttributeValue(buffer,iVal,lVal) : new string(buffer,iVal + 1,lVal - 2);
			// When namespace-aware, names starting with 'xmlns' become mappings and are not
			// reported as attributes.
			if(_isNamespaceAware && lAtt >= LXMLNS && buffer[iAtt] == 'x' && name.StartsWith(XMLNS,System.StringComparison.Ordinal)) {
				processNamespace(name,value);
				return;
			}
			int colon = ((_isNamespaceAware) ? name.IndexOf(':') : -1);
			if(colon == -1) attrs.addAttribute("",name,name,"CDATA",value);
			else {
				// Prefixes are searched innermost first. An unknown prefix gives an empty URI and
				// keeps the whole name as the local name.
				if(prefix != null) for(int i = prefix.Length - 1;i >= 0;i--) {
					string name_ = prefix[i];
					int prefixLength = name_.Length;
					if(prefixLength == colon && name.StartsWith(name_,System.StringComparison.Ordinal)) {
						attrs.addAttribute(uri[i],name.Substring(prefixLength + 1),name,"CDATA",value);
						return;
					}
				}
				attrs.addAttribute("",name,name,"CDATA",value);
			}
		}
		/// <summary>
		/// Runs as the element at curdepth closes. It ends each mapping recorded at that depth,
		/// latest first, then rebuilds the three arrays without those mappings, in declaration
		/// order.
		/// </summary>
		private void cleanPrefix() {
			if(prefix != null) {
				int remaining = prefix.Length;
				for(int i = prefix.Length - 1;i >= 0;i--) if(depth[i] == curdepth) {
					if(com.quavanex.catjsystem.catjsyxmlparser.XmlFastParser.mon.isTracing(14)) com.quavanex.catjsystem.catjsyxmlparser.XmlFastParser.mon.traceText("XmlParser endPrefixMapping prefix=" + prefix[i]);
					client.endPrefixMapping(prefix[i]);
					// Removing a default mapping restores the nearest earlier default still
					// present, or null.
					if(prefix[i].Length == 0) {
						defaultUri = null;
						for(int j = i - 1;j >= 0;j--) if(prefix[j] != null && prefix[j].Length == 0) {
							defaultUri = uri[j];
							break;
						}
					}
					prefix[i] = null;
					remaining--;
				}
				if(remaining != prefix.Length) {
					System.Array.Clear(cQName,curdepth,cQName.Length - curdepth);
					string[] prx_ = prefix;
					string[] uri_ = uri;
					int[] depth_ = depth;
					prefix = new string[remaining];
					uri = new string[remaining];
					depth = new int[remaining];
					int target = 0;
					for(int i = 0;i < prx_.Length;i++) if(prx_[i] != null) {
						prefix[target] = prx_[i];
						uri[target] = uri_[i];
						depth[target] = depth_[i];
						target++;
					}
				}
				else if(remaining == 0) {
					prefix = null;
					uri = null;
					depth = null;
				}
			}
		}
		/// <summary>
		/// Appends one mapping: 'xmlns' alone declares the default prefix "", and 'xmlns:p'
		/// declares p, with the colon skipped. The arrays grow by exactly one per declaration.
		/// </summary>
		private void processNamespace(string name,string value) {
			if(prefix == null) {
				prefix = new string[1];
				uri = new string[1];
				depth = new int[1];
			}
			else {
				string[] prx_ = prefix;
				string[] uri_ = uri;
				int[] depth_ = depth;
				prefix = new string[prx_.Length + 1];
				uri = new string[uri_.Length + 1];
				depth = new int[depth_.Length + 1];
				java.lang.System.arraycopy(prx_,0,prefix,0,prx_.Length);
				java.lang.System.arraycopy(uri_,0,uri,0,uri_.Length);
				java.lang.System.arraycopy(depth_,0,depth,0,depth_.Length);
			}
			int idx = prefix.Length - 1;
			if(name.Length == LXMLNS) prefix[idx] = "";
			else prefix[idx] = name.Substring(LXMLNS + 1);
			uri[idx] = value;
			if(prefix[idx].Length == 0) defaultUri = value;
			depth[idx] = curdepth;
			// Drops cached names from this element's depth down, so they are resolved again with
			// the new mapping.
			System.Array.Clear(cQName,curdepth,cQName.Length - curdepth);
			if(com.quavanex.catjsystem.catjsyxmlparser.XmlFastParser.mon.isTracing(14)) com.quavanex.catjsystem.catjsyxmlparser.XmlFastParser.mon.traceText("XmlParser startPrefixMapping prefix=" + prefix[idx] + " uri=" + uri[idx]);
			client.startPrefixMapping(prefix[idx],uri[idx]);
		}
		/// <summary>
		/// Resolves the name in buffer[deb..end) into sUri, sLocalName and sQName, and stores them
		/// at curdepth.
		/// </summary>
		private void processQName(int deb,int end) {
			char[] buffer = this.buffer;
			// The caches start at CACHEDEPTH entries and double when full, from 20 to 40 when
			// curdepth reaches 20.
			if(curdepth == cUri.Length) {
				string[] cUri_ = cUri;
				string[] cLocalName_ = cLocalName;
				string[] cQName_ = cQName;
				int newLength = (cUri.Length * 2);
				cUri = new string[newLength];
				cLocalName = new string[newLength];
				cQName = new string[newLength];
				java.lang.System.arraycopy(cUri_,0,cUri,0,curdepth);
				java.lang.System.arraycopy(cLocalName_,0,cLocalName,0,curdepth);
				java.lang.System.arraycopy(cQName_,0,cQName,0,curdepth);
			}
			string qName_ = cQName[curdepth];
			// Cache hit: the same qName as the last element at this depth gives back its earlier
			// resolution. Declaring or ending a mapping clears the cache from that depth down.
			if(qName_ != null && qName_.Length == end - deb) {
				bool same = true;
				int pos = 0;
				for(int i = deb;i < end;i++) if(buffer[i] != qName_[pos++]) {
					same = false;
					break;
				}
				if(same) {
					sUri = cUri[curdepth];
					sLocalName = cLocalName[curdepth];
					sQName = cQName[curdepth];
					return;
				}
			}
			sUri = "";
			sLocalName = com.quavanex.catjsystem.catjsyxmlparser.StringPool.addString(buffer,deb,end - deb);
			sQName = sLocalName;
			// prefix is only filled for a namespace-aware client; otherwise the raw name is
			// reported with an empty URI.
			if(prefix != null) {
				int prefixLength = -1;
				for(int i = deb;i < end;i++) if(buffer[i] == ':') {
					prefixLength = i - deb;
					break;
				}
				if(prefixLength == -1) {
					if(defaultUri != null) sUri = defaultUri;
				}
				else {
					// The last matching prefix in the array wins. When a prefix is declared again
					// at a deeper level, the inner URI is returned.
					for(int i = prefix.Length - 1;i >= 0;i--) {
						string prefix_ = prefix[i];
						int plen = prefix_.Length;
						if(plen == prefixLength && sQName.StartsWith(prefix_,System.StringComparison.Ordinal)) {
							sLocalName = sQName.Substring(plen + 1);
							sUri = uri[i];
							break;
						}
					}
				}
			}
			// An unmatched prefix leaves the whole qName as the local name with an empty URI, and
			// that result is cached too.
			cUri[curdepth] = sUri;
			cLocalName[curdepth] = sLocalName;
			cQName[curdepth] = sQName;
		}
		/// <summary>
		/// Level 14 is checked before each trace string is built, so untraced parses skip the
		/// concatenation.
		/// </summary>
		private static com.quavanex.catjsystem.catjsymonitor.CATIMonitor mon = com.quavanex.catjsystem.catjsymonitor.CATMonitorManager.get("com.quavanex.catjsystem.catjsyxmlparser.XmlFastParser");
		private const string XMLNS = "xmlns";
		private static readonly int LXMLNS = XmlFastParser.XMLNS.Length;
		private const string BLANKURI = "";
		private const int CACHEDEPTH = 20;
		private const int BUFLENGTH = 8192;
		private com.quavanex.catjsystem.catjsyxmlparser.ISaxParser client;
		private char[] buffer;
		/// <summary>
		/// Parallel arrays of in-scope mappings in declaration order; depth holds the declaring
		/// element's depth. All three stay null until the first declaration.
		/// </summary>
		private string[] prefix;
		private string[] uri;
		private int[] depth;
		private string defaultUri;
		private com.quavanex.catjsystem.catjsyxmlparser.ParserAttributes attrs;
		private string sUri;
		private string sLocalName;
		private string sQName;
		/// <summary>
		/// Each open element's resolved names, reused when the next element at that depth has the
		/// same qName.
		/// </summary>
		private string[] cUri;
		private string[] cLocalName;
		private string[] cQName;
		private bool bEnd;
		private int curdepth;
		private bool _isNamespaceAware;
	}
}
