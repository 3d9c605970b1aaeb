using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace LibRes
{
    /// <summary>
    /// Logic to reflect a control type from an xml file (apply to 3drad or general not WinForm)
    /// </summary>
    public class CustomTypesResolver
    {        
        List<MappingTypesData> mappingData;

        List<Type> typesCache3d = new List<Type>();
        List<Type> typesCacheStd = new List<Type>();

        /// <summary>
        /// Set data.. the mappings are loaded later through LoadMappingData
        /// </summary>
        public CustomTypesResolver()
        {
            mappingData = new List<MappingTypesData>();
        }

        /// <summary>
        /// Look for a standard .NET like type (like MyText1 -> TextBox)
        /// </summary>      
        private Type[] getTypesByNameLike(string name)
        {
            List<Type> types = new List<Type>();
            // Scans every exported Windows Forms type on each call; the cached typesCacheStd is
            // not used here.
            Type[] stdTypes = Assembly.GetAssembly(typeof(Form)).GetExportedTypes();
            foreach (Type type in stdTypes)
            {
                // The match requires the type name to appear after position 0, so
                // "StandardTextBox" matches TextBox but a bare "TextBox" does not match itself.
                if (name.IndexOf(type.Name, StringComparison.InvariantCultureIgnoreCase)>0)
                    types.Add(type);
            }
            return types.ToArray();
        }

        /// <summary>
        /// If several types possible for a design, search for one which have the typical properties used in the resx 
        /// (ie for the 3d environment: Standard.Button instead of Text3d.button when there is a "StandardButton3d.btn1"
        /// in the resx design
        /// </summary>
        /// <param name="item"></param>
        /// <param name="possibleTypes"></param>
        /// <returns></returns>
        private Type getBestStdMatchByProperties(ResxControlItem item, Type[] possibleTypes)
        {
            // The longest name wins (LinkLabel, not Label); the item itself is not yet
            // consulted, so among equal names the order follows GetExportedTypes.
            Type best = null;
            foreach (Type type in possibleTypes)
                if (best == null || type.Name.Length > best.Name.Length)
                    best = type;
            return best;
        }

        /// <summary>
        /// Search for a .Net like Type (from a 3d environment specific designation like "StandardForm3d" which should map to
        /// System.Windows.Forms.Form)
        /// </summary>        
        public Type searchStdTypeLike(ResxControlItem item)
        {
            Type[] possibleTypes = getTypesByNameLike(item.typeStr);//search for the .Net standard similar (i.e for "tab3d" -> "System.Windows.Forms.Tab"
            return getBestStdMatchByProperties(item, possibleTypes);
        }


        /// <summary>
        /// The searching for the runtime controls is faster if we specify the class (2-3 seconds for about 1800 design controls 
        /// instead about 90 seconds with a generic search !)..
        /// Eg: for typeStr="StandardForm3d" would search for all object in the assembly where Name="System.Windows.Forms.Form"
        /// But it's not trivial to do it NOT hardcoded, because a given a design class like Form3d there isn't a standard way
        /// to map it to a real class; there is no a way to
        /// read such info:
        ///      (
        ///       * attributes in class?
        ///       * xml file with list of defined classes?
        ///       * how to load classes from assembly if they are attributed...asssemblies are component-specific (3drad, x/w/f forms)
        ///      )
        /// At the end this is all about hacking around...
        /// </summary>    
        public Type searchMapping(ResxControlItem item)
        {
            Type tempType = null;

            //first try to resolve it through all readed assemblies
            tempType = searchType(item.typeStr, typesCache3d);
            if (tempType != null)
                return tempType;

            //then loop through the mappings
            foreach (MappingTypesData data in mappingData)
            {
                if (data.MappingClasses == null)
                    continue;
                foreach (MappingClass mapping in data.MappingClasses)
                {
                    // Prefix match, case-sensitive, first mapping in file order wins; later
                    // mappings sharing a prefix are never reached.
                    if (item.typeStr.StartsWith(mapping.name))
                    {
                        // Type.GetType only finds types in mscorlib or the calling assembly unless
                        // designClass is assembly-qualified.
                        tempType = Type.GetType(mapping.designClass); //fully qualified
                        if (tempType == null)
                            tempType = searchType(mapping.designClass, typesCacheStd); //search for stdtypes                       
                        if (tempType == null)
                            tempType = searchType(mapping.designClass, typesCache3d); //search in 3d assemblies
                        // Returns even when nothing resolved, so a null here ends the search
                        // instead of trying later mappings.
                        return tempType;
                    }
                }
            }
            return tempType;
        }

        /// <summary>
        /// From Type in memory
        /// </summary>        
        private Type searchType(string typeName, List<Type> types)
        {
            Type best = null;
            foreach (Type type in types)
            {
                // Unlike getTypesByNameLike, the type name may occur anywhere, so a mapping to a
                // bare "TextBox" finds TextBox; case-insensitive, the longest name wins, the first
                // in list order among equals.
                if (typeName.IndexOf(type.Name, StringComparison.InvariantCultureIgnoreCase) >= 0 && (best == null || type.Name.Length > best.Name.Length))
                    best = type;
            }
            return best;
        }

        /// <summary>
        /// Init the assemblies and mapping list
        /// </summary>
        public void LoadMappingData(MappingTypesData[] mappingData)
        {
            typesCacheStd.Clear();
            Type[] types = Assembly.GetAssembly(typeof(Form)).GetExportedTypes();
            foreach (Type type in types)
                typesCacheStd.Add(type);            


            //read all the assemlbies
            typesCache3d.Clear();

            foreach (MappingTypesData data in mappingData)
            {

                if (data.MappingAssemblies != null)
                {
                    foreach (MappingAssembly a in data.MappingAssemblies)
                    {
                        // LoadFrom resolves relative names against the current directory; a
                        // missing or bad assembly throws and leaves the caches partly filled while
                        // the old mappingData stays in place.
                        Assembly loadedAssembly = Assembly.LoadFrom(a.name);

                        types = loadedAssembly.GetExportedTypes();
                        foreach (Type type in types)
                        {
                            typesCache3d.Add(type);
                        }
                    }
                }
            }

            // Mappings are swapped only after every assembly loaded, so a failed load keeps the
            // previous mapping list.
            this.mappingData.Clear();
            this.mappingData.AddRange(mappingData);                
        }


    }   
}
