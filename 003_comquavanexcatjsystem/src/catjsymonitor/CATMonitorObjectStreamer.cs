/*
 * Writes a text snapshot of one root object and the objects it reaches, for a monitor client.
 * Until stream(String) has run, every stream(int) reports an unregistered object. stream(String)
 * resets the object registry, registers the root as id 0, and writes a header record, the given
 * stack and one line per instance method. Each stream(int) takes an id handed out in an earlier
 * record and writes that object's fields or array items, registering each non-literal, non-empty
 * value so it gets its own id for a later call. Text values are hex-encoded Java UTF, and the
 * finished text goes through CATMonitorUtil.pack; executeMethod calls a method of the root by name
 * and exact parameter types.
 */
#region

using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using com.ms.vjsharp.lang;
using InnerAttribute = com.ms.vjsharp.cor.InnerAttribute;
using JavaFlags = com.ms.vjsharp.cor.JavaFlagsAttribute;
using JavaThrownExceptions = com.ms.vjsharp.cor.JavaThrownExceptionsAttribute;
using Class = java.lang.Class;
using Integer = java.lang.Integer;
using System_Type = System.Type;
using StringBuffer = java.lang.StringBuffer;

#endregion

namespace com.quavanex.catjsystem.catjsymonitor
{
	public partial class CATMonitorObjectStreamer
	{
		/// <summary>
		/// Number of slots added to subObjects each time registerObject finds it full.
		/// </summary>
		private const int INCREMENT = 100;
		/// <summary>
		/// Cache of FieldInformation arrays keyed by Type, shared by every streamer and read and
		/// written only under its own lock in getFieldInformations.
		/// </summary>
		private static System.Collections.Hashtable classFields = new System.Collections.Hashtable(); // FieldInformation
		private static readonly Char[] hexa = "0123456789ABCDEF".ToCharArray();
		/// <summary>
		/// In-memory buffer and its DataOutputStream, reused by encode, which resets the buffer
		/// before each string.
		/// </summary>
		private java.io.ByteArrayOutputStream baos;
		private java.io.DataOutputStream dos;
		/// <summary>
		/// Registry of handed-out objects: an object's index here is the id written in the first
		/// column of its record and passed back to stream(int).
		/// </summary>
		private Object[] subObjects;
		private int count;
		/// <summary>
		/// Output of the current stream call; streamObject appends its records here.
		/// </summary>
		private StringBuilder sb;
		private Object reference;

		public CATMonitorObjectStreamer(Object o)
		{
			baos = new java.io.ByteArrayOutputStream();
			dos = new java.io.DataOutputStream(baos);
			reference = o;
		}

		/// <exception cref="Exception"></exception>
		public virtual String stream(String stack)
		{
			int dim;
			sb = new StringBuilder(4096);
			subObjects = new Object[1000];
			// With count reset, registerObject below always gives the root id 0, and ids from any
			// earlier snapshot no longer resolve.
			count = 0;
			// name the object itself.
			sb.Append(registerObject(reference));
			sb.Append(',');
			sb.Append("0");
			sb.Append(',');
			// Header columns are id, flags 0, plain type name, then 'u' and the type name with the
			// array length inside its last brackets, so System.Int32[] of length 5 gives
			// System.Int32[5]; a non-array passes dim -1 and stays unchanged.
			sb.Append(demangle(reference.GetType().FullName, -1));
			sb.Append(',');
			sb.Append('u');
			dim = !reference.GetType().IsArray ? -1 : ((Array) reference).Length;
			sb.Append(demangle(reference.GetType().FullName, dim));
			sb.Append('\n');
			sb.Append(stack.Replace('\n', '#')); // Replace '\n' by '#' to send the stack to the debugger properly.
			sb.Append('\n');
			// list its methods
			MethodInfo[] methods =
				reference.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic |
				                               BindingFlags.Instance | BindingFlags.FlattenHierarchy);
			// One line per instance method, public and non-public, inherited included: flags,
			// return type, name, then each parameter type followed by a space. Flags are 1 when
			// the Public test passes, else 2 when the Private bit is set, else 4, plus 8 for
			// static.
			for (int i = 0; i < methods.Length; i++)
			{
				MethodAttributes atts = methods[i].Attributes;
				int flags = 0;
				if ((atts & MethodAttributes.Public).Equals(MethodAttributes.Public))
					flags |= 0x1;
				else if ((atts & MethodAttributes.Private).Equals(MethodAttributes.Private))
					flags |= 0x2;
				else flags |= 0x4;
				if ((atts & MethodAttributes.Static).Equals(MethodAttributes.Static))
					flags |= 0x8;
				sb.Append(flags);
				sb.Append(' ');
				sb.Append(methods[i].ReturnType.FullName);
				sb.Append(' ');
				sb.Append(methods[i].Name);
				sb.Append(' ');
				ParameterInfo[] parameters = methods[i].GetParameters();
				for (int j = 0; j < parameters.Length; j++)
				{
					sb.Append(parameters[j].ParameterType.FullName);
					sb.Append(' ');
				}
				sb.Append('\n');
			}
			return CATMonitorUtil.pack(sb.ToString());
		}

