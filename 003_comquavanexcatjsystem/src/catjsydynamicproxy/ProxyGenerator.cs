using System;
using com.ms.vjsharp.lang;

namespace com.quavanex.catjsystem.catjsydynamicproxy
{
	/// <summary>
	/// Uses Reflection.Emit to dynamically create a .net type that implements a 
	/// set of interfaces. 
	/// </summary>
	public class ProxyGenerator
	{

		// Caches method objects retreive via Reflection so we don't need to call the method
		// at runtime (slow)
		private static System.Type _tInvocation;

		// the following are caches to avoid excessive calls Type.GetType all over the place
		private static System.Type _tGenerator;
		/// <summary>
		/// These cached types are read throughout generation; the static constructor assigns them.
		/// </summary>
		private static System.Type _tProxy;
		private static System.Type _tVoid;
		private static System.Type _tString;
		private static System.Type _tObject;
		private static System.Type _tObjectArray;
		private static System.Type _tBoolean;
		private static System.Type _tSByte;
		private static System.Type _tInt16;
		private static System.Type _tInt32;
		private static System.Type _tInt64;
		private static System.Type _tDouble;
		private static System.Type _tSingle;
		private static System.Type _tUInt16;
		private static System.Type _tUInt32;

		// the following cache dictionaries are primitive type-to-method 
		// maps for aiding in the generation of call to ilgen
		private static System.Collections.Hashtable opCodeTypeMapperLd;
		/// <summary>
		/// These map primitive types to the indirect load and store opcodes used for by-ref
		/// parameters and return values.
		/// </summary>
		private static System.Collections.Hashtable opCodeTypeMapperSt;

		// caches interface method objects retrieved via Reflection and maps them
		// to the interface name so the proxied method can find it as necessary
		private static System.Collections.Hashtable interfaceMethods;

		// interfaces whose methods have already been generated for the proxy type being built
		[System.ThreadStatic]
		private static System.Collections.Hashtable generatedInterfaces;

		/// <summary>
		/// Should the proxy be dynamically generated in memory, or as a dll?
		/// </summary>
        private static bool bGenProxyDll = false;

		static ProxyGenerator()
		{
			_tInvocation = typeof(InvocationHandler);
			_tGenerator = typeof(ProxyGenerator);
			_tProxy = typeof(Proxy);
			_tVoid = typeof(void);
			_tString = typeof(System.String);
			_tObject = typeof(System.Object);
			_tObjectArray = typeof(System.Object[]);
			_tBoolean = typeof(System.Boolean);
			_tSByte = typeof(System.SByte);
			_tInt16 = typeof(System.Int16);
			_tInt32 = typeof(System.Int32);
			_tInt64 = typeof(System.Int64);
			_tDouble = typeof(System.Double);
			_tSingle = typeof(System.Single);
			_tUInt16 = typeof(System.UInt16);
			_tUInt32 = typeof(System.UInt32);

			opCodeTypeMapperLd = new System.Collections.Hashtable();
			opCodeTypeMapperLd[_tBoolean] = System.Reflection.Emit.OpCodes.Ldind_I1;
			opCodeTypeMapperLd[_tSByte] = System.Reflection.Emit.OpCodes.Ldind_I1;
			opCodeTypeMapperLd[_tInt16] = System.Reflection.Emit.OpCodes.Ldind_I2;
			opCodeTypeMapperLd[_tInt32] = System.Reflection.Emit.OpCodes.Ldind_I4;
			opCodeTypeMapperLd[_tInt64] = System.Reflection.Emit.OpCodes.Ldind_I8;
			opCodeTypeMapperLd[_tDouble] = System.Reflection.Emit.OpCodes.Ldind_R8;
			opCodeTypeMapperLd[_tSingle] = System.Reflection.Emit.OpCodes.Ldind_R4;
			opCodeTypeMapperLd[_tUInt16] = System.Reflection.Emit.OpCodes.Ldind_U2;
			opCodeTypeMapperLd[_tUInt32] = System.Reflection.Emit.OpCodes.Ldind_U4;
			opCodeTypeMapperLd[typeof(char)] = System.Reflection.Emit.OpCodes.Ldind_U2;
			opCodeTypeMapperLd[typeof(byte)] = System.Reflection.Emit.OpCodes.Ldind_U1;

			opCodeTypeMapperSt = new System.Collections.Hashtable();
			opCodeTypeMapperSt[_tBoolean] = System.Reflection.Emit.OpCodes.Stind_I1;
			opCodeTypeMapperSt[_tSByte] = System.Reflection.Emit.OpCodes.Stind_I1;
			opCodeTypeMapperSt[_tInt16] = System.Reflection.Emit.OpCodes.Stind_I2;
			opCodeTypeMapperSt[_tInt32] = System.Reflection.Emit.OpCodes.Stind_I4;
			opCodeTypeMapperSt[_tInt64] = System.Reflection.Emit.OpCodes.Stind_I8;
			opCodeTypeMapperSt[_tDouble] = System.Reflection.Emit.OpCodes.Stind_R8;
			opCodeTypeMapperSt[_tSingle] = System.Reflection.Emit.OpCodes.Stind_R4;
			opCodeTypeMapperSt[_tUInt16] = System.Reflection.Emit.OpCodes.Stind_I2;
			opCodeTypeMapperSt[_tUInt32] = System.Reflection.Emit.OpCodes.Stind_I4;
			opCodeTypeMapperSt[typeof(char)] = System.Reflection.Emit.OpCodes.Stind_I2;
			opCodeTypeMapperSt[typeof(byte)] = System.Reflection.Emit.OpCodes.Stind_I1;

			interfaceMethods = new System.Collections.Hashtable();
		}

