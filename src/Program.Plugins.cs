using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Thorlabs.TELDEVIA.CoreInterfaces;
using Thorlabs.TELDEVIA.ThorCamInterfaces;

namespace Thorlabs.TELDEVIA.SolneNo
{
    /// <summary>
    /// The plugins of the start: assemblies in the Plugins folder beside the program.
    /// </summary>
    public static partial class Program
    {
        private static readonly Dictionary<string, List<Type>> pluginTypesByFolder = new Dictionary<string, List<Type>>();

        public static string PluginFolder => Path.Combine(Path.GetDirectoryName(typeof(Program).Assembly.Location), "Plugins");

        /// <summary>
        /// Creates one instance of each plugin type of the folder's assemblies (loaded on the first
        /// call; one that fails is reported and skipped). Called once a live window.
        /// </summary>
        public static List<PluginWithParameters> CreatePlugins(IMessageReporter messageReporter, string pluginFolder = null)
        {
            pluginFolder = pluginFolder ?? PluginFolder;
            if (!pluginTypesByFolder.TryGetValue(pluginFolder, out List<Type> pluginTypes))
            {
                pluginTypes = new List<Type>();
                foreach (string file in Directory.Exists(pluginFolder) ? Directory.GetFiles(pluginFolder, "*.dll") : new string[0])
                {
                    try
                    {
                        pluginTypes.AddRange(Assembly.LoadFrom(file).GetExportedTypes().Where(type => !type.IsAbstract
                            && typeof(IThorCamPlugin_v1).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null));
                    }
                    catch (Exception ex)
                    {
                        messageReporter.ReportMessage("The plugin " + Path.GetFileName(file) + " could not be loaded.", ex.ToString(), MessageTypeHint.Warning);
                    }
                }
                pluginTypesByFolder[pluginFolder] = pluginTypes;
            }
            return pluginTypes.Select(type => new PluginWithParameters((IThorCamPlugin_v1)Activator.CreateInstance(type))).ToList();
        }
    }
}
