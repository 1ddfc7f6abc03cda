/*
 * Rebuilds the values and object graphs that ObjectOutputStream writes. The constructor can wrap
 * the input in an inflater and then checks a four-byte marker; after that, each readObject call
 * reads one tag byte and dispatches on it. Bytes come through a 1024-byte buffer that basicRead
 * refills on demand, and every multi-byte number is big-endian. Strings, classes and Streamable
 * objects are numbered in _readObject in the order they are decoded, so a later reference tag
 * returns the same instance; this numbering must follow the writer's order exactly. The public
 * primitive readers let a Streamable read its own fields in the order it wrote them.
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
	public sealed partial class ObjectInputStream : ObjectStreamConstants {
		
		private java.io.InputStream _input;
		/// <summary>
		/// _countObject is the next object number to give out; _readObject holds each numbered
		/// object at its number.
		/// </summary>
		private int _countObject;
		private Object[] _readObject;
		/// <summary>
		/// _buf holds bytes read ahead; _pos is the next unread index in it and _count is how many
		/// of its bytes are valid.
		/// </summary>
		private sbyte[] _buf;
		private int _pos;
		private int _count;
		/// <summary>
		/// Scratch space for decoding strings, kept across calls and grown when a longer string
		/// arrives.
		/// </summary>
		private char[] _tmpChar;
		private IStreamExtension extension;
		
		public ObjectInputStream(InputStream iInputStream) : this(iInputStream, null, true) { }

		public ObjectInputStream(InputStream iInputStream, bool bCompress) : this(iInputStream, null, bCompress) { }

		public ObjectInputStream(InputStream iInputStream, IStreamExtension extend) : this(iInputStream, extend, true) { }

		/// <summary>
		/// The compression flag must match the writer's, because the marker is checked on the
		/// inflated bytes. The first read must deliver more than four bytes, the marker plus at
		/// least one more, and an IOException there is also reported as an invalid stream.
		/// </summary>
		public ObjectInputStream(InputStream iInputStream, IStreamExtension extend, bool bCompress) {
			this._tmpChar = new char[1024];
			this.extension = extend;
			if (!(bCompress))
				_input = iInputStream;
			else
				_input = new InflaterInputStream(iInputStream);
			_countObject = 0;
			_readObject = new Object[100];
			_buf = new sbyte[1024];
			try {
				_count = _input.read(_buf);
				if (_count <= 4) throw new RuntimeException("invalid stream");
				if (read4Bytes() != (-87105858)) throw new RuntimeException("invalid stream");
			}
			catch (IOException ioe) {
				throw new RuntimeException("invalid stream");
			}
		}
		/// <summary>
		/// Returns the next byte as a value from 0 to 255, refilling the buffer once every
		/// read-ahead byte is used; the mask turns a signed byte such as -1 into 255. End of input
		/// throws EOFException, so a truncated stream fails in the middle of an object instead of
		/// returning partial data.
		/// </summary>
		private int basicRead() {
			if (_pos == _count) {
				_count = _input.read(_buf);
				if (_count == (-1)) throw new EOFException();
				_pos = 0;
			}
			return _buf[_pos++] & 0xff;
		}
		/// <summary>
		/// Allocates no more slots than the buffer length, whatever size the stream claims, and
		/// growArray then enlarges the array only as elements are actually read. A negative size is
		/// rejected.
		/// </summary>
		private T[] newArray<T>(int siz) {
			if (siz < 0) throw new RuntimeException("invalid stream");
			return new T[System.Math.Min(siz, _buf.Length)];
		}
		/// <summary>
		/// Doubles the array without going past siz, keeping its contents. For siz 3000 and a start
		/// of 1024, the length goes 1024, then 2048, then 3000.
		/// </summary>
		private static T[] growArray<T>(T[] val, int siz) {
			T[] tmp = new T[(int) System.Math.Min((long) val.Length * 2, (long) siz)];
			System.Array.Copy(val, tmp, val.Length);
			return tmp;
		}
		public short readShort()  {
			return (short) ((basicRead() << 8) | basicRead());
		}
		public char readChar()  {
			return (char) ((basicRead() << 8) | basicRead());
		}
		public int readInt()  {
			return read4Bytes();
		}
		/// <summary>
		/// The low word is masked so its sign does not spill into the high word: high 0 and low -1
		/// give 4294967295, not -1.
		/// </summary>
		public long readLong()  {
			long high = read4Bytes();
			return (high << 32) | (read4Bytes() & 0xFFFFFFFFL);
		}
		public int read4Bytes()  {
			return (basicRead() << 24) | (basicRead() << 16) | (basicRead() << 8) | basicRead();
		}
		/// <summary>
		/// size bytes hold the number of an object already read.
		/// </summary>
		private Object processReference(int size)  {
			// The bytes are big-endian, so 0x01 then 0x02 give number 258; a number that is not
			// registered yet is rejected.
			int n = 0;
			for (int i = 0; i < size; i++)
				n = (n << 8) | basicRead();
			if (n >= _countObject) throw new RuntimeException("invalid stream");
			return _readObject[n];
		}
		/// <summary>
		/// The length counts chars, not bytes. A lead byte below 0x80 is one char; a lead byte
		/// starting with bits 110 takes one more byte; anything else takes two more. For example,
		/// 0xC3 0xA9 gives (3 &lt;&lt; 6) | 0x29 = 0xE9.
		/// </summary>
		private Object processString()  {
			int len = readInt();
			if (len < 0) throw new RuntimeException("invalid stream");
			char[] chars = _tmpChar;
			for (int i = 0; i < len; i++) {
				if (i == chars.Length) chars = _tmpChar = growArray(chars, len);
				int c = basicRead();
				if ((c & 0x80) == 0)
					chars[i] = (char) c;
				else if ((c & 0xE0) == 0xC0)
					chars[i] = (char) (((c & 0x1F) << 6) | (basicRead() & 0x3F));
				else
					chars[i] = (char) (((c & 0x0F) << 12) | ((basicRead() & 0x3F) << 6) | (basicRead() & 0x3F));
			}
			String str = new String(chars, 0, len);
			// The string is numbered once it is decoded; the writer numbers it just before its
			// tag, and nothing is numbered in between, so both sides agree.
			registerObject(str);
			return str;
		}
		/// <summary>
		/// The kind comes from the tag's low three bits, and any value other than 1 to 3 gives a
		/// java.util.Date. Dates are not numbered, so a date written twice comes back as two
		/// objects.
		/// </summary>
		private Object processDate(int kind)  {
			long time = readLong();
			switch (kind) {
				case 1 :
					return new java.sql.Date(time);
				case 2 :
					return new java.sql.Time(time);
				case 3 :
					return new java.sql.Timestamp(time);
				default :
					return new Date(time);
			}
		}
		/// <summary>
		/// The object is numbered as soon as it is built, before its fields are read, so fields
		/// that refer back to it find it.
		/// </summary>
		private Object processObject()  {
			// The class is read first and numbered before the object, the same order the writer
			// uses.
			Class cl = (Class) readObject();
			Object o = ObjectInputStreamHelper.createObject(cl);
			if (o == null) throw new RuntimeException("cannot instanciate " + cl.getName());
			registerObject(o);
			((Streamable) o).readObject(this);
			return o;
		}
		/// <summary>
		/// An array of objects comes back with its component class, e.g. Instance[] or String[].
		/// </summary>
		private Object processArray()  {
			Class cl = (Class) readObject();
			int siz = readInt();
			// Elements are first collected in a plain Object[] and then copied into an array of
			// the real component type.
			Object[] val = newArray<Object>(siz);
			for (int i = 0; i < siz; i++) {
				if (i == val.Length) val = growArray(val, siz);
				val[i] = readObject();
			}
			// Class.ToType maps the component class to a .NET type, so Array.Copy casts each
			// element to it and throws if an element does not fit. The array itself is not
			// numbered.
			System.Array array = System.Array.CreateInstance(Class.ToType(cl), siz);
			System.Array.Copy(val, array, siz);
			return array;
		}
		public bool readBoolean()  {
			return (basicRead() != 0)? true : false;
		}
		public sbyte readByte()  {
			return (sbyte) basicRead();
		}
		public float readFloat()  {
			return Float.intBitsToFloat(read4Bytes());
		}
		public double readDouble()  {
			return java.lang.Double.longBitsToDouble(readLong());
		}
		/// <summary>
		/// The high five bits of the tag pick the kind, and the low three carry a small argument:
		/// the byte count of a reference or the kind of date. A head of 0 means null. References,
		/// strings, objects and classes return at once; every other kind falls through to the
		/// shared return without being numbered here.
		/// </summary>
		public Object readObject()  {
			int type = basicRead();
			Object o = null;
			sbyte head = (sbyte) (type & 0xf8);
			switch (head) {
				case 0 :
					return null;
				case TYPE_REFERENCE :
					return processReference(type & 0x7);
				case TYPE_STRING :
					return processString();
				case TYPE_OBJECT :
					return processObject();
				case TYPE_CLASS :
					return processClass();
				case TYPE_ARRAY :
					o = processArray();
					break;
				case TYPE_VECTOR :
					o = processVector();
					break;
				case TYPE_HASHTABLE :
					o = processHashtable();
					break;
				case TYPE_DATE :
					o = processDate(type & 0x7);
					break;
				case TYPE_BYTE :
					o = new java.lang.Byte(readByte());
					break;
				case TYPE_SHORT :
					o = new Short(readShort());
					break;
				case TYPE_INTEGER :
					o = new Integer(readInt());
					break;
				case TYPE_LONG :
					o = new Long(readLong());
					break;
				case TYPE_FLOAT :
					o = new Float(readFloat());
					break;
				case TYPE_DOUBLE :
					o = new java.lang.Double(readDouble());
					break;
				case TYPE_TRUE :
					o = java.lang.Boolean.TRUE;
					break;
				case TYPE_FALSE :
					o = java.lang.Boolean.FALSE;
					break;
				case TYPE_CHAR :
					o = new Character(readChar());
					break;
				// A custom tag is handed to the extension, which must read exactly the bytes its
				// writeObject wrote. Without an extension the stream cannot be read any further.
				case TYPE_CUSTOM:
					if (extension == null)
						throw new RuntimeException("extension not declared");
					o = extension.readObject(this);
					break;
				// Each primitive array is a four-byte length followed by its elements at fixed
				// width, with the array grown in steps by newArray and growArray.
				case TYPE_ARRAYBOOLEAN: {
						int siz = readInt();
						bool[] val = newArray<bool>(siz);
						for (int i = 0; i < siz; i++) {
							if (i == val.Length) val = growArray(val, siz);
							val[i] = readBoolean();
						}
						o = val;
						break;
					}
				case TYPE_ARRAYBYTE: {
						int siz = readInt();
						sbyte[] val = newArray<sbyte>(siz);
						for (int i = 0; i < siz; i++) {
							if (i == val.Length) val = growArray(val, siz);
							val[i] = readByte();
						}
						o = val;
						break;
					}
				case TYPE_ARRAYSHORT: {
						int siz = readInt();
						short[] val = newArray<short>(siz);
						for (int i = 0; i < siz; i++) {
							if (i == val.Length) val = growArray(val, siz);
							val[i] = readShort();
						}
						o = val;
						break;
					}
				case TYPE_ARRAYINTEGER: {
						int siz = readInt();
						int[] val = newArray<int>(siz);
						for (int i = 0; i < siz; i++) {
							if (i == val.Length) val = growArray(val, siz);
							val[i] = readInt();
						}
						o = val;
						break;
					}
				case TYPE_ARRAYLONG: {
						int siz = readInt();
						long[] val = newArray<long>(siz);
						for (int i = 0; i < siz; i++) {
							if (i == val.Length) val = growArray(val, siz);
							val[i] = readLong();
						}
						o = val;
						break;
					}
				case TYPE_ARRAYFLOAT: {
						int siz = readInt();
						float[] val = newArray<float>(siz);
						for (int i = 0; i < siz; i++) {
							if (i == val.Length) val = growArray(val, siz);
							val[i] = readFloat();
						}
						o = val;
						break;
					}
				case TYPE_ARRAYDOUBLE: {
						int siz = readInt();
						double[] val = newArray<double>(siz);
						for (int i = 0; i < siz; i++) {
							if (i == val.Length) val = growArray(val, siz);
							val[i] = readDouble();
						}
						o = val;
						break;
					}
				case TYPE_ARRAYCHAR: {
						int siz = readInt();
						char[] val = newArray<char>(siz);
						for (int i = 0; i < siz; i++) {
							if (i == val.Length) val = growArray(val, siz);
							val[i] = readChar();
						}
						o = val;
						break;
					}
				default:
					throw new RuntimeException("invalid stream");
			}
			return o;
		}
		/// <summary>
		/// The name arrives through readObject, so it may be a new string or a reference to one
		/// already read. Primitive names map to their TYPE classes and any other name goes to
		/// Class.forName; an unknown name becomes a RuntimeException.
		/// </summary>
		private Object processClass()  {
				String cname = (String) readObject();
				try {
					Object o = null;
					if (StringImpl.equals(cname, "byte")) o = java.lang.Byte.TYPE; else
				if (StringImpl.equals(cname, "short")) o = java.lang.Short.TYPE; else
				if (StringImpl.equals(cname, "int")) o = Integer.TYPE; else
				if (StringImpl.equals(cname, "long")) o = Long.TYPE; else
				if (StringImpl.equals(cname, "char")) o = Character.TYPE; else
				if (StringImpl.equals(cname, "float")) o = Float.TYPE; else
				if (StringImpl.equals(cname, "double")) o = java.lang.Double.TYPE; else
				if (StringImpl.equals(cname, "boolean")) o = java.lang.Boolean.TYPE; else
				if (StringImpl.equals(cname, "void")) o = java.lang.Void.TYPE; else
								o = Class.forName(cname);
								// The class is registered after its name string, the same order as
								// the writer's processClass.
								registerObject(o);
								return o;
				}
				catch (ClassNotFoundException e) { throw new RuntimeException("cannot instanciate " + cname); }
		}
		/// <summary>
		/// The size comes first, then each element through readObject; the vector itself is not
		/// numbered.
		/// </summary>
		private Object processVector()  {
			int size = readInt();
			Vector v = new Vector();
			for (int i = 0; i < size; i++)
				v.addElement(readObject());
			return v;
		}
		/// <summary>
		/// Each entry is a key followed by its value, in the order the writer's processHashtable
		/// enumerated them.
		/// </summary>
		private Object processHashtable()  {
			int size = readInt();
			Hashtable h = new Hashtable();
			for (int i = 0; i < size; i++) {
				Object key = readObject();
				Object val = readObject();
				h.put(key, val);
			}
			return h;
		}
		/// <summary>
		/// Public so an extension can number the objects it builds, keeping in step with the
		/// writer's putReference. The table doubles when full, for example from 100 to 200 slots.
		/// </summary>
		public void registerObject(Object obj) {
			if (_countObject == _readObject.Length) {
				Object[] tmp = _readObject;
				_readObject = new Object[_countObject * 2];
				java.lang.System.arraycopy(tmp, 0, _readObject, 0, _countObject);
			}
			_readObject[_countObject++] = obj;
		}
		/// <summary>
		/// Closes the input and only logs a failure to close, then drops the buffers and the object
		/// table; the stream cannot be read after this.
		/// </summary>
		public void finish() {
			try {
				_input.close();
			}
			catch (IOException e) {
				e.printStackTrace();
			}
			_countObject = 0;
			_readObject = null;
			_input = null;
			_buf = null;
			_tmpChar = null;
		}
		
	}
}
