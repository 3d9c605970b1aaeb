/*
 * Reads the entries of a designer resx into one ObjectDescription per object name, splitting each
 * key at its last dot into the owner name and the entry name and dropping a leading ">>". Type
 * entries set the type string, Parent entries move the item into its parent's children, and the
 * Name entry and plain keys become properties. Any name seen first, whether as an owner or as a
 * parent, enters both maps; a Parent entry later removes it from the unparented ones. After
 * reading, "$this" becomes the root and is taken out of the unparented set.
 */
using System.Collections;
using System.Collections.Generic;
using System.Resources;
using m7plib;

namespace ResxLib
{
    /// <summary>
    /// Reads a designer resx (">>name.Type", ">>name.Parent", "name.Property") into object descriptions.
    /// </summary>
    public class ResxControlsParser
    {
        private Dictionary<string, ObjectDescription> allObjects = new Dictionary<string, ObjectDescription>();
        private Dictionary<string, ObjectDescription> nonParentedControls = new Dictionary<string, ObjectDescription>();
        private ObjectDescription root;

        public Dictionary<string, ObjectDescription> NonParentedControls { get { return nonParentedControls; } }

        public ObjectDescription Root { get { return root; } }

        /// <summary>
        /// Because a parent named before its own entries is created here too, later entries for
        /// that name land on the same object.
        /// </summary>
        private ObjectDescription GetOrAddItem(string name)
        {
            ObjectDescription item;
            if (!allObjects.TryGetValue(name, out item))
            {
                item = new ObjectDescription();
                allObjects.Add(name, item);
                nonParentedControls.Add(name, item);
            }
            return item;
        }

        public void ParseReader(ResXResourceReader reader)
        {
            foreach (DictionaryEntry de in reader)
            {
                string key = de.Key.ToString();
                // The last dot is used, so ">>split1.Panel1.Name" gives the name "split1.Panel1"
                // and the entry "Name"; a key with no dot is skipped.
                int dot = key.LastIndexOf('.');
                if (dot < 0)
                    continue;
                string name = key.Substring(0, dot);
                string nameProp = key.Substring(dot + 1);
                if (name.StartsWith(">>"))
                    name = name.Substring(2);

                ObjectDescription item = GetOrAddItem(name);
                if (nameProp == "Type")
                {
                    item.typeStr = (string)de.Value;
                }
                else if (nameProp == "Parent")
                {
                    // An item stays unparented only until its first Parent entry; a parent that
                    // never gets a Type entry keeps a null type string.
                    nonParentedControls.Remove(name);
                    GetOrAddItem((string)de.Value).children.Add(item);
                }
                else if (nameProp == "Name" || !key.StartsWith(">>")) //the designer's other ">>" entries (ZOrder) are no properties
                {
                    ObjectPropertyDescription prop = new ObjectPropertyDescription();
                    prop.name = nameProp;
                    prop.value = de.Value;
                    // The type string stays null for a null value.
                    if (de.Value != null)
                        prop.typeStr = de.Value.GetType().AssemblyQualifiedName;
                    item.properties.Add(prop);
                }
            }

            // Root stays null when the resx has no $this entries; removing it keeps CreateControls
            // from building the root twice.
            allObjects.TryGetValue("$this", out root);
            nonParentedControls.Remove("$this");
        }
    }
}
