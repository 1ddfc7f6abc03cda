/*
 * Keeps a list of entries, each pairing the ID string of a CATSecurityID with a CATSecurityToken,
 * and answers whether an ID, or any ancestor reached through getParents, is paired with a given
 * token. Every method matches an entry by string equality on the ID and by == on the token. add
 * skips a pair that is already present, and remove drops the first match. stream and unstream
 * write and read the list as a count followed by length-prefixed byte strings for the ID and the
 * token's name; unstream replaces the current entries and looks each token up again by name.
 */
using System;
namespace com.quavanex.catjsystem
{
	public class CATACL
	{
		/// <summary>
		/// Holds CATACL.Entry objects in insertion order, and every method scans it linearly.
		/// </summary>
		private java.util.Vector _acl;
		
		public CATACL() {
		    _acl = new java.util.Vector(); 
		    }
		
		/// <summary>
		/// Checks the entries for the ID itself first, then recurses into each parent, so a token
		/// granted to an ancestor at any height authorizes its descendants. Example: with only
		/// (group, T) stored and user's parents yielding group, isAuthorized(user, T) fails the
		/// direct scan and succeeds in the recursive call for group. A null ID or a null parent
		/// enumeration gives false.
		/// </summary>
		public virtual bool isAuthorized(CATSecurityID iSID, CATSecurityToken iST) {
		    if (iSID == null) return false;
		    for (int i = 0; i < _acl.size(); i++) 
		    {
		        CATACL.Entry entry = (CATACL.Entry) _acl.elementAt(i);
		        if (com.ms.vjsharp.lang.StringImpl.equals(entry._sid, iSID.getID()) && entry._st == iST) return true;
		    }

		    java.util.Enumeration parents = iSID.getParents();
		    if (parents == null) return false;
		    while (parents.hasMoreElements()) 
		    {
		        CATSecurityID parentSID = (CATSecurityID) parents.nextElement();
		        if (isAuthorized(parentSID, iST)) return true;
		    }
		    return false;
		    }
		
		/// <summary>
		/// Returns without change when the same ID string and token are already stored, so a
		/// repeated grant leaves one entry.
		/// </summary>
		public virtual void add(CATSecurityID iSID, CATSecurityToken iST) {
		    for (int i = 0; i < _acl.size(); i++) 
		    {
		        CATACL.Entry entry = (CATACL.Entry) _acl.elementAt(i);
		        if (com.ms.vjsharp.lang.StringImpl.equals(entry._sid, iSID.getID()) && entry._st == iST) return;
		    }
		    // Only the ID's string is stored, not the CATSecurityID object.
		    _acl.addElement(new CATACL.Entry(this, iSID.getID(), iST));
		    }
		
		/// <summary>
		/// Removes only the first matching entry; removing an absent pair does nothing.
		/// </summary>
		public virtual void remove(CATSecurityID iSID, CATSecurityToken iST) {
		    for (int i = 0; i < _acl.size(); i++) 
		    {
		        CATACL.Entry entry = (CATACL.Entry) _acl.elementAt(i);
		        if (com.ms.vjsharp.lang.StringImpl.equals(entry._sid, iSID.getID()) && entry._st == iST) 
		        {
		            _acl.removeElementAt(i);
		            return;
		        }
		    }
		    }
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public virtual void stream(java.io.OutputStream iStream) {
		    // OutputStream.write(int) writes one byte, the low eight bits of its argument, so the
		    // count and each length take one byte apiece.
		    iStream.write(_acl.size());
		    for (int i = 0; i < _acl.size(); i++) 
		    {
		        CATACL.Entry entry = (CATACL.Entry) _acl.elementAt(i);
		        SByte[] sidBytes = com.ms.vjsharp.lang.StringImpl.getBytes(entry._sid);
		        iStream.write(sidBytes.Length);
		        iStream.write(sidBytes);
		        // The token is written by its name, which unstream passes to CATSecurityToken.get.
		        sidBytes = com.ms.vjsharp.lang.StringImpl.getBytes(entry._st.getName());
		        iStream.write(sidBytes.Length);
		        iStream.write(sidBytes);
		    }
		    }
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public virtual void unstream(java.io.InputStream iStream) {
		    // Reads the one-byte count written by stream, then empties the list before refilling
		    // it, so the result holds only the streamed entries.
		    int count = iStream.read();
		    _acl.removeAllElements();
		    for (int i = 0; i < count; i++) {
		        int byteCount = iStream.read();
		        SByte[] sidBytes = new SByte[byteCount];
		        int n = 0;
		        // A read may return fewer bytes than asked, so this loops until byteCount bytes
		        // are in, and a return of zero or less raises IOException. Example: with byteCount
		        // 5 and reads of 3 then 2, n goes to 3 then 5 and the loop stops.
		        while (n < byteCount) {
		            int l = iStream.read(sidBytes, n, byteCount - n);
		            n += l;
		            if (l <= 0) throw new java.io.IOException();
		        }
		        string sid = com.ms.vjsharp.lang.StringImpl.createString(sidBytes);
		        byteCount = iStream.read();
		        SByte[] tokenName = new SByte[byteCount];
		        n = 0;
		        while (n < byteCount) {
		            int l = iStream.read(tokenName, n, byteCount - n);
		            n += l;
		            if (l <= 0) throw new java.io.IOException();
		        }
		        CATSecurityToken token = CATSecurityToken.get(com.ms.vjsharp.lang.StringImpl.createString(tokenName));
		        _acl.addElement(new CATACL.Entry(this, sid, token));
		    }
		    }
		
		/// <summary>
		/// Vector.elements enumerates the live list, so add, remove or unstream during iteration
		/// change what it yields.
		/// </summary>
		public virtual java.util.Enumeration getEntries() {
		    return _acl.elements();
		}

		[com.ms.vjsharp.cor.JavaFlags(4227077)]
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		public virtual object MemberwiseClone() {
		    com.ms.vjsharp.lang.ObjectImpl.clone(this);
		    return base.MemberwiseClone();
		}

		[com.ms.vjsharp.cor.JavaFlags(4227073)]
		public override string ToString() {
		    return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
		}
		
		[com.ms.vjsharp.cor.JavaFlags(33)]
		[com.ms.vjsharp.cor.InnerAttribute]
		public class Entry
		{
			public string _sid;
			public CATSecurityToken _st;
			[com.ms.vjsharp.cor.JavaFlags(32770)]
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			private CATACL _outer;
	
			/// <summary>
			/// An Entry needs an enclosing CATACL, and a null one throws before the fields are set.
			/// </summary>
			public Entry(CATACL _parent, string iSID, CATSecurityToken iST) {
			    _outer = _parent;
			    if (_parent == null)
			        throw new System.NullReferenceException();
			    _sid = iSID; _st = iST; }

			[com.ms.vjsharp.cor.JavaFlags(4227077)]
			[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
			public virtual object MemberwiseClone() {
			    com.ms.vjsharp.lang.ObjectImpl.clone(this);
			    return base.MemberwiseClone();
			}

			[com.ms.vjsharp.cor.JavaFlags(4227073)]
			public override string ToString() {
			    return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
			}
		}
	}
}