		/// <exception cref="Exception"></exception>
		public virtual String stream(int iobj)
		{
			sb = new StringBuilder(4096);
			// Only ids below count resolve; a negative or too large id gives one 'unregistered
			// object' record instead of an exception.
			if (iobj >= 0 && iobj < count)
				this.streamObject(subObjects[iobj]);
			else
			{
				sb.Append("-1"); // name the object itself.
				sb.Append(',');
				sb.Append("0");
				sb.Append(',');
				sb.Append('?');
				sb.Append(',');
				sb.Append("u? unregistered object");
			}
			return CATMonitorUtil.pack(sb.ToString());
		}

		/// <exception cref="Exception"></exception>
		private void streamObject(Object o)
		{
			// Records are separated by newlines with none at the end. Null values and literals are
			// written inline with id -1; other values are registered, except empty arrays, and
			// written by id and type so the client can expand them later.
			System_Type type = o.GetType();
			if (type.IsArray)
			{
				// for arrays, registers the items
				String fullTypeName = type.FullName;
				int startb = fullTypeName.IndexOf('[');
				int endb = fullTypeName.LastIndexOf(']');
				// Counts bracket pairs in the type name: System.Int32[][] has startb 12 and endb
				// 15, so (15+1-12)/2 = 2; System.Int32[] gives 1.
				int nbd = (endb + 1 - startb) / 2;
				java.lang.System.@out.println("array " + fullTypeName + " " + nbd);
				int n = ((Array) o).Length;
				// Drops the last two characters, so System.Int32[] becomes System.Int32 and
				// String[][] becomes String[]; used as the item label itemClass[i].
				String itemClassName = fullTypeName.Substring(0, fullTypeName.Length - 2);
				for (int i = 0; i < n; i++)
				{
					Object item = ((Array) o).GetValue(i);
					if (i > 0) sb.Append('\n');
					// Null items, and primitive items of a one-dimensional array, are written
					// inline as literals with id -1.
					if ((item == null) || (nbd == 1 && item.GetType().IsPrimitive))
					{
						// if the item is 1-dim array of primitive it is a string
						sb.Append("-1");
						sb.Append(',');
						sb.Append("0");
						sb.Append(',');
						sb.Append(itemClassName);
						sb.Append('[');
						sb.Append(i);
						sb.Append(']');
						sb.Append(',');
						if (item == null) sb.Append("unull");
						else
						{
							sb.Append('t');
							sb.Append(encode(item.ToString()));
						}
					}
					else
					{
						// An empty array gets id -1 instead of a registry slot, as it has nothing
						// to expand; other values get an id and a dimension for demangle.
						int dim2 = !item.GetType().IsArray ? -1 : ((Array) item).Length;
						sb.Append((dim2 != 0) ? registerObject(item) : -1);
						sb.Append(',');
						sb.Append("0");
						sb.Append(',');
						sb.Append(itemClassName);
						sb.Append('[');
						sb.Append(i);
						sb.Append(']');
						sb.Append(',');
						sb.Append('u');
						sb.Append(demangle(item.GetType().FullName, dim2));
						// For strings and Java wrapper values a readable form is added as an extra
						// hex-encoded ',t' column.
						String val1 = getExtra(item);
						if (val1 != null)
						{
							sb.Append(",t");
							sb.Append(encode(val1));
						}
					}
				}
			}
			else
			{
				// for objects, iterate on the fields
				// if the field is an object (not native, not string) then
				//	it will be iterated later
				FieldInformation[] fields = getFieldInformations(type);
				// Null means reflection failed for this type; one error record replaces the field
				// list.
				if (fields == null)
				{
					sb.Append("-1"); // name the object itself.
					sb.Append(',');
					sb.Append("0");
					sb.Append(',');
					sb.Append(type.FullName);
					sb.Append(',');
					sb.Append("u? cannot get fields");
				}
				else
				{
					for (int i = 0; i < fields.Length; i++)
					{
						if (i > 0) sb.Append('\n');
						FieldInformation f = fields[i];
						// For a static field the instance argument is ignored, so every instance
						// shows the same value.
						Object val = f.field.GetValue(o);
						// native: value null or literal types
						if ((val == null) || f.bPrimitive)
						{
							// String and primitive fields, and null values of any type, go inline;
							// completeName already holds the flags and 'type name' columns.
							sb.Append("-1");
							sb.Append(',');
							sb.Append(f.completeName);
							sb.Append(',');
							if (val == null) sb.Append("unull");
							else
							{
								sb.Append('t');
								sb.Append(encode(val.ToString()));
							}
						}
						else
						{
							int dim = !val.GetType().IsArray ? -1 : ((Array) val).Length;
							sb.Append((dim != 0) ? registerObject(val) : -1);
							sb.Append(',');
							sb.Append(f.completeName);
							sb.Append(',');
							sb.Append('u');
							sb.Append(demangle(val.GetType().FullName, dim));
							String val1 = getExtra(val);
							if (val1 != null)
							{
								sb.Append(",t");
								sb.Append(encode(val1));
							}
						}
					}
				}
			}
		}

