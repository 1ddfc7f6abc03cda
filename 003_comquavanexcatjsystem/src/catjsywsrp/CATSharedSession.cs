/*
 * Keeps named attributes for one session id in a java.util.Hashtable. The overloads that take an
 * extra Int32 ignore it and forward to the plain forms, so every scope value reads and writes the
 * same table.
 */
using System;
using com.quavanex.catjsystem.catjsywsrp;
using com.ms.vjsharp.lang;
namespace com.quavanex.catjsystem.catjsywsrp
{
	public class CATSharedSession
	{
		private java.util.Hashtable attributeTable = null;
		private String id = null;

		public CATSharedSession(String id)
		{
			attributeTable = new java.util.Hashtable();
			this.id = id;
		}

		public virtual void setAttribute(String key, object value)
		{
			// java.util.Hashtable rejects null keys and values, so a null here throws; an existing
			// key is overwritten.
			attributeTable.put(key, value);
		}

		public virtual object getAttribute(String key)
		{
			// Returns null when the key is absent.
			return attributeTable.get(key);
		}

		public virtual java.util.Enumeration getAttributeNames()
		{
			return attributeTable.keys();
		}

		public virtual void removeAttribute(String arg0)
		{
			attributeTable.remove(arg0);
		}

		public virtual object getAttribute(String arg0, Int32 arg1)
		{
			return getAttribute(arg0);
		}

		public virtual java.util.Enumeration getAttributeNames(Int32 arg0)
		{
			return getAttributeNames();
		}

		public virtual void removeAttribute(String arg0, Int32 arg1)
		{
			removeAttribute(arg0);
		}

		public virtual void setAttribute(String arg0, object arg1, Int32 arg2)
		{
			setAttribute(arg0, arg1);
		}
	}
}
