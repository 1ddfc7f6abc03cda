using System;
using System.Collections;
using System.Text;
using com.ms.vjsharp.lang;

namespace com.quavanex.catjsystem.catjsydynamicproxy
{
	/// <summary>
	/// Proxy provides static methods for creating dynamic proxy classes and instances, and it is 
	/// also the superclass of all dynamic proxy classes created by those methods.  
	/// 
	/// To create a proxy for some set of interfaces we firstly need to create an invocation 
	/// handler, so that all methods invocations will be dispatched to it. 
	/// 
	/// Then we can use getProxyType(interfaces) to create the ProxyType and 
	/// newProxyInstance(interfaces, h) to create the actual proxy instance to use.
	/// 
	/// A proxy instance has the following properties:
	/// Equals, GethashCode and ToString methods are dispatched to the invocation handler, 
	/// just like methods in the interfaces. Since a proxy type has all methods a regular object has, 
	/// it is very easy to detect proxy types by using reflection.
	/// 
	/// A dynamic proxy class. If  proxy class implements a non-public interface, then it will be
	/// non-public(means internal). Otherwise it will be public. We can not specify 'strongname' 
	/// assembly attribute to this class.
	/// 
	/// A proxy instance is an instance of a proxy class. Each proxy instance has an associated 
	/// invocation handler object, which implements the interface InvocationHandler. 
	/// A method invocation on a proxy instance through one of its proxy interfaces will be 
	/// dispatched to the invoke method of the instance's invocation handler, passing the 
	/// proxy instance, a Method object identifying the method being invoked, and an array of 
	/// objects containing the arguments.  
	/// The proxy instance is passed as the first argument to invoke because there may be cases 
	/// in which the handler needs to return the proxy instance as the result of the method 
	/// invocation (for example, the Clone method). 
	/// 
	/// Example:
	/// Here is an example of a simple invocation handler which just call the original method 
	/// with the invocation handler's name as the prefix. 
	/// 
	/// class MyHandler : InvocationHandler 
	/// {
	///     public object invoke(object/proxy,Method m, object[] args)
	///     {
	///         Console.WriteLine(args[0] + " intercepted: " + m.Name);
	///         m.Invoke(proxy, args);
	///    }
	/// }
	/// 
	///  	// define an interface
	/// public interface ISomething
	/// {
	///     void doSomething(int arg);
	/// }
	/// 
	/// 	// create the handler
	/// MyHandler myHandler = new MyHandler();
	///	
	///     // create the proxy instance
	/// ISomething s = (Isomething)Proxy.newProxyInstance(new ISomething[] { typeof(ISomething) }, myHandler);
	///
	/// // invoke a method through proxy instance
	/// s.doSomething(5);
	/// </summary>
	public class Proxy
	{

        /// <summary>
        /// Generated type names are this prefix plus a counter, so two different interface sets
        /// never get the same type name.
        /// </summary>
        private const String proxyTypeNamePrefix = "$Proxy";
	 	private static readonly Type[] constructorParams = { typeof(InvocationHandler) };

		/** maps a list of interface names to its corresponding proxy class */
		private static Hashtable proxyTypes = new Hashtable(  );

        private static long nextUniqueNumber = 0;

		/// <summary>
		/// The invocation handler instance associated with this proxy instance
		/// </summary>
		public InvocationHandler h;

		/// <summary>
		/// Prohibits the instantiation of Proxy objects.
		/// </summary>
		private Proxy()
		{
		}

		/// <summary>
		/// Creates a proxy instance bound to the given invocation handler.
		/// </summary>
		public Proxy(InvocationHandler h)
		{
			this.h = h;
		}

