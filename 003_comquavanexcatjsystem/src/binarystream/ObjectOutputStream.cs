/*
 * Serializes values and object graphs into a tagged, big-endian byte format, optionally deflated,
 * that ObjectInputStream reads back. Bytes collect in a 1024-byte buffer that drain empties into
 * the output whenever the next value would not fit, and finish flushes the rest and closes the
 * output. Strings, classes and Streamable objects get numbers in the order they are first written,
 * kept in an identity hash table made of hash2obj, objectNumber and writtenObject, so a repeat
 * costs only a short reference. The public primitive writers let Streamable objects and extensions
 * write their own fields.
 */
using System;
using com.ms.vjsharp.lang;
using java.lang;
using java.io;
using java.util;
using java.util.zip;
using System.Runtime.InteropServices;

namespace com.quavanex.catjsystem.binarystream
{
	[ComVisible(false)]
	public sealed partial class ObjectOutputStream : ObjectStreamConstants {
		
		private OutputStream output;
		/// <summary>
		/// buf holds bytes not yet written out; count is how many are filled and max is the buffer
		/// length.
		/// </summary>
		private sbyte[] buf;
		private int count;
		private int max;
		
		/// <summary>
		/// Bucket heads, indexed by identity hash: each slot holds the last object number put in
		/// that bucket, or -1 when empty.
		/// </summary>
		private int[] hash2obj;
		/// <summary>
		/// objectNumber[n] links number n to the previous number in the same bucket, and -1 ends
		/// the chain.
		/// </summary>
		private int[] objectNumber;
		/// <summary>
		/// writtenObject[n] is the object that was given number n.
		/// </summary>
		private Object[] writtenObject;
		private int countObject;
		private int hashCapacity;
		
		private IStreamExtension extension;
		
		/// <summary>
		/// Kept so finish can end it; it stays null when compression is off.
		/// </summary>
		private Deflater deflater;
		
		public ObjectOutputStream(OutputStream oStream)
		: this(oStream, null, true) { }

		public ObjectOutputStream(OutputStream oStream, bool bCompress)
		: this(oStream, null, bCompress) { }

		public ObjectOutputStream(OutputStream oStream, IStreamExtension extend)
		: this(oStream, extend, true) { }