		/// <summary>
		/// Gets a methodinfo object that represents a method of the specified proxied type
		/// </summary>
		/// <param name="interfaceName">The name of the interface that the method belongs to</param>
		/// <param name="index">The index into the interface's method list that the method can be
		/// found (retrieved by reflection)</param>
		/// <returns>The method at the given index of the interface</returns>
		public static System.Reflection.MethodInfo getMethod(string interfaceName, int index)
		{
			// Generated proxy methods call this on every invocation with their interface's full
			// name and method index, so the cached array must keep the same order as GetMethods
			// returned during generation.
			System.Reflection.MethodInfo[] methods = (System.Reflection.MethodInfo[])interfaceMethods[interfaceName];
			return methods[index];
		}
		
		/// <summary>
		/// Adds an interface to the cache so we can faster lookup the methods
		/// at an individual call level against the list in this class.
		/// </summary>
		/// <param name="interfaceType">The interface whose methods are cached</param>
		public static void addInterface(System.Type interfaceType)
		{
			System.String interfaceName = interfaceType.FullName;
			// The first array cached for a name is kept; later calls never replace it, which keeps
			// the indices baked into existing proxies valid.
			if (interfaceMethods[interfaceName] == null)
				interfaceMethods[interfaceName] = interfaceType.GetMethods();
		}
		
		/// <summary>
		/// Generates a proxy type which implements a number of interfaces 
		/// and wraps calls to an InvocationHandler.
		/// </summary>
		/// <param name="proxyName">The name of the class to generate</param>
		/// <param name="interfaces">An array of interfaces that the class will inherit</param>
		/// <returns>A type object</returns>
		public static System.Type generateProxyType(string proxyName, System.Type[] interfaces)
		{
			System.Type proxyType = null;

			// Make sure some interfaces specified!
			if (interfaces != null)
			{
				// Setup context for dynamically generating/compiling assemblies (in memory or on disk)
				System.AppDomain domain = System.Threading.Thread.GetDomain();
				System.Reflection.AssemblyName assemblyName = new System.Reflection.AssemblyName();
				assemblyName.Name = "ProxyAssembly";
				assemblyName.Version = new System.Version(1, 0, 0, 0);
				System.Reflection.Emit.AssemblyBuilderAccess access = bGenProxyDll ? System.Reflection.Emit.AssemblyBuilderAccess.RunAndSave : System.Reflection.Emit.AssemblyBuilderAccess.Run;
				// Each call defines a new dynamic assembly, so every distinct interface set gets
				// its own assembly in the current domain.
				System.Reflection.Emit.AssemblyBuilder builder = domain.DefineDynamicAssembly(assemblyName, access);
				System.Reflection.Emit.ModuleBuilder moduleBuilder = bGenProxyDll ?
					builder.DefineDynamicModule("ProxyModule", proxyName + ".dll") : builder.DefineDynamicModule("ProxyModule");
				
				// Start creating the type definition
				System.Reflection.TypeAttributes typeAttrs = System.Reflection.TypeAttributes.Public | System.Reflection.TypeAttributes.Sealed;
		        // The generated type derives from Proxy, so it inherits the h field and can be
		        // cast to Proxy.
		        System.Reflection.Emit.TypeBuilder typeBuilder = moduleBuilder.DefineType(proxyName,
				                                                         typeAttrs,
			                                                         _tProxy,
			                                                         interfaces);
				
				// The InvocationHandler field inherited from Proxy receives the raw method invocations
				System.Reflection.FieldInfo invocationField = _tProxy.GetField("h");

                // Generates the constructor for the type, which stores a 'h' member variable
		        System.Reflection.ConstructorInfo ctorInfo = _tProxy.GetConstructor(new Type[]{_tInvocation});
				// The constructor takes only the handler, which matches what newProxyInstance
				// passes to Activator.CreateInstance.
				System.Reflection.Emit.ConstructorBuilder ctorBuilder = typeBuilder.DefineConstructor(System.Reflection.MethodAttributes.Family | System.Reflection.MethodAttributes.FamANDAssem, System.Reflection.CallingConventions.HasThis,  new Type[]{_tInvocation});
				System.Reflection.Emit.ILGenerator ctorIlg = ctorBuilder.GetILGenerator();
				// base(h)'s IL
				ctorIlg.Emit(System.Reflection.Emit.OpCodes.Ldarg_0);
				ctorIlg.Emit(System.Reflection.Emit.OpCodes.Ldarg_1);
				// This calls Proxy(InvocationHandler) on the new instance, which stores the
				// handler in h.
				ctorIlg.Emit(System.Reflection.Emit.OpCodes.Call, ctorInfo);
				ctorIlg.Emit(System.Reflection.Emit.OpCodes.Ret);

				// Go through all specified interfaces, generating code for the methods, create and return the proxy class.
				generatedInterfaces = new System.Collections.Hashtable();
				for (int i=0; i<interfaces.Length; i++)
					generateMethod(interfaces[i], invocationField, typeBuilder);

                // The type is created only after every method of every interface, including
                // inherited ones, has a body.
                proxyType = typeBuilder.CreateType();
				if (bGenProxyDll)
 					builder.Save(proxyName + ".dll");
			}
			
			// This returns null when interfaces is null.
			return proxyType;
		}

