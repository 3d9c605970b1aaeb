/*
 * Resolves type names to Type objects using two caches filled by LoadMappingData: the exported
 * types of the assembly that defines Form, and the exported types of mapping assemblies loaded
 * from disk. searchMapping first looks for a match in the mapping-assembly types. It then falls
 * back to the first mapping class whose name is a prefix of the given name, and resolves that
 * class's design type. Until LoadMappingData runs, both caches and the mapping list are empty, so
 * searchMapping returns null.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.Resources;
using m7plib;

namespace ResxLib
{
   public class CustomTypesResolver
    {
       private List<Type> typesCache3d = new List<Type>();
       private List<Type> typesCacheStd = new List<Type>();

       private List<MappingTypesData> mappingData;

       public CustomTypesResolver()
       {
           this.mappingData = new List<MappingTypesData>();
       }

       private Type[] getTypesByNameLike(string name)
       {
           List<Type> resTypes = new List<Type>();

           foreach(Type t in typeof(Form).Assembly.GetExportedTypes()){
                if (name.IndexOf(t.Name, StringComparison.InvariantCultureIgnoreCase) > 0)
                    resTypes.Add(t);
           }

           return resTypes.ToArray();
       }

       /// <summary>
       /// Returns the first non-null of these: a containment match in the mapping-assembly cache;
       /// or, for the first MappingClass in load order whose name prefixes the given name,
       /// Type.GetType of its design class, then a containment match in the standard cache, then
       /// one in the mapping-assembly cache. Once a prefix matches, that result is returned even if
       /// null, and later mapping classes are not tried.
       /// </summary>
       public Type searchMapping(string name)
       {
           Type foundMapping = null;

           // first search for exact type
           foundMapping = searchType(name, typesCache3d);

           if (foundMapping == null)
           {
               foreach (MappingTypesData md in mappingData)
               {
                   foreach (MappingClass mc in md.MappingClasses)
                   {
                       if (name.StartsWith(mc.name))
                       {
                           // проверяем в стандартных классах
                            foundMapping = Type.GetType(mc.designClass);

                            if (foundMapping == null)
                            {
                                foundMapping = searchType(mc.designClass, typesCacheStd);
                            }

                            if(foundMapping == null)
                            {
                                foundMapping = searchType(mc.designClass, typesCache3d);
                            }

                           return foundMapping;
                       }
                   }
               }
           }

           return foundMapping;
       }

       /// <summary>
       /// Matches by short type name, case-insensitively, anywhere inside typeName. On equal
       /// lengths the type earlier in the list is kept, because the length comparison is strict.
       /// </summary>
       private Type searchType(string typeName, List<Type> types)
       {
           Type found = null;
           foreach (Type t in types)
           {
               // the longest contained name wins: LinkLabel, not Label
               if (typeName.IndexOf(t.Name, StringComparison.InvariantCultureIgnoreCase) >= 0 && (found == null || t.Name.Length > found.Name.Length))
               {
                   found = t;
               }
           }

           return found;
       }


       /// <summary>
       /// Both caches are rebuilt from scratch on each call. Assembly files that do not exist are
       /// skipped without error.
       /// </summary>
       public void LoadMappingData(List<MappingTypesData> mappingData)
       {
           typesCacheStd.Clear();
           foreach (Type t in typeof(Form).Assembly.GetExportedTypes())
           {
               typesCacheStd.Add(t);
           }


           typesCache3d.Clear();
           foreach (MappingTypesData md in mappingData)
           {
               if (md.MappingAssemblies != null)
               {
                   foreach (MappingAssembly ma in md.MappingAssemblies)
                   {
                       if (System.IO.File.Exists(ma.name))
                       {
                           Assembly a = Assembly.LoadFrom(ma.name);
                           foreach (Type t in a.GetExportedTypes())
                           {
                               typesCache3d.Add(t);
                           }
                       }
                   }
               }
           }

           this.mappingData.Clear();
           this.mappingData.AddRange(mappingData);
       }

    }
}
