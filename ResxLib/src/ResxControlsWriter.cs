using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace ResxLib
{
    /// <summary>
    /// Writes controls and components back as a designer resx; a fake type is written under its original type string.
    /// </summary>
    public class ResxControlsWriter
    {
        private static string TypeString(object obj)
        {
            if (FakeTypesUtills.IsFakeClass(obj))
                return FakeTypesUtills.GetOriginalObjectDescription(obj).typeStr;
            return obj.GetType().AssemblyQualifiedName;
        }

        private void WriteObject(object obj, string name, string siteName, ResXResourceWriter writer, Dictionary<string, object> customProperties)
        {
            writer.AddResource(">>" + name + ".Name", siteName);
            writer.AddResource(">>" + name + ".Type", TypeString(obj));

            bool fake = FakeTypesUtills.IsFakeClass(obj);
            foreach (PropertyInfo propInfo in obj.GetType().GetProperties())
            {
                if (!propInfo.CanWrite || !propInfo.PropertyType.IsSerializable || propInfo.Name == "Name")
                    continue;
                // as the designer writes a localizable form: its localizable properties, and all that a fake type took from the resx
                LocalizableAttribute localizable = (LocalizableAttribute)Attribute.GetCustomAttribute(propInfo, typeof(LocalizableAttribute));
                if (!(fake && propInfo.DeclaringType == obj.GetType()) && (localizable == null || !localizable.IsLocalizable))
                    continue;
                string key = name + "." + propInfo.Name;
                try
                {
                    if (customProperties != null && customProperties.ContainsKey(key))
                        writer.AddResource(key, customProperties[key]);
                    else
                        writer.AddResource(key, propInfo.GetValue(obj, null));
                }
                catch //not readable, or the writer cannot serialize it (Mono's Cursor): skipped
                {
                }
            }
        }

        /// <summary>
        /// Writes each control of the list once, the one whose parent is not in the list as $this, then each component.
        /// </summary>
        public void WriteToResx(List<Control> controls, List<IComponent> components, Dictionary<string, object> customProperties, Stream outResxStream)
        {
            ResXResourceWriter writer = new ResXResourceWriter(outResxStream);
            try
            {
                foreach (Control control in controls)
                {
                    if (control.Parent == null || !controls.Contains(control.Parent))
                    {
                        WriteObject(control, "$this", control.Name, writer, customProperties);
                        continue;
                    }
                    WriteObject(control, control.Name, control.Name, writer, customProperties);
                    Control parent = control.Parent;
                    bool parentIsRoot = parent.Parent == null || !controls.Contains(parent.Parent);
                    writer.AddResource(">>" + control.Name + ".Parent", parentIsRoot ? "$this" : parent.Name);
                }

                if (components != null)
                    foreach (IComponent component in components)
                        if (component.Site != null && component.Site.Name != null)
                            WriteObject(component, component.Site.Name, component.Site.Name, writer, customProperties);
            }
            finally
            {
                writer.Generate();
            }
        }
    }
}
