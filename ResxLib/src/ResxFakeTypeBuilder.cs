/*
 * Generates at run time a class, named by FakeTypesUtills.fakeClassName, that derives from
 * FakeControl or FakeComponent. It exposes one read/write property for each described property
 * whose type can be resolved. CompileResultType drives the work: GetTypeBuilder picks the base
 * type and opens a fresh dynamic assembly, and CreateProperty adds a field-backed property for
 * each entry. A final property holds the ObjectDescription itself, so FakeTypesUtills can read and
 * write it by reflection.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;
using m7plib;
using LibRes;
using System.Windows.Forms;

namespace ResxLib
{
    public static class ResxFakeTypeBuilder
    {
        static private Type GetParentType(ObjectDescription objDesc)
        {
            int visualPropertiesCount = 0;

            foreach (ObjectPropertyDescription prop in objDesc.properties)
            {
                if (Array.Exists(VisualProperties, n => n == prop.name))
                {
                    visualPropertiesCount++;
                }
            }

            // The count must equal the number of names in VisualProperties. With both Location and
            // Size described the result is FakeControl; with only Size (a count of 1 of 2) it is
            // FakeComponent.
            if (visualPropertiesCount == VisualProperties.Length)
                return typeof(FakeControl);
            else
                return typeof(FakeComponent);
        }

        static string[] VisualProperties = new string[] { "Location", "Size" };

        static public Type CompileResultType(ObjectDescription objDesc, Type parentType)
        {
            TypeBuilder tb = GetTypeBuilder(objDesc, parentType);
            tb.DefineDefaultConstructor(
                    MethodAttributes.Public | MethodAttributes.SpecialName | MethodAttributes.RTSpecialName);

            foreach (ObjectPropertyDescription prop in objDesc.properties)
            {
                // The false argument makes an unresolvable type string return null rather than
                // throw, so that property is left out of the generated type.
                Type propType = Type.GetType(prop.typeStr, false);
                if (propType != null)
                {
                    CreateProperty(tb, prop.name, propType);
                }
            }

            CreateProperty(tb, FakeTypesUtills.mlOriginalObjectDesc, typeof(ObjectDescription));
            
            return tb.CreateType();
        }

        /// <summary>
        /// Cuts an assembly-qualified name at the first comma, so "System.Drawing.Size,
        /// System.Drawing" becomes "System.Drawing.Size"; a string with no comma is returned
        /// unchanged.
        /// </summary>
        static private string TrimTypeStr(string typeStr)
        {
            int classNameEnd = typeStr.IndexOf(",");

            if (classNameEnd >= 0)
                return typeStr.Substring(0, classNameEnd);

            return typeStr;
        }

        static private TypeBuilder GetTypeBuilder(ObjectDescription objDesc, Type parentType)
        {
            Type realParent = parentType;
            if (realParent == null)
            {
                realParent = GetParentType(objDesc);
            }

            // Each call defines its own dynamic assembly, so generated types can share one name
            // without colliding in a single module; IsFakeClass relies on that shared short name.
            // AssemblyBuilderAccess.Run keeps the assembly in memory only.
            string typeName = FakeTypesUtills.fakeClassName;
            AssemblyName assemblyName = new AssemblyName(typeName);
            AssemblyBuilder assemblyBuilder = AppDomain.CurrentDomain.DefineDynamicAssembly(assemblyName, AssemblyBuilderAccess.Run);
            ModuleBuilder moduleBuilder = assemblyBuilder.DefineDynamicModule("MainModule");
            return moduleBuilder.DefineType(typeName,
                    TypeAttributes.Public |
                    TypeAttributes.Class |
                    TypeAttributes.AutoClass |
                    TypeAttributes.UnicodeClass |
                    TypeAttributes.BeforeFieldInit |
                    TypeAttributes.AutoLayout, realParent);
        }

        static private void CreateProperty(TypeBuilder tb, string propertyName, Type propertyType)
        {
            // For a property named Text this yields a public field _Text and the accessors
            // get_Text and set_Text.
            FieldBuilder fieldBuilder = tb.DefineField("_" + propertyName, propertyType, FieldAttributes.Public);

            PropertyBuilder propertyBuilder = tb.DefineProperty(propertyName, PropertyAttributes.HasDefault, propertyType, null);
            MethodBuilder getPropMthdBldr = tb.DefineMethod("get_" + propertyName,
                MethodAttributes.Public |
                MethodAttributes.HideBySig |
                MethodAttributes.SpecialName,
                propertyType,
                Type.EmptyTypes);

            ILGenerator getIL = getPropMthdBldr.GetILGenerator();

            getIL.Emit(OpCodes.Ldarg_0);
            getIL.Emit(OpCodes.Ldfld, fieldBuilder);
            getIL.Emit(OpCodes.Ret);

            MethodBuilder setPropMthdBldr =
                tb.DefineMethod("set_" + propertyName,
                  MethodAttributes.Public |
                  MethodAttributes.HideBySig |
                  MethodAttributes.SpecialName,
                  null, new Type[] { propertyType });

            // The setter stores its argument into the same backing field that the getter loads,
            // then returns.
            ILGenerator setIL = setPropMthdBldr.GetILGenerator();
            System.Reflection.Emit.Label end = setIL.DefineLabel();
            System.Reflection.Emit.Label lMarkSet = setIL.DefineLabel();

            setIL.MarkLabel(end);
            setIL.Emit(OpCodes.Ldarg_0);
            setIL.Emit(OpCodes.Ldarg_1);
            setIL.Emit(OpCodes.Stfld, fieldBuilder);
            setIL.Emit(OpCodes.Nop);
            setIL.MarkLabel(lMarkSet);
            setIL.Emit(OpCodes.Ret);

            // Without attaching the accessors, PropertyInfo.GetValue and SetValue, as used by
            // FakeTypesUtills, would have no methods to call.
            propertyBuilder.SetGetMethod(getPropMthdBldr);
            propertyBuilder.SetSetMethod(setPropMthdBldr);
        }
    }
}
