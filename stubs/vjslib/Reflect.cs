// Stand-in for the Visual J# runtime (vjslib), which no registry serves: only the members that 003 calls, with Java behaviour.
using System.Collections.Generic;
using System.Linq;
using R = System.Reflection;
using T = System.Type;

namespace java.lang
{
    public sealed class Class
    {
        static readonly Dictionary<T, Class> all = new Dictionary<T, Class>();
        static readonly Dictionary<T, string> javaNames = new Dictionary<T, string> {
            { typeof(bool), "boolean" }, { typeof(char), "char" }, { typeof(sbyte), "byte" }, { typeof(short), "short" },
            { typeof(int), "int" }, { typeof(long), "long" }, { typeof(float), "float" }, { typeof(double), "double" },
            { typeof(void), "void" }, { typeof(string), "java.lang.String" }, { typeof(object), "java.lang.Object" } };
        readonly T type;
        Class(T t) { type = t; }
        public static Class FromType(T t)
        {
            if (t == null) return null;
            lock (all)
            {
                Class c;
                if (!all.TryGetValue(t, out c)) all[t] = c = new Class(t);
                return c;
            }
        }
        public static T ToType(Class c) { return c == null ? null : c.type; }
        public T ToType() { return type; }
        public static Class forName(string name)
        {
            if (name == null) throw new NullPointerException();
            foreach (var kv in javaNames) if (kv.Value == name && name.IndexOf('.') > 0) return FromType(kv.Key);
            T t = T.GetType(name, false);
            if (t == null)
                foreach (var a in global::System.AppDomain.CurrentDomain.GetAssemblies())
                    if ((t = a.GetType(name, false)) != null) break;
            if (t == null) throw new ClassNotFoundException(name);
            return FromType(t);
        }
        public string getName() { string n; return javaNames.TryGetValue(type, out n) ? n : type.FullName ?? type.Name; }
        /// <summary>
        /// For an array type this returns the class of System.Array, unlike Java, which returns
        /// java.lang.Object.
        /// </summary>
        public Class getSuperclass() { return type.IsInterface || type.IsPrimitive ? null : FromType(type.BaseType); }
        public Class getComponentType() { return type.IsArray ? FromType(type.GetElementType()) : null; }
        public bool isArray() { return type.IsArray; }
        public bool isPrimitive() { return type.IsPrimitive || type == typeof(void); }
        public bool isAssignableFrom(Class c) { if (c == null) throw new NullPointerException(); return type.IsAssignableFrom(c.type); }
        public object newInstance()
        {
            if (type.IsAbstract || type.IsInterface || type.IsArray || isPrimitive()) throw new InstantiationException(getName());
            var ci = type.GetConstructor(T.EmptyTypes);
            if (ci == null) throw new InstantiationException(getName());
            if (!ci.IsPublic || !type.IsVisible) throw new IllegalAccessException(getName());
            return java.lang.reflect.Constructor.Call(ci, null);
        }
        public java.lang.reflect.Constructor getConstructor(Class[] types)
        {
            var ci = type.GetConstructor(ToTypes(types));
            // A failed lookup here and in getMethod throws a plain java.lang.Exception whose
            // message names NoSuchMethodException. Unlike Java, which throws that exception type,
            // this means a catch for java.lang.NoSuchMethodException will not see it.
            if (ci == null) throw new Exception("java.lang.NoSuchMethodException: " + getName() + ".<init>");
            return new java.lang.reflect.Constructor(ci);
        }
        public java.lang.reflect.Constructor[] getConstructors() { return type.GetConstructors().Select(c => new java.lang.reflect.Constructor(c)).ToArray(); }
        public java.lang.reflect.Method getMethod(string name, Class[] types)
        {
            var mi = type.GetMethod(name, R.BindingFlags.Public | R.BindingFlags.Instance | R.BindingFlags.Static | R.BindingFlags.FlattenHierarchy, null, ToTypes(types), null);
            if (mi == null) throw new Exception("java.lang.NoSuchMethodException: " + getName() + "." + name);
            return new java.lang.reflect.Method(mi);
        }
        static T[] ToTypes(Class[] types) { return (types ?? new Class[0]).Select(c => c.type).ToArray(); }
        public override string ToString() { return (type.IsInterface ? "interface " : isPrimitive() ? "" : "class ") + getName(); }
    }
}

namespace java.lang.reflect
{
    public static class Array
    {
        public static object get(object array, int i)
        {
            var a = array as global::System.Array;
            // A null array gives IllegalArgumentException here and in getLength, unlike Java,
            // which throws NullPointerException.
            if (a == null) throw new IllegalArgumentException("Argument is not an array");
            if (i < 0 || i >= a.Length) throw new ArrayIndexOutOfBoundsException(i);
            object v = a.GetValue(i);
            if (v is int) return new Integer((int)v);
            if (v is long) return new Long((long)v);
            if (v is short) return new Short((short)v);
            if (v is sbyte) return new Byte((sbyte)v);
            if (v is bool) return new Boolean((bool)v);
            if (v is char) return new Character((char)v);
            if (v is float) return new Float((float)v);
            if (v is double) return new Double((double)v);
            return v;
        }
        public static int getLength(object array)
        {
            var a = array as global::System.Array;
            if (a == null) throw new IllegalArgumentException("Argument is not an array");
            return a.Length;
        }
    }

    public sealed class Constructor
    {
        readonly R.ConstructorInfo ci;
        internal Constructor(R.ConstructorInfo c) { ci = c; }
        internal static object Call(R.ConstructorInfo c, object[] args)
        {
            // An exception thrown by the constructor is rethrown unwrapped, so
            // Constructor.newInstance raises it directly, unlike Java, which wraps it in
            // InvocationTargetException.
            try { return c.Invoke(args); }
            catch (R.TargetInvocationException e) { global::System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }
        public object newInstance(object[] args) { return Call(ci, args); }
        public override string ToString()
        {
            string mod = ci.IsPublic ? "public " : ci.IsFamily ? "protected " : ci.IsPrivate ? "private " : "";
            return mod + Class.FromType(ci.DeclaringType).getName() + "(" + string.Join(",", ci.GetParameters().Select(p => Class.FromType(p.ParameterType).getName())) + ")";
        }
    }

    public sealed class Method
    {
        readonly R.MethodInfo mi;
        internal Method(R.MethodInfo m) { mi = m; }
        public object invoke(object target, object[] args)
        {
            if (target == null && !mi.IsStatic) throw new NullPointerException();
            // Exceptions thrown by the invoked method come out unwrapped, unlike Java, which wraps
            // them in InvocationTargetException.
            try { return mi.Invoke(target, args); }
            catch (R.TargetInvocationException e) { global::System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }
    }
}
