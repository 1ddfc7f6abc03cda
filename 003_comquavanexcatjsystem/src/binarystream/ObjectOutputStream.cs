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
		private sbyte[] buf;
		private int count;
		private int max;
		
		private int[] hash2obj;
		private int[] objectNumber;
		private Object[] writtenObject;
		private int countObject;
		private int hashCapacity;
		
		private IStreamExtension extension;
		
		private Deflater deflater;
		
		public ObjectOutputStream(OutputStream oStream)
		: this(oStream, null, true) { }

		public ObjectOutputStream(OutputStream oStream, bool bCompress)
		: this(oStream, null, bCompress) { }

		public ObjectOutputStream(OutputStream oStream, IStreamExtension extend)
		: this(oStream, extend, true) { }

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
		public void writeBoolean(bool data)  {
			if (count >= max) drain();
			buf[count++] = (data)? (sbyte) 1 : (sbyte) 0;
		}
		public void writeByte(int data)  {
			if (count >= max) drain();
			buf[count++] = (sbyte) data;
		}
		public void writeFloat(float data)  {
			write4Bytes(Float.floatToIntBits(data));
		}
		public void writeDouble(double data)  {
			writeLong(java.lang.Double.doubleToLongBits(data));
		}
		private void processVector(Vector v)  {
			writeByte(TYPE_VECTOR);
			int size = v.size();
			writeInt(size);
			for (int i = 0; i < size; i++)
				writeObject(v.elementAt(i));
		}
		private void processHashtable(Hashtable t)  {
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
			output.write(buf, 0, count);
			count = 0;
		}
		public void finish()  {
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
			int index = (((int)int.MaxValue) & java.lang.System.identityHashCode(obj)) % hash2obj.Length;
			int n = hash2obj[index];
			while (n >= 0) {
				if (writtenObject[n] == obj) return n;
				n = objectNumber[n];
			}
			return -1;
		}
		public void putReference(Object obj) {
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
			writtenObject[countObject] = obj;
			int myPointer = (((int)int.MaxValue) & java.lang.System.identityHashCode(obj)) % hash2obj.Length;
			objectNumber[countObject] = hash2obj[myPointer];
			hash2obj[myPointer] = countObject;
			countObject++;
		}
	}
}
