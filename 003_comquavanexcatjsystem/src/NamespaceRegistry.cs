using com.ms.vjsharp;

namespace com.quavanex.catjsystem {
// $PackageUnique
// $CATPackageVersion = $5.11.0

public class NamespaceRegistry {

	private java.util.Hashtable _uriToEntryMap;
	/// <summary>
	/// The standard prefix map and the counter are shared by all registries, while the URI entries
	/// belong to each instance.
	/// </summary>
	private static java.util.Hashtable _stdUriToPrefixMap;
	private static int _nsCount;

	/// <summary>
	/// The namespaces written by the replica and the schemas keep their usual prefixes.
	/// </summary>
	static NamespaceRegistry() {
		_stdUriToPrefixMap = new java.util.Hashtable();
		_stdUriToPrefixMap.put("http://www.w3.org/2001/XMLSchema", "xs");
		_stdUriToPrefixMap.put("http://www.w3.org/2001/XMLSchema-instance", "xsi");
		_stdUriToPrefixMap.put("urn:com:quavanex:plmdataset-properties", "ds");
	}

	public NamespaceRegistry() {
		this._uriToEntryMap = new java.util.Hashtable();
	}

	public virtual Reference referenceNamespace(string uri) {
		var entry = this._uriToEntryMap.get(uri) as Reference;
		if (entry == null) {
			entry = new Reference(this);
			// Known URIs keep their standard prefix; others get "ns" plus the shared counter, for
			// example ns1, ns2.
			entry._prefix = (string)_stdUriToPrefixMap.get(uri);
			if( entry._prefix == null) {
				_nsCount++;
				entry._prefix = "ns" + _nsCount;
			}
			this._uriToEntryMap.put(uri, entry);
		}
		// Each call adds a reference, so every referenceNamespace must be matched by one
		// dereferenceNamespace.
		entry._refCount++;
		return entry;
	}

	public virtual void dereferenceNamespace(string uri) {
		var lEntry = this._uriToEntryMap.get(uri) as Reference;
		// The URI must have been referenced before; for an unknown URI the entry is null.
		lEntry._refCount--;
		if(lEntry._refCount == 0 ) {
			this._uriToEntryMap.remove(uri);
			// Only the most recently issued prefix is returned to the shared counter, so a later URI
			// never receives a prefix still held by another live entry.
			if (!_stdUriToPrefixMap.containsKey(uri) && ("ns" + _nsCount).Equals(lEntry._prefix))
			   _nsCount--;
		}

	}

	public virtual int getReferencedNamespaceCount() {
		return this._uriToEntryMap.size();
	}

	public class Reference {
		public string _prefix;
		public int _refCount;
		private NamespaceRegistry _registry;

		public Reference(NamespaceRegistry iRegistry) {
			_registry = iRegistry;
		}

		public virtual int getRefCount() {
			return _refCount;
		}

		public virtual string getPrefix() {
			return _prefix;
		}
	}

}
}
