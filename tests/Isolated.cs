// Test helper: runs a test body inside a fresh copy of the game's assemblies (stand-ins, game,
// host and these tests), so the game's statics start new and the body can look at live objects.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;

public class Isolated : AssemblyLoadContext
{
	static readonly string[] Own = { "Stubs", "Assembly-CSharp", "Host", "Tests" };

	Isolated() : base(isCollectible: true) { }

	protected override Assembly Load(AssemblyName name)
	{
		if (Array.IndexOf(Own, name.Name) < 0) return null;
		return LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
	}

	/// <summary>Calls the public static method TYPE.METHOD(args) of this test assembly in a fresh copy.</summary>
	public static object Run(string type, string method, params object[] args)
	{
		Isolated context = new Isolated();
		try
		{
			MethodInfo m = context.LoadFromAssemblyName(new AssemblyName("Tests")).GetType(type).GetMethod(method);
			return m.Invoke(null, args);
		}
		catch (TargetInvocationException e) { throw e.InnerException; }
		finally { context.Unload(); }
	}
}