		/// <exception cref="Exception"></exception>
		private String encode(String s)
		{
			// Reset so only this string's bytes are encoded. writeUTF emits a two-byte big-endian
			// length then modified UTF-8, so "A" becomes 000141.
			baos.reset();
			dos.writeUTF(s);
			sbyte[] bytes = baos.toByteArray();
			// This local StringBuffer shadows the sb field, so the record being built is not
			// touched.
			java.lang.StringBuffer sb = new StringBuffer(bytes.Length*2);
			for (int i = 0; i < bytes.Length; i++)
			{
				int c = bytes[i];
				// sbyte values above 127 come out negative; adding 256 maps them to 0..255, so -1
				// becomes 255 and prints FF.
				if (c < 0) c += 256;
				sb.append(hexa[c/16]);
				sb.append(hexa[c%16]);
			}
			return sb.ToString();
		}

		private String demangle(String className, int dimension)
		{
			// dim -1 marks a non-array; otherwise the length goes before the last ']', so
			// (String[][], 3) gives String[][3].
			if (dimension == -1) return className;
			int pos = className.LastIndexOf(']');
			if (pos == -1) return className;
				// this should never happen because if is an array of dim -1 then it is not an array
			return new StringBuffer().append(className.Substring(0, pos)).append(dimension).append(className.Substring(pos)).ToString();
		}

		/// <summary>
		/// Looks objects up by reference, not Equals: the same object always gets its old id, while
		/// equal but distinct objects get separate ids.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		private int registerObject(Object o)
		{
			int i = 0;
			for (; i < count; i++)
				if (subObjects[i] == o)
					return i;
			// register it
			if (count == subObjects.Length)
			{
				// When full, capacity grows by INCREMENT, so 1000 slots become 1100.
				Object[] newPtr = new Object[count + INCREMENT];
				Array.Copy(subObjects, 0, newPtr, 0, count);
				subObjects = newPtr;
			}
			subObjects[count++] = o;
			// i now equals count before the increment, the slot just filled.
			return i;
		}

		private String getExtra(Object val)
		{
			// Strings are quoted and Java wrapper types become their plain text; any other type
			// returns null, so its record gets no extra column.
			if (val is String)
				return "\"" + ((String) val) + "\"";
			if (val is java.lang.Byte)
				return Integer.toString(((java.lang.Byte) val).intValue());
			if (val is java.lang.Character)
				return StringImpl.valueOf(((java.lang.Character) val));
			if (val is java.lang.Double)
				return StringImpl.valueOf(((java.lang.Double) val));
			if (val is java.lang.Float)
				return StringImpl.valueOf(((java.lang.Float) val));
			if (val is java.lang.Integer)
				return StringImpl.valueOf(((java.lang.Integer) val));
			if (val is java.lang.Long)
				return StringImpl.valueOf(((java.lang.Long) val));
			if (val is java.lang.Short)
				return StringImpl.valueOf(((java.lang.Short) val));
			if (val is java.lang.Boolean)
				return StringImpl.valueOf(((java.lang.Boolean) val).booleanValue());
			return null;
		}

