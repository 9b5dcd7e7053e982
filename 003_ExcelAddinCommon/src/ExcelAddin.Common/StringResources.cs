/*
 * Looks up localized strings by name from the Lang.AddinStrings resources of the assembly named
 * Globals.defaultNameSpace. The singleton's constructor builds the shared ResourceManager that
 * LoadString reads.
 */
namespace Pelrovia.EM.ExcelAddin.Common
{
    using System.Text;
    using System.Reflection;
    using System.Resources;

    public sealed class StringResources
    {   
        private static readonly StringResources _instance = new StringResources();

        private static ResourceManager resourceManager;

        public static StringResources Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// Private Constructor
        /// </summary>
        private StringResources()
        {
            Assembly executingAssembly = System.Reflection.Assembly.Load(Globals.defaultNameSpace);
            resourceManager = new ResourceManager(Globals.defaultNameSpace + ".Lang.AddinStrings", executingAssembly);    
        }

        public static string LoadString(string stringResourceName)
        {
            // Uses the current UI culture and returns null when no resource has this name.
            return resourceManager.GetString(stringResourceName);
        }
    }
}
