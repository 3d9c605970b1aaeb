/*
 * Serves ResXResourceReader as its ITypeResolutionService. All three GetType overloads run through
 * the last one, which tries Type.GetType first. When that fails, the name is wrapped in an
 * ObjectDescription and passed to onTypeMapping, the same event type that the factory raises.
 */
using System;
using System.ComponentModel.Design;
using System.Reflection;
using m7plib;

namespace ResxLib
{
    /// <summary>
    /// Resolves the value types of a resx for ResXResourceReader; a name that Type.GetType cannot resolve goes to onTypeMapping.
    /// </summary>
    public class ResxTypesResolver : ITypeResolutionService
    {
        public event EventHandler<MlTypeMap> onTypeMapping;

        public Type GetType(string name)
        {
            return GetType(name, false, false);
        }

        public Type GetType(string name, bool throwOnError)
        {
            return GetType(name, throwOnError, false);
        }

        public Type GetType(string name, bool throwOnError, bool ignoreCase)
        {
            // No exception is thrown here, so the mapping handler still gets a chance at the name.
            Type type = Type.GetType(name, false, ignoreCase);
            if (type == null && onTypeMapping != null)
            {
                ObjectDescription desc = new ObjectDescription();
                desc.typeStr = name;
                MlTypeMap map = new MlTypeMap(desc);
                onTypeMapping(this, map);
                type = map.typeType;
            }
            // throwOnError takes effect only after both Type.GetType and the mapping have failed.
            if (type == null && throwOnError)
                throw new TypeLoadException(name);
            return type;
        }

        public Assembly GetAssembly(AssemblyName name)
        {
            return GetAssembly(name, false);
        }

        public Assembly GetAssembly(AssemblyName name, bool throwOnError)
        {
            return Assembly.Load(name);
        }

        public string GetPathOfAssembly(AssemblyName name)
        {
            return GetAssembly(name).Location;
        }

        /// <summary>
        /// Assemblies are not tracked; this call does nothing.
        /// </summary>
        public void ReferenceAssembly(AssemblyName name)
        {
        }
    }
}