		/// <summary>
		/// The fields of a type and of its base types, each with its record columns "flags,type
		/// name" (flags as for methods: 1 public, 2 private, 4 other, plus 8 for static). Strings
		/// and primitives are literals. The table is built once per type; null when reflection
		/// refuses it.
		/// </summary>
		private FieldInformation[] getFieldInformations(System_Type type)
		{
			// The cache is shared by all instances, so lookup and insert happen under its lock.
			lock (classFields)
			{
				FieldInformation[] fields = (FieldInformation[]) classFields[type];
				if (fields != null)
					return fields;
				try
				{
					System.Collections.ArrayList list = new System.Collections.ArrayList();
					// Walks from the type to its root with DeclaredOnly, so each class's own
					// fields are listed once, most derived class first.
					for (System_Type t = type; t != null; t = t.BaseType)
					{
						FieldInfo[] declared = t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance |
						                                   BindingFlags.Static | BindingFlags.DeclaredOnly);
						for (int i = 0; i < declared.Length; i++)
						{
							// Access comes from FieldAccessMask: public 1, private 2, any other
							// access 4.
							FieldAttributes atts = declared[i].Attributes & FieldAttributes.FieldAccessMask;
							int flags = atts == FieldAttributes.Public ? 0x1 : atts == FieldAttributes.Private ? 0x2 : 0x4;
							if (declared[i].IsStatic)
								flags |= 0x8;
							// Cached entries keep a reference to the streamer that first built
							// them.
							FieldInformation f = new FieldInformation(this);
							f.field = declared[i];
							f.completeName = flags + "," + declared[i].FieldType.FullName + " " + declared[i].Name;
							// Strings count as literals with primitives, so they are written
							// inline instead of registered.
							f.bPrimitive = declared[i].FieldType.IsPrimitive || declared[i].FieldType == typeof(String);
							list.Add(f);
						}
					}
					fields = (FieldInformation[]) list.ToArray(typeof(FieldInformation));
				}
				catch (System.Exception)
				{
					// Nothing is cached on failure, so the next call for this type tries again.
					return null;
				}
				classFields[type] = fields;
				return fields;
			}
		}

		[JavaFlags(4)]
		public virtual Object getReference()
		{
			return reference;
		}

		/// <exception cref="Exception"></exception>
		public virtual String executeMethod(String methodName, String[] parameterTypes, String[] parameterValues)
		{
			// Type names are resolved through the Java class loader, then mapped to .NET types.
			// parameterValues must not be longer than parameterTypes, as each value is converted
			// by the type at its index.
			System_Type[] types = new System_Type[parameterTypes.Length];
			for (int i = 0; i < types.Length; i++)
				types[i] = Class.ToType(Class.forName(parameterTypes[i]));
			Object[] values = new Object[parameterValues.Length];
			// Strings pass through, primitives go through Convert.ChangeType ("42" with Int32
			// gives 42), and any other type needs a public constructor taking one
			// java.lang.String.
			for (int i = 0; i < values.Length; i++)
				if (types[i] == typeof(String))
					values[i] = parameterValues[i];
				else if (types[i].IsPrimitive)
					values[i] = Convert.ChangeType(parameterValues[i], types[i]);
				else
				{
					// create an instance through a constructor with a single string parameter
					System_Type type = types[i];
					ConstructorInfo cinfo = type.GetConstructor(new System_Type[] { Class.ToType(Class.forName("java.lang.String")) });
					if (cinfo != null)
						values[i] = cinfo.Invoke(new Object[] { parameterValues[i] });
					else
						throw new java.lang.Exception("cannot instantiate " + types[i].FullName + " from " + parameterValues[i]);
				}
				// find the method
			MethodInfo[] methods = reference.GetType().GetMethods(
				BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
			// Only instance methods are searched; the first one with this name whose parameter
			// types equal the resolved types exactly is invoked, so subclasses or conversions
			// never match.
			for (int i = 0; i < methods.Length; i++)
				if (methods[i].Name.Equals(methodName))
				{
					// get the methods parameter
					ParameterInfo[] wantedTypes = methods[i].GetParameters();
					if (wantedTypes.Length == types.Length)
					{
						// look for an exact match
						bool ok = true;
						for (int p = 0; p < wantedTypes.Length; p++)
							if (wantedTypes[p].ParameterType != types[p])
							{
								ok = false;
								break;
							}
						if (ok)
						{
							Object rv = methods[i].Invoke(reference, values);
							// A void method or null result gives null, otherwise the result's
							// ToString.
							return rv != null ? rv.ToString() : null;
						}
					}
				}
			throw new java.lang.Exception("cannot find method");
		}

		/// <summary>
		/// One cached row per field: the FieldInfo to read, the preformatted 'flags,type name'
		/// columns, and whether the value is written inline.
		/// </summary>
		[InnerAttribute, JavaFlags(34)]
		private class FieldInformation
		{
			public String completeName;
			public FieldInfo field;
			public bool bPrimitive;
			private CATMonitorObjectStreamer outer;

			public FieldInformation(CATMonitorObjectStreamer outer)
			{
				this.outer = outer;
			}
		}
	}
}