		/// <summary>
		/// Recursive function for generating the code that maps to methods for each interface, and subclasses
		/// in turn.
		/// </summary>
		/// <param name="interfaceType">the interface (currently) being generated</param>
		/// <param name="handlerField">the InvocationHandler field to map method calls to</param>
		/// <param name="typeBuilder">A TypeBuilder to use to construct the type methods' code context</param>
		private static void generateMethod(Type interfaceType, System.Reflection.FieldInfo handlerField, System.Reflection.Emit.TypeBuilder typeBuilder)
		{
			// Each interface's methods are defined only once on the type
			if (generatedInterfaces.Contains(interfaceType))
				return;
			generatedInterfaces[interfaceType] = interfaceType;

			// Cache the interface/method relationship
			addInterface(interfaceType);

			// Get all available methods of this interface and spit out a mapping 
			// for each with a proxy in generated code.			
			System.Reflection.MethodInfo[] methods = interfaceType.GetMethods();
			// Index i is emitted into the IL and later resolved through getMethod, so it must
			// follow the GetMethods order cached by addInterface.
			if (methods != null)
			{
				// Iterate through methods
				for (int i=0; i<methods.Length; i++)
				{
					// Setup a MethodBuilder to represent the proxy call
					System.Reflection.MethodInfo memberMethod = methods[i];
					System.Reflection.ParameterInfo[] parameters = memberMethod.GetParameters();
					int numParams = parameters.Length;
					System.Type[] methodParamTypes = new Type[numParams];
					for (int j=0; j<numParams; j++)
						methodParamTypes[j] = parameters[j].ParameterType;
					
					// Proxy methods are public, virtual and hide-by-sig, and take a new vtable slot
					// so that they implement the interface methods.
					System.Reflection.Emit.MethodBuilder methodBuilder = typeBuilder.DefineMethod(
						memberMethod.Name,
						System.Reflection.MethodAttributes.FamANDAssem | System.Reflection.MethodAttributes.Family |
						System.Reflection.MethodAttributes.Virtual | System.Reflection.MethodAttributes.HideBySig | System.Reflection.MethodAttributes.VtableLayoutMask,
						System.Reflection.CallingConventions.HasThis,
						memberMethod.ReturnType,
						methodParamTypes);
					System.Reflection.Emit.ILGenerator methodILGenerator = methodBuilder.GetILGenerator();

					// Determine the actual return type of the interface method
					Type retType = memberMethod.ReturnType;
					if (retType.Equals(_tVoid))
					{
						// Local 0 always exists, so the later uses of Ldloc_0 and Stloc_0 have a
						// slot even for void methods.
						methodILGenerator.DeclareLocal(_tObject);   // holds return value when declared void
					}
					else
					{
						methodILGenerator.DeclareLocal(retType);    // holds return value
					}
					// Local 1 holds the argument array, so the IL after the call can copy by-ref
					// values back from it.
					methodILGenerator.DeclareLocal(_tObjectArray);  // holds parameter array for passing to InvocationHandler
					// Local 2 is declared only for reference returns other than object, which is
					// the only path that uses Stloc_2.
					if (! retType.IsValueType && !retType.Equals(_tObject))
						methodILGenerator.DeclareLocal(_tObject);

					// Implement IL to put InvocationHandler onto eval stack
					methodILGenerator.Emit(System.Reflection.Emit.OpCodes.Ldarg_0);
					// Stack order must match invoke(proxy, method, args): the handler first, then
					// this as the proxy, then the MethodInfo, then the array.
					methodILGenerator.Emit(System.Reflection.Emit.OpCodes.Ldfld, handlerField);
					// Implement IL to call generator.getMethod dynamically
					methodILGenerator.Emit(System.Reflection.Emit.OpCodes.Ldarg_0);
					methodILGenerator.Emit(System.Reflection.Emit.OpCodes.Ldstr, interfaceType.FullName);
					methodILGenerator.Emit(System.Reflection.Emit.OpCodes.Ldc_I4, i);
					methodILGenerator.Emit(System.Reflection.Emit.OpCodes.Call, _tGenerator.GetMethod("getMethod", new System.Type[]{_tString, _tInt32}));
					
					// Build an array of objects which mirrors the parameter 
					// list for the method call
					methodILGenerator.Emit(System.Reflection.Emit.OpCodes.Ldc_I4, numParams);
					methodILGenerator.Emit(System.Reflection.Emit.OpCodes.Newarr, _tObject);
					if (numParams > 0)
					{
						// The array is saved in local 1 so it can be filled now and read again
						// after the call; when there are no parameters, the empty array stays on
						// the stack and goes straight to invoke.
						methodILGenerator.Emit(System.Reflection.Emit.OpCodes.Stloc_1);
						for (int j=0; j<numParams; j++) 
						{
							methodILGenerator.Emit(System.Reflection.Emit.OpCodes.Ldloc_1);
							methodILGenerator.Emit(System.Reflection.Emit.OpCodes.Ldc_I4, j);
							// Argument 0 is this, so parameter j is argument j+1.
							methodILGenerator.Emit(System.Reflection.Emit.OpCodes.Ldarg, (short)(j+1));
							// in and ref params must be converted to object
							if (methodParamTypes[j].IsValueType) 
							{
								methodILGenerator.Emit(System.Reflection.Emit.OpCodes.Box, methodParamTypes[j]);
							}
							else if (methodParamTypes[j].IsByRef)
							{
								// For a by-ref parameter, the current value is dereferenced into
								// the array so the handler sees the value rather than a pointer.
								Type paramType = methodParamTypes[j].GetElementType();
								if (paramType.IsValueType)
								{
									if (paramType.IsPrimitive)
										methodILGenerator.Emit((System.Reflection.Emit.OpCode)opCodeTypeMapperLd[paramType]);
									else
										methodILGenerator.Emit(System.Reflection.Emit.OpCodes.Ldobj, paramType);
									methodILGenerator.Emit(System.Reflection.Emit.OpCodes.Box, paramType);
								}
								else
								{
									methodILGenerator.Emit(System.Reflection.Emit.OpCodes.Ldind_Ref);
								}
							}
							methodILGenerator.Emit(System.Reflection.Emit.OpCodes.Stelem_Ref);
						}
						methodILGenerator.Emit(System.Reflection.Emit.OpCodes.Ldloc_1);
					}
					
					// call to the InvocationHandler for every all to this method
					methodILGenerator.Emit(System.Reflection.Emit.OpCodes.Callvirt, _tInvocation.GetMethod("invoke"));
					
					// Check if the method should return a value
					if (!retType.Equals(_tVoid)) 
					{
						// Cast the result of the method dispatch to correct type
						if (retType.IsValueType) 
						{
							// handle primitive return values
							methodILGenerator.Emit(System.Reflection.Emit.OpCodes.Unbox, retType);
							
							// 'for value types other than built-in primitive'
							// types, that necessitated the use of an unbox opcode,
	 						// the unbox instruction itself also serves to dereference
							// the boxed value, so be dereferenced.'
							// Therefore, for the following 'enum' type check,
							// don't use the ldobj opcode.
							if (retType.IsEnum) 
							{
								// Enum results are read as a 4-byte integer, which assumes the
								// enum's underlying type is int.
								methodILGenerator.Emit(System.Reflection.Emit.OpCodes.Ldind_I4);
							}
							else if (!retType.IsPrimitive) 
							{
								methodILGenerator.Emit(System.Reflection.Emit.OpCodes.Ldobj, retType);
							}
							else 
							{
								methodILGenerator.Emit((System.Reflection.Emit.OpCode)opCodeTypeMapperLd[retType]);
							}
						} 
						else if (!retType.Equals(_tObject))
						{
							// handle everything other than direct
							// object returns
							methodILGenerator.Emit(System.Reflection.Emit.OpCodes.Stloc_2);
							methodILGenerator.Emit(System.Reflection.Emit.OpCodes.Ldloc_2);
							methodILGenerator.Emit(System.Reflection.Emit.OpCodes.Castclass, retType);
						}						
						// The converted result is parked in local 0 so that out parameters can be
						// written back before the value is returned.
						methodILGenerator.Emit(System.Reflection.Emit.OpCodes.Stloc_0);
						
						// Process output parameters (from marshalling)
						for(int j=0; j<numParams; j++) {
							// After the call, each by-ref slot is written back from the array, so
							// changes the handler makes to args[j] reach the caller's variable.
							if (methodParamTypes[j].IsByRef) {
								// in stack we need index to stelem.ref,  item from object array local var, index of param in interface method, and the value
								methodILGenerator.Emit(System.Reflection.Emit.OpCodes.Ldarg, (short)(j+1));
								methodILGenerator.Emit(System.Reflection.Emit.OpCodes.Ldloc_1);
								methodILGenerator.Emit(System.Reflection.Emit.OpCodes.Ldc_I4, j);
								methodILGenerator.Emit(System.Reflection.Emit.OpCodes.Ldelem_Ref);
								Type paramType = methodParamTypes[j].GetElementType();
								if (paramType.IsValueType)
								{
									// Unbox_Any leaves the value itself on the stack, ready for
									// the indirect store into the address pushed by Ldarg.
									methodILGenerator.Emit(System.Reflection.Emit.OpCodes.Unbox_Any, paramType);
									if (paramType.IsPrimitive)
										methodILGenerator.Emit((System.Reflection.Emit.OpCode)opCodeTypeMapperSt[paramType]);
									else
										methodILGenerator.Emit(System.Reflection.Emit.OpCodes.Stobj, paramType);
								}
								else
								{
									methodILGenerator.Emit(System.Reflection.Emit.OpCodes.Stind_Ref);
								}
							}
						}

						// Load stack with result of method dispatch result
						methodILGenerator.Emit(System.Reflection.Emit.OpCodes.Ldloc_0);
					}
					else
					{
						// The handler's return value is discarded for void methods, so the stack
						// is empty at Ret.
						methodILGenerator.Emit(System.Reflection.Emit.OpCodes.Pop);

						// Process output parameters (from marshalling)
						for(int j=0; j<numParams; j++) {
							if (methodParamTypes[j].IsByRef) {
								// in stack we need index to stelem.ref,  item from object array local var, index of param in interface method, and the value
								methodILGenerator.Emit(System.Reflection.Emit.OpCodes.Ldarg, (short)(j+1));
								methodILGenerator.Emit(System.Reflection.Emit.OpCodes.Ldloc_1);
								methodILGenerator.Emit(System.Reflection.Emit.OpCodes.Ldc_I4, j);
								methodILGenerator.Emit(System.Reflection.Emit.OpCodes.Ldelem_Ref);
								Type paramType = methodParamTypes[j].GetElementType();
								if (paramType.IsValueType)
								{
									methodILGenerator.Emit(System.Reflection.Emit.OpCodes.Unbox_Any, paramType);
									if (paramType.IsPrimitive)
										methodILGenerator.Emit((System.Reflection.Emit.OpCode)opCodeTypeMapperSt[paramType]);
									else
										methodILGenerator.Emit(System.Reflection.Emit.OpCodes.Stobj, paramType);
								}
								else
								{
									methodILGenerator.Emit(System.Reflection.Emit.OpCodes.Stind_Ref);
								}
							}
						}
					}					
					methodILGenerator.Emit(System.Reflection.Emit.OpCodes.Ret);
				}
			}

			// Now recursively process inherited interfaces of this interface
			Type[] inheritanceList = interfaceType.GetInterfaces();
			foreach (Type subInterface in inheritanceList) 
			{
				// Methods of inherited interfaces also need bodies, otherwise CreateType fails;
				// GetInterfaces already returns all ancestors, so shared ones are reached more
				// than once but generated only once.
				generateMethod(subInterface, handlerField, typeBuilder);
			}
		}
	}
}
