using System;
using System.Collections.Generic;
using System.Reflection;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Finds types by name in the loaded assemblies and creates instances of them; used to rebuild
	/// settings from the type names stored with them, and to find classes, components and methods
	/// named in settings.
	/// </summary>
	public class ReflectionTypeHandler
	{
		private static ReflectionTypeHandler instance;

		/// <summary>
		/// Types found by their full name and by their short name.
		/// </summary>
		private Dictionary<string, Type> fullNames;

		private Dictionary<string, List<Type>> shortNames;

		private int assemblyCount = -1;

		public ReflectionTypeHandler()
		{

		}

		/// <summary>
		/// The shared instance.
		/// </summary>
		public static ReflectionTypeHandler Instance
		{
			get
			{
				if(instance == null)
				{
					instance = new ReflectionTypeHandler();
				}
				return instance;
			}
		}


		/*
		============================================================================
		Type names
		============================================================================
		*/
		/// <summary>
		/// The name a type is stored with: the full name, for generic types the full name of the
		/// generic type definition (e.g. 'VeldaRia.Makinom.FloatValue_ValueType`1').
		/// </summary>
		public static string GetGenericTypeName(Type type)
		{
			if(type == null)
			{
				return "";
			}
			if(type.IsGenericType && !type.IsGenericTypeDefinition)
			{
				type = type.GetGenericTypeDefinition();
			}
			return type.FullName != null ? type.FullName : type.Name;
		}

		/// <summary>
		/// True if the name names the type: its full name (as given by ToString), the stored generic
		/// name or the short name.
		/// </summary>
		public static bool IsTypeName(Type type, string name)
		{
			return !string.IsNullOrEmpty(name) && type != null &&
				(name == type.ToString() ||
				name == ReflectionTypeHandler.GetGenericTypeName(type) ||
				name == type.Name);
		}


		/*
		============================================================================
		Find types
		============================================================================
		*/
		/// <summary>
		/// Finds a class (or struct) by its full or short name.
		/// </summary>
		/// <returns>The type, or null if none is found.</returns>
		public Type GetType(string name)
		{
			return Find(name, null, false);
		}

		/// <summary>
		/// Finds a class by its full or short name that derives from the base type (generic type
		/// definitions included, e.g. 'VeldaRia.Makinom.FloatValue_ValueType`1' for
		/// FloatValue_BaseType).
		/// </summary>
		/// <returns>The type, or null if none is found.</returns>
		public Type GetType(string name, Type baseType)
		{
			return Find(name, baseType, false);
		}

		/// <summary>
		/// Finds a class or interface by its full or short name.
		/// </summary>
		public Type GetTypeOrInterface(string name)
		{
			return Find(name, null, true);
		}

		/// <summary>
		/// Finds an interface, or a class deriving from the base type, by its full or short name
		/// (e.g. components or the interfaces they implement).
		/// </summary>
		public Type GetTypeOrInterface(string name, Type baseType)
		{
			return Find(name, baseType, true);
		}

		private Type Find(string name, Type baseType, bool allowInterface)
		{
			if(string.IsNullOrEmpty(name))
			{
				return null;
			}
			name = name.Trim();

			Type type;
			lock(this)
			{
				Load();
				if(fullNames.TryGetValue(name, out type) &&
					ReflectionTypeHandler.Fits(type, baseType, allowInterface))
				{
					return type;
				}
				List<Type> list;
				if(shortNames.TryGetValue(name, out list))
				{
					for(int i = 0; i < list.Count; i++)
					{
						if(ReflectionTypeHandler.Fits(list[i], baseType, allowInterface))
						{
							return list[i];
						}
					}
				}
			}
			// closed generic names, e.g. 'System.Collections.Generic.List`1[System.Int32]'
			type = ReflectionTypeHandler.FindGeneric(name);
			if(type != null && ReflectionTypeHandler.Fits(type, baseType, allowInterface))
			{
				return type;
			}
			return null;
		}

		/// <summary>
		/// Finds a closed generic type by a name as Type.ToString gives it, e.g.
		/// 'VeldaRia.Makinom.FloatValue_ValueType`1[VeldaRia.Makinom.GameObjectSelection]'.
		/// </summary>
		private static Type FindGeneric(string name)
		{
			int open = name.IndexOf('[');
			if(open <= 0 || name[name.Length - 1] != ']')
			{
				return null;
			}
			Type definition = ReflectionTypeHandler.Instance.GetType(name.Substring(0, open));
			if(definition == null || !definition.IsGenericTypeDefinition)
			{
				return null;
			}
			List<Type> arguments = new List<Type>();
			int depth = 0;
			int start = open + 1;
			for(int i = start; i < name.Length; i++)
			{
				char c = name[i];
				if(c == '[')
				{
					depth++;
				}
				else if((c == ',' && depth == 0) || (c == ']' && depth == 0))
				{
					Type argument = ReflectionTypeHandler.Instance.GetType(name.Substring(start, i - start));
					if(argument == null)
					{
						return null;
					}
					arguments.Add(argument);
					start = i + 1;
				}
				else if(c == ']')
				{
					depth--;
				}
			}
			if(arguments.Count != definition.GetGenericArguments().Length)
			{
				return null;
			}
			try
			{
				return definition.MakeGenericType(arguments.ToArray());
			}
			catch(ArgumentException)
			{
				return null;
			}
		}

		private static bool Fits(Type type, Type baseType, bool allowInterface)
		{
			if(type.IsInterface)
			{
				return allowInterface && (baseType == null || baseType.IsInterface && baseType.IsAssignableFrom(type));
			}
			return baseType == null ||
				baseType == type ||
				baseType.IsAssignableFrom(type) ||
				type.IsSubclassOf(baseType) ||
				ReflectionTypeHandler.IsGenericSubclass(type, baseType);
		}

		/// <summary>
		/// True if a generic type definition derives from the (generic or not) base type.
		/// </summary>
		private static bool IsGenericSubclass(Type type, Type baseType)
		{
			Type check = type;
			while(check != null && check != typeof(object))
			{
				Type compare = check.IsGenericType ? check.GetGenericTypeDefinition() : check;
				if(compare == baseType ||
					(baseType.IsGenericType && compare == baseType.GetGenericTypeDefinition()))
				{
					return true;
				}
				if(baseType.IsInterface)
				{
					Type[] interfaces = check.GetInterfaces();
					for(int i = 0; i < interfaces.Length; i++)
					{
						Type face = interfaces[i].IsGenericType ? interfaces[i].GetGenericTypeDefinition() : interfaces[i];
						if(face == baseType || (baseType.IsGenericType && face == baseType.GetGenericTypeDefinition()))
						{
							return true;
						}
					}
				}
				check = check.BaseType;
			}
			return false;
		}

		/// <summary>
		/// Collects the types of all loaded assemblies; again when assemblies were loaded since.
		/// Called while locked.
		/// </summary>
		private void Load()
		{
			Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
			if(fullNames != null && assemblyCount == assemblies.Length)
			{
				return;
			}
			assemblyCount = assemblies.Length;
			fullNames = new Dictionary<string, Type>();
			shortNames = new Dictionary<string, List<Type>>();
			for(int i = 0; i < assemblies.Length; i++)
			{
				Type[] types;
				try
				{
					types = assemblies[i].GetTypes();
				}
				catch(ReflectionTypeLoadException e)
				{
					types = e.Types;
				}
				for(int j = 0; j < types.Length; j++)
				{
					Type type = types[j];
					if(type == null || type.FullName == null)
					{
						continue;
					}
					if(!fullNames.ContainsKey(type.FullName))
					{
						fullNames.Add(type.FullName, type);
					}
					List<Type> list;
					if(!shortNames.TryGetValue(type.Name, out list))
					{
						list = new List<Type>();
						shortNames.Add(type.Name, list);
					}
					list.Add(type);
				}
			}
		}

		/// <summary>
		/// All non-abstract classes that derive from T and have a constructor without
		/// parameters.
		/// </summary>
		private List<Type> FindAll(Type baseType)
		{
			List<Type> result = new List<Type>();
			lock(this)
			{
				Load();
				foreach(Type type in fullNames.Values)
				{
					if(type.IsClass && !type.IsAbstract && !type.ContainsGenericParameters &&
						baseType.IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
					{
						result.Add(type);
					}
				}
			}
			return result;
		}


		/*
		============================================================================
		Create instances
		============================================================================
		*/
		/// <summary>
		/// Creates an instance of every class that derives from T (e.g. all extensions of a system).
		/// </summary>
		public static List<T> FindAndCreateAll<T>()
		{
			List<T> result = new List<T>();
			List<Type> types = ReflectionTypeHandler.Instance.FindAll(typeof(T));
			for(int i = 0; i < types.Count; i++)
			{
				object created = ReflectionTypeHandler.Instance.CreateInstance(types[i]);
				if(created is T)
				{
					result.Add((T)created);
				}
			}
			return result;
		}

		/// <summary>
		/// Creates an instance of the type with its constructor without parameters (strings are
		/// created empty, arrays with no elements).
		/// </summary>
		/// <returns>The instance, or null if it can't be created.</returns>
		public object CreateInstance(Type type)
		{
			if(type == null || type.IsAbstract || type.IsInterface || type.ContainsGenericParameters)
			{
				return null;
			}
			if(typeof(string) == type)
			{
				return "";
			}
			if(type.IsArray)
			{
				return Array.CreateInstance(type.GetElementType(), 0);
			}
			if(typeof(UnityEngine.Object).IsAssignableFrom(type))
			{
				return null;
			}
			try
			{
				return Activator.CreateInstance(type, true);
			}
			catch(Exception e)
			{
				UnityEngine.Debug.LogWarning("Can't create an instance of " + type + ": " + e.Message);
			}
			return null;
		}

		/// <summary>
		/// Creates an instance of the named class that derives from the base type.
		/// </summary>
		/// <returns>The instance, or null if no such class is found or it can't be created.</returns>
		public object CreateInstance(string name, Type baseType)
		{
			return CreateInstance(GetType(name, baseType));
		}

		/// <summary>
		/// Creates an instance of the type with the constructor that takes the given parameter
		/// types.
		/// </summary>
		/// <returns>The instance, or null if it can't be created.</returns>
		public object CreateInstance(Type type, Type[] constTypes, object[] constValues)
		{
			if(constTypes == null || constTypes.Length == 0)
			{
				return CreateInstance(type);
			}
			if(type == null || type.IsAbstract || type.IsInterface || type.ContainsGenericParameters)
			{
				return null;
			}
			ConstructorInfo constructor = type.GetConstructor(
				BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
				null, constTypes, null);
			if(constructor != null)
			{
				try
				{
					return constructor.Invoke(constValues);
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogWarning("Can't create an instance of " + type + ": " + e.Message);
				}
			}
			return null;
		}


		/*
		============================================================================
		Methods
		============================================================================
		*/
		/// <summary>
		/// Finds a method with the parameter types in searchType. The name may lead through static
		/// fields and properties to an instance first (e.g. 'Instance.Spawn'): obj and searchType
		/// then change to that instance and its type.
		/// </summary>
		/// <param name="name">The method's name, optionally after a path of fields and properties.</param>
		/// <param name="types">The parameter types.</param>
		/// <param name="obj">The instance the method is called on (null for static methods).</param>
		/// <param name="searchType">The type the search starts at.</param>
		/// <returns>The method, or null if none is found.</returns>
		public MethodInfo GetMethod(string name, Type[] types, ref object obj, ref Type searchType)
		{
			if(string.IsNullOrEmpty(name) || searchType == null)
			{
				return null;
			}
			string[] path = name.Split('.');
			for(int i = 0; i < path.Length - 1; i++)
			{
				BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic |
					(obj == null ? BindingFlags.Static : BindingFlags.Instance);
				FieldInfo field = searchType.GetField(path[i], flags);
				if(field != null)
				{
					obj = field.GetValue(obj);
				}
				else
				{
					PropertyInfo property = searchType.GetProperty(path[i], flags);
					if(property == null || !property.CanRead)
					{
						return null;
					}
					obj = property.GetValue(obj, null);
				}
				if(obj == null)
				{
					return null;
				}
				searchType = obj.GetType();
			}
			BindingFlags methodFlags = BindingFlags.Public | BindingFlags.NonPublic |
				(obj == null ? BindingFlags.Static : BindingFlags.Instance);
			return searchType.GetMethod(path[path.Length - 1], methodFlags, null, types, null);
		}
	}
}
