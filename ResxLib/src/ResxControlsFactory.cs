/*
 * Turns the ObjectDescription tree of a ResxControlsParser into live objects, starting with the
 * $this root and then each description that has no parent. Each type is resolved by Type.GetType,
 * then by the onTypeMapping handler, and otherwise by a fake type compiled from the description.
 * The instance itself comes from the onNeedObjectInstance handler, so that handler must be
 * attached before CreateControls is called. The factory then sets the properties by reflection,
 * builds the children depth first and adds them to Controls, and raises onObjectCreationReady for
 * each finished object.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using m7plib;

namespace ResxLib
{
    /// <summary>
    /// Creates the objects that a ResxControlsParser describes; a type that nothing resolves or maps becomes a fake type.
    /// </summary>
    public class ResxControlsFactory
    {
        /// <summary>
        /// Set only by CreateControls from the $this description; stays null when there is none or
        /// when the handler returns no instance for it.
        /// </summary>
        private object rootControl;

        public object RootControl { get { return rootControl; } }

        public event EventHandler<ObjectInstanceEventArg> onNeedObjectInstance;
        public event EventHandler<MlTypeMap> onTypeMapping;
        public event EventHandler<ObjectInstanceCreatedEventArg> onObjectCreationReady;

        /// <summary>
        /// Returns null when no handler is attached; otherwise the handler leaves its answer in
        /// map.typeType, which may also be null.
        /// </summary>
        private Type GetMapping(ObjectDescription item)
        {
            if (onTypeMapping == null)
                return null;
            MlTypeMap map = new MlTypeMap(item);
            onTypeMapping(this, map);
            return map.typeType;
        }

        /// <summary>
        /// Returns null for a description without a type string or when the handler gives no
        /// instance; in both cases the children of that description are never created.
        /// </summary>
        private object CreateObjectFromResx(ObjectDescription item)
        {
            if (item.typeStr == null)
                return null;
            Type type = Type.GetType(item.typeStr, false);
            if (type == null)
                type = GetMapping(item);
            // A fake type stands in whenever neither resolution nor mapping found a type, so an
            // unknown type string still yields an object.
            bool fake = (type == null);
            if (fake)
                type = ResxFakeTypeBuilder.CompileResultType(item, null);

            // The parser stores the ">>name.Name" entry as a property called "Name", so this is
            // the designer name; it is null when the resx has none.
            ObjectPropertyDescription nameProp = item.properties.Find(p => p.name == "Name");
            ObjectInstanceEventArg args = new ObjectInstanceEventArg(type, nameProp == null ? null : nameProp.value as string);
            onNeedObjectInstance(this, args);
            object newObject = args.objectInstance;
            if (newObject == null)
                return null;
            // The writer later reads this description back to write the fake object under its
            // original type string.
            if (fake)
                FakeTypesUtills.SetOriginalObjectDescription(newObject, item);
            if (newObject is Control && args.name != null)
                ((Control)newObject).Name = args.name; //a fake type's own Name property hides Control.Name

            // Properties are applied in resx order; a name the type lacks, a read-only property or
            // a rejected value leaves the object unchanged.
            foreach (ObjectPropertyDescription prop in item.properties)
            {
                try
                {
                    PropertyInfo info = type.GetProperty(prop.name);
                    if (info != null && info.CanWrite)
                        info.SetValue(newObject, prop.value, null);
                }
                catch //a value the property does not take is skipped
                {
                }
            }

            // A child that yields no Control, or a parent that is not a Control, is created but
            // not attached.
            foreach (ObjectDescription childItem in item.children)
            {
                Control child = CreateObjectFromResx(childItem) as Control;
                if (child != null && newObject is Control)
                    ((Control)newObject).Controls.Add(child);
            }

            // Raised after the children are attached, so handlers see each object complete and
            // receive children before their parent.
            if (onObjectCreationReady != null)
                onObjectCreationReady(this, new ObjectInstanceCreatedEventArg(newObject));
            return newObject;
        }

        public void CreateControls(ResxControlsParser resxControls)
        {
            // The results for unparented items are discarded here; callers get them only through
            // the handler events.
            if (resxControls.Root != null)
                rootControl = CreateObjectFromResx(resxControls.Root);

            foreach (ObjectDescription item in resxControls.NonParentedControls.Values)
                CreateObjectFromResx(item);
        }
    }
}
