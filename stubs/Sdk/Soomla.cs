// Stand-in for the Soomla Traceback SDK (Soomla.Traceback): Initialize registers every subclass of
// NativeTracebackIntegration in the loaded assemblies through its static Instance, keeping each
// integration's name, version and dependencies. Soomla.Store is only imported by the game.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Soomla.Traceback
{
    public abstract class NativeTracebackIntegration
    {
        public abstract string GetIntegrationName();
        public abstract string GetIntegrationDisplayName();
        public abstract string GetIntegrationVersion();
        public abstract string[] GetDependencies();
        public abstract string GetiOSClassName();
        public abstract string GetAndroidClassName();
    }

    public static class SoomlaTraceback
    {
        public static readonly List<NativeTracebackIntegration> integrations = new List<NativeTracebackIntegration>();

        public static void Initialize(string gameKey)
        {
            var types = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                .Where(t => t.IsSubclassOf(typeof(NativeTracebackIntegration)) && !t.IsAbstract);
            foreach (var t in types)
            {
                var instance = (NativeTracebackIntegration)t.GetProperty("Instance", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)?.GetValue(null);
                if (instance == null || integrations.Any(i => i.GetType() == t)) continue;
                integrations.Add(instance);
                UnityEngine.Debug.Log("Soomla integration " + instance.GetIntegrationName() + " " + instance.GetIntegrationVersion()
                    + " (" + string.Join(", ", instance.GetDependencies()) + ")");
            }
        }
    }
}

namespace Soomla.Store
{
    /// <summary>The game imports this namespace and uses nothing from it.</summary>
    internal static class StoreNamespace { }
}