		/// <summary>
		/// Returns the Type object for a dynamic proxy class that implements all of the 
		/// supplied interfaces, creating it through ProxyGenerator. A cache is used to avoid unnecessary
		///	work if multiples instances with the same interfaces are needed.
		/// </summary>
		/// <param name="interfaces">a Array of interface whose proxy class is to be returned.
		/// Note that the order of the interfaces is NOT significant - they may be given in any order 
		/// and the same proxy class will be returned.</param>
		/// <returns> a dynamic proxy class implementing the given interfaces.</returns>
		public static Type getProxyType(Type[] interfaces)
		{
			if (interfaces == null || interfaces.Length == 0)
				throw new java.lang.IllegalArgumentException("interface array null or empty");

		    String[] names = new String[interfaces.Length];
			for (int i = 0; i < interfaces.Length; i ++) 
			{
				if (!interfaces[i].IsInterface)
					throw new java.lang.IllegalArgumentException(interfaces[i].FullName + " is not an interface");
				names[i] = interfaces[i].FullName;
			}
			// Sorting the full names makes the cache key independent of the order the interfaces
			// are given, so {A,B} and {B,A} share one proxy type.
			System.Array.Sort(names);
			// Names are joined with ';' into one key, for example "X.IFoo;X.IBar" sorted to
			// "X.IBar;X.IFoo".
			StringBuilder sb = new StringBuilder(names[0]);
			for (int i = 1; i < names.Length; i ++)
				sb.Append(';').Append(names[i]);
			object key = sb.ToString();

			// The lookup, the counter bump and the insert run under one lock, so two threads
			// asking for the same set cannot both generate a type.
			lock(proxyTypes)
			{
				Type proxyType = (Type)proxyTypes[key];
				if (proxyType != null )
					return proxyType;
				
				// The number is read and then incremented inside the lock, so each generated type
				// gets a distinct suffix: $Proxy0, $Proxy1, and so on.
				String proxyTypeName = proxyTypeNamePrefix + nextUniqueNumber;
				nextUniqueNumber ++;
				proxyType = ProxyGenerator.generateProxyType(proxyTypeName, interfaces);
				// The type is cached only after generation succeeds; if generation throws, nothing
				// is stored and the counter value is still used up.
				proxyTypes[key] = proxyType;
				return proxyType;
			}
		}

        /// <summary>
        /// Static factory method used for creating instances of dynamic proxy classes
        /// </summary>
        /// <param name="interfaces">The list of interface whose proxy will returned.</param>
        /// <param name="h">The implementation of interface InvocationHandler which will dispatch all the method invocations on the returned proxy instance, to the invoke() method of itself passing ,along with the parameter values.</param>
        /// <returns>An instance of the proxy class for the list of interfaces.</returns>
		public static Object newProxyInstance(Type[] interfaces, InvocationHandler h)
		{
			// The handler is checked before the type is built, so a null handler never causes a
			// proxy type to be generated or cached.
			if (h == null)
				throw new java.lang.NullPointerException(); 

			// this can throw IllegalArgumentException
			Type proxyClass = getProxyType(interfaces);

			// This picks the generated constructor that takes a single InvocationHandler and
			// forwards it to the base Proxy(h).
			return Activator.CreateInstance(proxyClass, new Object[]{h});
		}

		/// <summary>
		/// Returns true if and only if the specified type is a dynamic proxy type.
		/// </summary>
		/// <param name="type">the type to test.</param>
		/// <returns>true if the type is a proxy type and false otherwise.</returns>
		public static bool isProxyType(Type type)
		{
			if (type == null)
				throw new java.lang.NullPointerException();

			// A type counts as a proxy only if it was produced through getProxyType and stored in
			// the cache; this read is not taken under the lock.
			return proxyTypes.ContainsValue(type);
		}

		/// <summary>
		/// Returns the invocation handler for the specified proxy instance.
		/// </summary>
		/// <param name="proxy">The proxy instance to return the invocation handler for.</param>
		/// <returns>the invocation handler for the proxy instance.</returns>
		public static InvocationHandler getInvocationHandler(Object proxy)
		{
			// A null proxy throws a NullReferenceException here, before the proxy-type check is
			// reached.
			if (! isProxyType(proxy.GetType()))
				throw new java.lang.IllegalArgumentException("not a proxy instance");
			// The cast succeeds because every generated type derives from Proxy.
			Proxy proxy2 = (Proxy)proxy;
			return proxy2.h;
		}
	}
}
