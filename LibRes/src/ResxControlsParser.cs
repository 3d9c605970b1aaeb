/*
 * Groups flat resx entries with dot-separated keys into ResxControlItem trees. The first key
 * segment, with any ">>" prefix removed, names the object; a three-part key names an embedded
 * sub-object such as "obj.Panel1". The last segment decides the effect: "Type" sets the type
 * string, "Parent" links the item under another, and anything else becomes a property. The item
 * keyed "$this" becomes Root, and top-level items without a parent stay in NonParentedControls.
 */
using System;
using System.ComponentModel.Design;
using System.Resources;
using System.Collections;
using System.Collections.Generic;

namespace LibRes
{
	public class ResxControlsParser
   {
		public Dictionary<string, ResxControlItem> NonParentedControls
		{
			get
			{
				return nonParentedControls;
			}
		}

		public Dictionary<string, ResxControlItem> AllObjects
		{
			get
			{
				return allControls;
			}
		}

		public ResxControlItem Root
		{
			get
			{
				return root;
			}
		}

		public ResxControlsParser()
      {
			allControls = new Dictionary<string, ResxControlItem>();
			nonParentedControls = new Dictionary<string, ResxControlItem>();
      }

		/// <summary>
		/// Returns the existing item, or creates it. A dotted name "a.b" is placed in a's embedded
		/// list, creating a placeholder "a" as unparented if it was not seen yet; undotted new
		/// names start out unparented.
		/// </summary>
		private ResxControlItem GetOrAddItem(string name)
      {
         ResxControlItem controlItem = null;
         if (!allControls.TryGetValue(name, out controlItem))
         {
            controlItem = new ResxControlItem();
            allControls.Add(name, controlItem);

            string[] names = name.Split(new char[] { '.' });
            if (names.Length > 1)
            {
               string parentName = names[0];
               ResxControlItem parentItem = null;
               if (!allControls.TryGetValue(parentName, out parentItem))
               {
                  parentItem = new ResxControlItem();
                  allControls.Add(parentName, parentItem);
                  nonParentedControls.Add(parentName, parentItem);
               }
               parentItem.embedded.Add(controlItem);
            }
            else 
            {
               nonParentedControls.Add(name, controlItem);
            }
         }

         return controlItem;
      }

		/// <summary>
		/// Example: "&gt;&gt;button1.Parent" = "$this" strips "&gt;&gt;", adds button1 to $this's
		/// children and removes it from the unparented set. "split1.Panel1.BackColor" becomes
		/// property BackColor of the embedded item "split1.Panel1". Keys longer than three segments
		/// lose their middle segments after the second, and a key "x" with no dots becomes property
		/// "x" of item "x".
		/// </summary>
		public void ParseReader(ResXResourceReader reader)
      {
			foreach (DictionaryEntry de in reader)
         {
            string[] tokens = de.Key.ToString().Split(new char[] { '.' });

            string name = tokens[0];
            string nameProp = tokens[tokens.Length - 1];
            string subName = null;

            if (tokens.Length > 2)
               subName = tokens[1];

            object value = de.Value;

				ResxControlItem item = null;

            if (name.StartsWith(">>"))
               name = name.Substring(2);

				if (subName != null)
					item = GetOrAddItem(name + "." + subName);
				else 
					item = GetOrAddItem(name);

            if (nameProp.Equals("Type"))
            {
               item.typeStr = (string)value;
            }
            else if (nameProp.Equals("Parent"))
            {
               // Parent entries for embedded items are ignored.
               if (subName == null)
               {
                  ResxControlItem otherItem = GetOrAddItem((string)value);
                  if (nonParentedControls.ContainsKey(name))
                     nonParentedControls.Remove(name);
                  otherItem.children.Add(item);
               }
            }
            else
            {
               ResxControlProperty prop = new ResxControlProperty();
               prop.name = nameProp;
               prop.value = value;
               item.properties.Add(prop);
            }
         }

			reader.Close();

         if (allControls.ContainsKey("$this"))
				root = allControls["$this"];
			// Removing a missing key does nothing; Root stays null when no "$this" entry exists.
			nonParentedControls.Remove("$this");
      }

		private Dictionary<string, ResxControlItem> nonParentedControls;
		private Dictionary<string, ResxControlItem> allControls;
		private ResxControlItem root;
   }

   public class ResxControlProperty
   {
      public string typeStr;
      public string name;
      public object value;
   }

   /// <summary>
   /// typeStr stays null until a Type entry is read, as for placeholder parents created from dotted
   /// names.
   /// </summary>
   public class ResxControlItem
   {
      public string typeStr;
      public List<ResxControlProperty> properties;
      public List<ResxControlItem> children;
      public List<ResxControlItem> embedded;

      public ResxControlItem()
      {
			children = new List<ResxControlItem>();
			properties = new List<ResxControlProperty>();
			embedded = new List<ResxControlItem>();
      }
   }

}
