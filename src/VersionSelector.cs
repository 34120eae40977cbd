using System.IO;
using System.Reflection;

namespace SynoVan
{
    public static class VersionSelector
    {
        /// <summary>
        /// Writes the embedded resource nameSpace.internalFilePath.resourceName of this program to
        /// outDirectory under resourceName. An existing file is replaced whole, so no tail of the
        /// game's own, longer file stays behind.
        /// </summary>
        public static void Extract(string nameSpace, string outDirectory, string internalFilePath, string resourceName)
        {
            Assembly assembly = typeof(VersionSelector).Assembly;
            using (Stream resource = assembly.GetManifestResourceStream(nameSpace + "." + internalFilePath + "." + resourceName))
            using (FileStream file = new FileStream(Path.Combine(outDirectory, resourceName), FileMode.Create))
            {
                resource.CopyTo(file);
            }
        }
    }
}
