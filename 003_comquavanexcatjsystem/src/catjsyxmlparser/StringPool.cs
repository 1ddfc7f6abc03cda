using System;

namespace com.quavanex.catjsystem.catjsyxmlparser
{
	/// <summary> Implements a string pool for fast comparison behavior.</summary>
	public class StringPool
	{
		
		/// <summary> Hashtable buckets.</summary>
		[com.ms.vjsharp.cor.JavaFlagsAttribute(12)]
		public static StringPool.Entry[] fBuckets = new StringPool.Entry[TABLE_SIZE];
		
		/// <summary> Returns the unique symbol for the specified string.</summary>
		/// <param name="str">String to add.
		/// </param>
		
		public static System.String addString(System.String str)
		{
			// Equal texts always come back as the same interned instance, so pooled names can be
			// compared by reference. Null gives null.
			if ((System.Object) str == null)
				return null;
			
			// search for identical string
			int bucket = StringPool.hash(str) % StringPool.TABLE_SIZE;
			int length = str.Length;
			// Both addString overloads rely on the two hash overloads agreeing for the same
			// characters. If they differed, one text would get two entries in different buckets.
			for (StringPool.Entry entry = StringPool.fBuckets[bucket]; entry != null; entry = entry.@next)
			{
				if (length == entry.characters.Length)
				{
					bool matches = true;
					for (int i = 0; i < length; i++)
					{
						if (System.Convert.ToChar(str[i]) != entry.characters[i])
						{
							matches = false;
							break;
						}
					}
					if (matches)
						return entry.symbol;
				}
			}
			
			
			// create new entry and add to string table
			StringPool.Entry newEntry = new StringPool.Entry(str, StringPool.fBuckets[bucket]);
			// New entries go at the head of the bucket's chain. Nothing is ever removed, so the
			// pool only grows and is shared by every caller.
			StringPool.fBuckets[bucket] = newEntry;
			return newEntry.symbol;
		}
		
		/// <summary> Returns the unique symbol for the specified string.</summary>
		/// <param name="buffer">Character buffer containing symbol to add.
		/// </param>
		/// <param name="offset">Buffer offset.
		/// </param>
		/// <param name="length">Symbol length.
		/// </param>
		
		public static System.String addString(char[] buffer, int offset, int length)
		{
			
			// search for identical string
			int bucket = StringPool.hash(buffer, offset, length) % StringPool.TABLE_SIZE;
			// There is no null check in this overload: buffer must be non-null and offset to
			// offset + length - 1 must lie inside it.
			for (StringPool.Entry entry = StringPool.fBuckets[bucket]; entry != null; entry = entry.@next)
			{
				if (length == entry.characters.Length)
				{
					bool matches = true;
					for (int i = 0; i < length; i++) 
					{
						if (buffer[offset + i] != entry.characters[i])
						{
							matches = false;
							break;
						}
					}
					if (matches)
						return entry.symbol;
				}
			}
			
			
			// create new entry and add to string table
			StringPool.Entry newEntry = new StringPool.Entry(buffer, offset, length, StringPool.fBuckets[bucket]);
			StringPool.fBuckets[bucket] = newEntry;
			return newEntry.symbol;
		}
		
		/// <summary> Hashes a string.</summary>
		/// <param name="str">String to hash.
		/// </param>
		/// <returns> the hash value of the string, between 0 and Integer.MAX_VALUE
		/// inclusive.
		/// </returns>
		[com.ms.vjsharp.cor.JavaFlagsAttribute(8)]
		public static int hash(System.String str)
		{
			int code = 0;
			int length = str.Length;
			for (int i = 0; i < length; i++)
			{
				// In the default unchecked context the multiplication wraps for long strings. The
				// mask clears the sign bit so the modulo by TABLE_SIZE is never negative. Example:
				// "ab" gives 97 * 31 + 98 = 3105, which lands in bucket 3105 % 101 = 75.
				code = code * 31 + System.Convert.ToChar(str[i]);
			}
			return code & 0x7FFFFFFF;
		}
		
		/// <summary> Hashes a string.</summary>
		/// <param name="buffer">Character buffer containing string to hash.
		/// </param>
		/// <param name="offset">Buffer offset.
		/// </param>
		/// <param name="length">String length.
		/// </param>
		/// <returns> the hash value of the string, between 0 and Integer.MAX_VALUE
		/// inclusive.
		/// </returns>
		[com.ms.vjsharp.cor.JavaFlagsAttribute(8)]
		public static int hash(char[] buffer, int offset, int length)
		{
			int code = 0;
			for (int i = 0; i < length; i++)
			{
				// This is the same formula as hash(String), character for character, so both
				// overloads pick the same bucket.
				code = code * 31 + buffer[offset++];
			}
			return code & 0x7FFFFFFF;
		}
		
		public StringPool()
		{
		}
		
		/// <summary>
		/// renvoie un clone
		/// </summary>
		
		public virtual System.Object  MemberwiseClone()
		{
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			System.Object newobj = base.MemberwiseClone();
			return newobj;
		}
		/// <summary>
		/// renvoie une chaine qui represente l'objet
		/// </summary>
		
		public override System.String ToString()
		{
			System.String str = com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
			return str;
		}

		/// <summary> Tables entry.</summary>

		[com.ms.vjsharp.cor.JavaFlagsAttribute(56)]
		public sealed class Entry
		{
			/// <summary> Symbol.</summary>
			public System.String symbol;
			
			/// <summary> Characters.</summary>
			public char[] characters;
			
			/// <summary> Next entry.</summary>
			public StringPool.Entry next;
			
			/// <summary> Constructs an entry from the specified symbol and next
			/// entry reference.
			/// 
			/// 
			/// </summary>
			public Entry(System.String symbol, StringPool.Entry next)
			{
				this.symbol = System.String.Intern(symbol);
				char[] tmpChars = new char[symbol.Length];
				symbol.CopyTo(0, tmpChars, 0, tmpChars.Length);
				this.characters = tmpChars;
				this.next = next;
			}
			
			/// <summary> Constructs an entry from the specified characters and
			/// next entry reference.
			/// 
			/// </summary>
			public Entry(char[] ch, int offset, int length, StringPool.Entry next)
			{
				// The characters are copied, so the caller may reuse or change its buffer after
				// the call.
				char[] tmpChars = new char[length];
				System.Array.Copy(ch, offset, tmpChars, 0, length);
				this.characters = tmpChars;
				this.symbol = System.String.Intern(new System.String(characters));
				this.next = next;
			}

			[com.ms.vjsharp.cor.JavaFlagsAttribute(4227077)]			
			public System.Object MemberwiseClone()
			{
				com.ms.vjsharp.lang.ObjectImpl.clone(this);
				System.Object newobj = base.MemberwiseClone();
				return newobj;
			}
			
			[com.ms.vjsharp.cor.JavaFlagsAttribute(4227073)]			
			public override System.String ToString()
			{
				System.String str = com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
				return str;
			}
		} // class Entry
		
		/// <summary>
		/// 0x65 is 101 buckets; every hash value is reduced modulo this.
		/// </summary>
		[com.ms.vjsharp.cor.JavaFlagsAttribute(28)]
		public const int TABLE_SIZE = 0x65;
	} // class StringPool
}