		/// <summary>
		/// The marker is written first so the reader can check it; with compression on, it passes
		/// through the deflater like every other byte. Every bucket and link starts at -1, which
		/// means empty.
		/// </summary>
		public ObjectOutputStream(OutputStream oStream, IStreamExtension extend, bool bCompress) {
			this.extension = extend;
			buf = new sbyte[1024];
			count = 0;
			max = buf.Length;
			if (bCompress) {
				deflater = new Deflater(Deflater.BEST_SPEED);
				output = new DeflaterOutputStream(oStream, deflater);
			} else
				output = oStream;
			try {
				write4Bytes(-87105858);
			} catch (IOException e) {
				throw new RuntimeException("invalid stream");
			}
			hash2obj = new int[101];
			// Rehash limit of seven numbers per bucket on average: 101 buckets allow 707 numbers.
			hashCapacity = hash2obj.Length * 7;
			for (int i = 0; i < hash2obj.Length; i++)
				hash2obj[i] = (-1);

			objectNumber = new int[100];
			for (int j = 0; j < objectNumber.Length; j++)
				objectNumber[j] = (-1);

			writtenObject = new Object[100];
			for (int k = 0; k < writtenObject.Length; k++)
				writtenObject[k] = null;

			countObject = 0;
		}
		/// <summary>
		/// A single-byte write drains only when the buffer is full.
		/// </summary>
		public void writeBoolean(bool data)  {
			if (count >= max) drain();
			buf[count++] = (data)? (sbyte) 1 : (sbyte) 0;
		}
		public void writeByte(int data)  {
			if (count >= max) drain();
			buf[count++] = (sbyte) data;
		}
		/// <summary>
		/// Drains first unless both bytes fit, so the writes below stay inside buf; the high byte
		/// goes first.
		/// </summary>
		public void writeShort(int data)  {
			if (count + 2 > max) drain();
			buf[count++] = (sbyte) (data >> 8);
			buf[count++] = (sbyte) data;
		}
		/// <summary>
		/// A char is written as its 16-bit code, the same two bytes as a short.
		/// </summary>
		public void writeChar(int data)  {
			writeShort(data);
		}
		public void writeInt(int data)  {
			write4Bytes(data);
		}
		/// <summary>
		/// High word, then low word: 0x0000000100000002 becomes 00 00 00 01 00 00 00 02.
		/// </summary>
		public void writeLong(long data)  {
			write4Bytes((int) (data >> 32));
			write4Bytes((int) data);
		}
		/// <summary>
		/// Big-endian, as every number of the stream.
		/// </summary>
		public void write4Bytes(int data)  {
			if (count + 4 > max) drain();
			buf[count++] = (sbyte) (data >> 24);
			buf[count++] = (sbyte) (data >> 16);
			buf[count++] = (sbyte) (data >> 8);
			buf[count++] = (sbyte) data;
		}
		/// <summary>
		/// Writes one tag byte and what follows it. Strings, classes and Streamable objects are
		/// numbered in the order they are first written, and written again only as a reference to
		/// that number, so shared and cyclic objects come back shared. Vectors, Hashtables, arrays
		/// and dates are written in full each time. Any other object goes to the extension.
		/// </summary>
		public void writeObject(Object obj)  {
			if (obj == null) {
				writeByte(MKNULL);
				return;
			}
			if (obj is String || obj is Class || obj is Streamable) {
				// Identity, not equality, decides whether an object repeats, so two equal but
				// distinct strings are each written in full.
				int n = getReference(obj);
				if (n != -1) {
					processReference(n);
					return;
				}
			}
			if (obj is String)
				processString((String) obj);
			else if (obj is Integer) {
				writeByte(TYPE_INTEGER);
				writeInt(((Integer) obj).intValue());
			} else if (obj is Long) {
				writeByte(TYPE_LONG);
				writeLong(((Long) obj).longValue());
			} else if (obj is Short) {
				writeByte(TYPE_SHORT);
				writeShort(((Short) obj).shortValue());
			} else if (obj is java.lang.Byte) {
				writeByte(TYPE_BYTE);
				writeByte(((java.lang.Byte) obj).intValue());
			} else if (obj is Float) {
				writeByte(TYPE_FLOAT);
				writeFloat(((Float) obj).floatValue());
			} else if (obj is java.lang.Double) {
				writeByte(TYPE_DOUBLE);
				writeDouble(((java.lang.Double) obj).doubleValue());
			} else if (obj is java.lang.Boolean)
				writeByte(((java.lang.Boolean) obj).booleanValue() ? TYPE_TRUE : TYPE_FALSE);
			else if (obj is Character) {
				writeByte(TYPE_CHAR);
				// A Character is written as the first char of its text form.
				writeChar(StringImpl.charAt(obj.ToString(), 0));
			} else if (obj is Date)
				processDate((Date) obj);
			else if (obj is Vector)
				processVector((Vector) obj);
			else if (obj is Hashtable)
				processHashtable((Hashtable) obj);
			else if (obj is Class)
				processClass((Class) obj);
			else if (ObjectImpl.getClass(obj).isArray())
				processArray(obj);
			else if (obj is Streamable)
				processObject((Streamable) obj);
			else if (extension != null) {
				// The extension writes everything after the custom tag itself; without an
				// extension the object is rejected.
				writeByte(TYPE_CUSTOM);
				extension.writeObject(this, obj);
			} else
				throw new RuntimeException("invalid class " + ObjectImpl.getClass(obj).getName());
		}
		/// <summary>
		/// The low three bits of the tag give how many bytes (1 to 4) hold the object number.
		/// </summary>
		private void processReference(int n)  {
			// For example, number 300 needs two bytes, so the tag carries 2 and 0x01 0x2C follow,
			// high byte first.
			int size = (n < 0x100) ? 1 : (n < 0x10000) ? 2 : (n < 0x1000000) ? 3 : 4;
			writeByte(TYPE_REFERENCE | size);
			for (int i = size - 1; i >= 0; i--)
				writeByte(n >> (8 * i));
		}
		/// <summary>
		/// The length in chars, then each char in modified UTF-8 (one to three bytes).
		/// </summary>
		private void processString(String str)  {
			// Numbered before the tag is written; the reader numbers it right after decoding, and
			// nothing is numbered in between.
			putReference(str);
			writeByte(TYPE_STRING);
			int len = StringImpl.length(str);
			writeInt(len);
			for (int i = 0; i < len; i++) {
				int c = StringImpl.charAt(str, i);
				// Char 0 fails the first test and takes the two-byte form C0 80, so no zero byte
				// stands for a char. Chars from 0x800 up take three bytes, for example 0x20AC as
				// E2 82 AC.
				if (c >= 0x0001 && c <= 0x007F)
					writeByte(c);
				else if (c <= 0x07FF) {
					writeByte(0xC0 | (c >> 6));
					writeByte(0x80 | (c & 0x3F));
				} else {
					writeByte(0xE0 | (c >> 12));
					writeByte(0x80 | ((c >> 6) & 0x3F));
					writeByte(0x80 | (c & 0x3F));
				}
			}
		}
		/// <summary>
		/// The low three bits of the tag keep the kind of date: 0 java.util.Date, 1 java.sql.Date,
		/// 2 java.sql.Time, 3 java.sql.Timestamp; the time in milliseconds follows.
		/// </summary>
		private void processDate(Date d)  {
			// Any Date that is none of the three sql kinds gets 0.
			int kind = (d is java.sql.Timestamp) ? 3 : (d is java.sql.Time) ? 2 : (d is java.sql.Date) ? 1 : 0;
			writeByte(TYPE_DATE | kind);
			writeLong(d.getTime());
		}
		private void processClass(Class cl)  {
			writeByte(TYPE_CLASS);
			// The name goes through writeObject and is numbered, or written as a reference, before
			// the class is numbered; the reader registers them in the same order.
			writeObject(cl.getName());
			putReference(cl);
		}
		/// <summary>
		/// The class comes first and is numbered before the object, as the reader must know the
		/// class to build the object; the object then writes its own fields.
		/// </summary>
		private void processObject(Streamable obj)  {
			writeByte(TYPE_OBJECT);
			// Written through writeObject, so a class already seen costs only a reference.
			writeObject(ObjectImpl.getClass(obj));
			putReference(obj);
			obj.writeObject(this);
		}
		public void writeFloat(float data)  {
			write4Bytes(Float.floatToIntBits(data));
		}
		public void writeDouble(double data)  {
			writeLong(java.lang.Double.doubleToLongBits(data));
		}
		private void processVector(Vector v)  {
			writeByte(TYPE_VECTOR);
			// The elements follow the size in index order.
			int size = v.size();
			writeInt(size);
			for (int i = 0; i < size; i++)
				writeObject(v.elementAt(i));
		}
		private void processHashtable(Hashtable t)  {
			// The entry count comes first, then each key and its value in the table's enumeration
			// order.
			writeByte(TYPE_HASHTABLE);
			int size = t.size();
			writeInt(size);
			Enumeration e = t.keys();
			Object key;
			while (e.hasMoreElements()) {
				key = e.nextElement();
				Object val = t.get(key);
				writeObject(key);
				writeObject(val);
			}
		}
		private void processArray(Object obj)  {
			 // A primitive component gets its own tag and fixed-width elements; any other
			 // component writes its class, the length and each element through writeObject, so
			 // elements can be references.
			 Class cl = ObjectImpl.getClass(obj).getComponentType();
			if (cl.isPrimitive()) {
				if (cl == Integer.TYPE) {
					writeByte(TYPE_ARRAYINTEGER);
					int[] val = (int[])obj;
					int siz = val.Length;
					writeInt(siz);
					for (int i = 0; i < siz; i++)
						writeInt(val[i]);
				} else
				if (cl == java.lang.Byte.TYPE) {
					writeByte(TYPE_ARRAYBYTE);
					sbyte[] val = (sbyte[]) obj;
					int siz = val.Length;
					writeInt(siz);
					for (int i = 0; i < siz; i++)
						writeByte(val[i]);
				} else
				if (cl == Long.TYPE) {
					writeByte(TYPE_ARRAYLONG);
					long[] val = (long[])obj;
					int siz = val.Length;
					writeInt(siz);
					for (int i = 0; i < siz; i++)
						writeLong(val[i]);
				} else
				if (cl == Float.TYPE) {
					writeByte(TYPE_ARRAYFLOAT);
					float[] val = (float[])obj;
					int siz = val.Length;
					writeInt(siz);
					for (int i = 0; i < siz; i++)
						writeFloat(val[i]);
				} else
				if (cl == java.lang.Double.TYPE) {
					writeByte(TYPE_ARRAYDOUBLE);
					double[] val = (double[])obj;
					int siz = val.Length;
					writeInt(siz);
					for (int i = 0; i < siz; i++)
						writeDouble(val[i]);
				} else
				if (cl == Short.TYPE) {
					writeByte(TYPE_ARRAYSHORT);
					short[] val = (short[])obj;
					int siz = val.Length;
					writeInt(siz);
					for (int i = 0; i < siz; i++)
						writeShort(val[i]);
				} else
				if (cl == Character.TYPE) {
					writeByte(TYPE_ARRAYCHAR);
					char[] val = (char[])obj;
					int siz = val.Length;
					writeInt(siz);
					for (int i = 0; i < siz; i++)
						writeChar(val[i]);
				} else
				if (cl == java.lang.Boolean.TYPE) {
					writeByte(TYPE_ARRAYBOOLEAN);
					bool[] val = (bool[])obj;
					int siz = val.Length;
					writeInt(siz);
					for (int i = 0; i < siz; i++)
						writeBoolean(val[i]);
				} else
					throw new RuntimeException("invalid class " + ObjectImpl.getClass(obj).getName());
			}
			else { // Object[]
				writeByte(TYPE_ARRAY);
				writeObject(cl);
				int siz = java.lang.reflect.Array.getLength(obj);
				writeInt(siz);
				for (int i = 0; i < siz; i++)
					writeObject(java.lang.reflect.Array.get(obj,i));
			}
		}

