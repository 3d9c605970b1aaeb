/*
 * Turns the item tree from ResxControlsParser into live objects. CreateControls first builds the
 * "$this" root and its children recursively through AddChildren, then creates each unparented
 * top-level item on its own. Each item's type comes from Type.GetType, or else from onTypeMapping
 * with FakeControl as the default. Instances are obtained by raising onNeedObjectInstance, which
 * needs a subscriber before CreateControls runs, and properties are then assigned by reflection.
 * Every created object is recorded in AllObjects under its Name.
 */
using System;
using System.ComponentModel.Design;
using System.Resources;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace LibRes
{
	public class ResxControlsFactory
   {
		public List<KeyValuePair<string, object>> AllObjects
		{
			get
			{
				return allObjects;
			}
		}

      public ResxControlsFactory()
      {
			allObjects = new List<KeyValuePair<string,object>>();
      }

		public object RootControl
		{
			get
			{
				return rootControl;
			}
		}

		public event EventHandler<ObjectInstanceEventArg> onNeedObjectInstance;

		public event EventHandler<TypeMappingEventArg> onTypeMapping;

		/// <summary>
		/// With no subscriber the default is returned unchanged; with several, the value left by
		/// the last handler wins.
		/// </summary>
		private Type GetMapping(ResxControlItem item, Type defaultType)
      {
			if (onTypeMapping != null)
			{
				TypeMappingEventArg eventArgs = new TypeMappingEventArg(item);
				eventArgs.designType = defaultType;
				onTypeMapping(this, eventArgs);
				return eventArgs.designType;
			}
			return defaultType;
      }

      /// <summary>
      /// Returns whatever the handler stored, or null if it stored nothing.
      /// </summary>
      private object CreateObjectInstance(Type type, string name)
      {
			ObjectInstanceEventArg eventArgs = new ObjectInstanceEventArg(type, name);
			this.onNeedObjectInstance(this, eventArgs);
			return eventArgs.objectInstance;
      }

		/// <summary>
		/// Names that are not public properties of the type are skipped. Items on list controls and
		/// Nodes on TreeView are filled through Add, not assigned. Example: entries Items, Items1,
		/// Items2, Text call Add three times, then Text is set normally. The Add overload is chosen
		/// by the runtime type of the first value.
		/// </summary>
		private void SetProperties(Type type, object obj, List<ResxControlProperty> properties)
		{
			bool alreadyAddedItems = false;
			for( var i = 0; i < properties.Count; ++i )
			{
				var property = properties[i];

				PropertyInfo info = type.GetProperty(property.name);
				if (info == null)
					continue;

				//Hotfix for ComboBox.Items Property
				{
					if (obj is ComboBox || obj is ListBox || obj is ListView || obj is ToolStripComboBox)
					{
						if (property.name == "Items")
						{
							if (!alreadyAddedItems)
							{
								MethodInfo addFunc = info.PropertyType.GetMethod("Add", new Type[] { property.value.GetType() });
								if (addFunc != null)
								{
									// Starts at the current entry, then takes each following entry
									// whose name begins with "Items".
									int j = properties.IndexOf(property);
									for (; j < properties.Count; ++j)
									{
										if (!properties[j].name.StartsWith(info.Name, StringComparison.InvariantCulture))
											break;
										addFunc.Invoke(info.GetValue(obj, null), new object[] { properties[j].value });
									}
									// Minus one because the for loop's ++i then lands on the first
									// entry after the group.
									i = j-1;
									// Any later "Items" entry on this object is skipped without
									// adding.
									alreadyAddedItems = true;
								}
							}
							continue;
						}
					}
				}
				{
					// Same grouping for Nodes, Nodes1, Nodes2…, but with no one-time guard; i--
					// undoes the loop's final overshoot.
					if (obj is TreeView && property.name == "Nodes")
					{
						MethodInfo addFunc = info.PropertyType.GetMethod("Add", new Type[] { property.value.GetType() });
						for (; i < properties.Count && properties[i].name.StartsWith(info.Name, StringComparison.InvariantCulture); ++i)
							addFunc.Invoke(info.GetValue(obj, null), new object[] { properties[i].value }); //Nodes, Nodes1, Nodes2...
						i--;
						continue;
					}
				}

				// Failed assignments such as a read-only property or a mismatched value are
				// swallowed, so the remaining properties are still applied.
				try {
					info.SetValue ( obj, property.value, null );
				} catch {}
			}
		}

      /// <summary>
      /// Returns null and records nothing when neither Type.GetType nor the mapping gives a type. A
      /// FakeControl keeps its source item. Each embedded item must carry a Name property. The last
      /// dot segment names a property of the new object, e.g. "split1.Panel1" gives Panel1, and the
      /// existing value of that property receives the sub-item's properties.
      /// </summary>
      private object CreateObjectFromResx(ResxControlItem item)
      {
			string typeName = item.typeStr;
			Type type = Type.GetType(typeName);
			if (type == null)
				type = GetMapping(item, typeof(FakeControl));
			if (type == null)
            return null;

         string name = null;
         ResxControlProperty nameProp = item.properties.Find( (p) => p.name == "Name" );
         if (nameProp != null) 
            name = (string)nameProp.value;
         
			object newControl = CreateObjectInstance( type, name );
			if (newControl is FakeControl)
            ((FakeControl)newControl).originalItem = item;
			
         SetProperties(type,  newControl, item.properties);

         foreach (ResxControlItem subItem in item.embedded)
         {
            Type subType = Type.GetType(subItem.typeStr);            
				if (subType == null)
					subType = GetMapping(subItem, typeof(FakeControl));
            
				if (subType != null)
            {
					ResxControlProperty subNameProp = subItem.properties.Find((p) => p.name == "Name" );
               string[] nameParam = ((string)subNameProp.value).Split(new char[]{'.'});
					var subName = nameParam[nameParam.Length - 1];

					var property = type.GetProperty(subName);
					if (property != null)
					{
						var subObject = property.GetValue(newControl, null);
						SetProperties(subType, subObject, subItem.properties);
					}
				}
			}

			// Recorded only after all properties are set; name is null when the item has no Name
			// property.
			allObjects.Add(new KeyValuePair<string, object>(name, newControl));
			return newControl;
      }

      /// <summary>
      /// Depth-first: children are created and added to Controls in parsed order. Children that are
      /// not Controls are still created and recorded, but not attached. Embedded sub-objects that
      /// are Controls, e.g. a panel exposed as a property, get their own children attached the same
      /// way.
      /// </summary>
      private object AddChildren(ResxControlItem item)
      {
         object retObject = CreateObjectFromResx(item);
         if (retObject == null)
            return null;

         Control.ControlCollection ccoll = null;

         if (retObject is Control)
			   ccoll = ((Control)retObject).Controls;

			if (ccoll != null)
         {
             foreach (ResxControlItem childItem in item.children)
             {
				object child = AddChildren(childItem);
                 if (child != null)
                 {
                     if (child is Control)
                        ccoll.Add((Control)child);
                 }
             }
         }

         foreach (ResxControlItem subItem in item.embedded )
         {
            object compo = null;
            ResxControlProperty subNameProp = subItem.properties.Find( (p) => p.name == "Name" );
            string[] nameParam = ((string)subNameProp.value).Split(new char[]{'.'});
				var subName = nameParam[nameParam.Length - 1];

				var property = retObject.GetType().GetProperty(subName);
				if (property != null)
				{
					compo = property.GetValue(retObject, null);
				}
				if (compo==null)
					continue;

				Control.ControlCollection subControls = null;
				if (compo is Control)
					subControls = ((Control)compo).Controls;
				
				if (subControls != null)
				{
					foreach (ResxControlItem childItem in subItem.children)
					{
						object child = this.AddChildren(childItem);
						if (child != null)
						{
							if (child is Control)
								subControls.Add((Control)child);
						}
					}
				}
			} // end foreach embed
			
         return retObject;
      }

		/// <summary>
		/// Standalone items are created and recorded in AllObjects but attached to nothing.
		/// </summary>
		public void CreateControls(ResxControlsParser resxControls)
      {
         if (resxControls.Root != null)
            rootControl = AddChildren(resxControls.Root);

         foreach (ResxControlItem item in resxControls.NonParentedControls.Values)
            CreateObjectFromResx(item);
      }

		private List<KeyValuePair<string, object>> allObjects;
		private object rootControl;
   }
}