		private void drain()  {
			// Hands the filled part of buf to the output, which deflates it when compression is
			// on, and starts the buffer over.
			output.write(buf, 0, count);
			count = 0;
		}
		public void finish()  {
			// Flushes what is left, finishes the deflated stream so its trailing data is written,
			// and releases the deflater before closing the output and dropping the tables; nothing
			// can be written afterwards.
			if (count > 0) drain();
			if (output is DeflaterOutputStream) {
				((DeflaterOutputStream) output).finish();
				deflater.end();
			}
			output.close();
			deflater = null;
			output = null;
			hash2obj = null;
			objectNumber = null;
			writtenObject = null;
			countObject = 0;
		}
		public int getReference(Object obj) {
			// Masking with int.MaxValue clears the sign bit, so the modulo gives a bucket from 0
			// to length - 1. The chain through objectNumber is then walked, comparing by
			// reference, and -1 is returned if the object has no number.
			int index = (((int)int.MaxValue) & java.lang.System.identityHashCode(obj)) % hash2obj.Length;
			int n = hash2obj[index];
			while (n >= 0) {
				if (writtenObject[n] == obj) return n;
				n = objectNumber[n];
			}
			return -1;
		}
		public void putReference(Object obj) {
			// At an average of seven numbers per bucket the table is rebuilt: 101 buckets become
			// 1001, raising the limit from 707 to 7007, and every numbered object is relinked into
			// its new bucket.
			if (countObject == hashCapacity) {
				hash2obj = new int[(hash2obj.Length - 1) * 10 + 1];
				hashCapacity = hash2obj.Length * 7;
				for (int i = 0; i < hash2obj.Length; i++)
					hash2obj[i] = (-1);
				for (int i = 0; i < countObject; i++) {
					int pointer = (((int)int.MaxValue) & java.lang.System.identityHashCode(writtenObject[i])) % hash2obj.Length;
					objectNumber[i] = hash2obj[pointer];
					hash2obj[pointer] = i;
				}
			}
			// writtenObject and objectNumber double together so every number has a slot in both,
			// and the new links start at -1.
			if (countObject == writtenObject.Length) {
				Object[] tmp = writtenObject;
				writtenObject = new Object[countObject * 2];
				java.lang.System.arraycopy(tmp, 0, writtenObject, 0, countObject);
				int[] map = objectNumber;
				objectNumber = new int[countObject * 2];
				java.lang.System.arraycopy(map, 0, objectNumber, 0, countObject);
				for (int i = countObject; i < countObject * 2; i++)
					objectNumber[i] = (-1);
			}
			// The new number becomes the head of its bucket's chain and links to the previous
			// head.
			writtenObject[countObject] = obj;
			int myPointer = (((int)int.MaxValue) & java.lang.System.identityHashCode(obj)) % hash2obj.Length;
			objectNumber[countObject] = hash2obj[myPointer];
			hash2obj[myPointer] = countObject;
			countObject++;
		}
	}
}
