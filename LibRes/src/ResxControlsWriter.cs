using System;
using System.Reflection;
using System.Windows.Forms;
using System.Resources;
using System.ComponentModel;
using System.IO;
using System.Collections.Generic;

namespace LibRes
{
    /// <summary>
    /// Class to save the generated data from runtimne form on a *.resx file.
    /// Note: the output stream is provided by the caller.
    /// </summary>
    public class ResxControlsWriter
    {
        /// <summary>
        /// Write all info(type/name/properties) to resX for given component (i.e an ImageList)
        /// </summary>
        private void WriteComponent(IComponent component, ResXResourceWriter writer)
        {
            string compName;
            if (component.Site != null && component.Site.Name != null)
            {
                compName = component.Site.Name;
            }
            else
            {
                // A component without a site name has no key to write under, so it is left out
                // entirely.
                return; //should not happen, as component.Site.Name have been checked before but not sure.
            }

            //Add info about the component type/name: but they are not technically real "resources"...
            writer.AddResource(">>" + compName + ".Name", compName);
            writer.AddResource(">>" + compName + ".Type", component.GetType().AssemblyQualifiedName);

            //Write all its serializable properties as standard resources.
            PropertyInfo[] propsInfo = component.GetType().GetProperties();
            foreach (PropertyInfo propInfo in propsInfo)
            {
                // Name is skipped because it was already written as the ">>" entry above.
                if (!propInfo.CanWrite || !propInfo.PropertyType.IsSerializable || propInfo.Name.Equals("Name")) 
                    continue; //skip non writable, non serializable or name.. the name is not a "real" property already added.
                object property;
                try
                {
                    property = propInfo.GetValue(component, null);
                }
                catch //it is not "browsable" or readable so i skip it
                {
                    continue;
                }
                // Resource keys are "siteName.Property", for example "imageList1.ImageSize".
                writer.AddResource(compName + "." + propInfo.Name, property);
            }

        }

        /// <summary>
        /// Write one control into resx, recursing for its children
        /// </summary>
        /// <param name="control"></param>
        /// <param name="writer"></param>
        private void WriteControl(Control control, ResXResourceWriter writer, Dictionary<string, object> customProperties)
        {
            if (!(control is Form))
            {
                if (control is FakeControl)
                {
                    writer.AddResource(">>" + control.Name + ".Type", ((FakeControl)control).originalItem.typeStr);
                }
                else
                {
                    writer.AddResource(">>" + control.Name + ".Type", control.GetType().AssemblyQualifiedName);
                }

                if (control.Parent is Form)
                {
                    writer.AddResource(">>" + control.Name + ".Parent", "$this");
                } 
                else
                {
                    // Requires a non-null Parent; a non-Form root control would throw here, so the
                    // root is expected to be a Form.
                    writer.AddResource(">>" + control.Name + ".Parent", control.Parent.Name);
                }
                
            }
            else
            {
                writer.AddResource(">>$this.Type", control.GetType().AssemblyQualifiedName);
            }
                   
            //for ListViews i have to write the items (not accessible by Text)
            if (control is ListView)
            {
                int cont = 0;
                foreach (ListViewItem item in ((ListView)control).Items)
                {
                    string name = control.Name + ".Items";
                    if (cont > 0)
                        name += cont.ToString();
                    // ListViewItem is added directly because the IsSerializable filter below would
                    // reject it. Keys follow the designer scheme: "listView1.Items",
                    // "listView1.Items1", "listView1.Items2".
                    writer.AddResource(name, item);  //the if (!propInfo.PropertyType.IsSerializable below will not accept it as it returns false... it's a ListViewItem which is NOT serializable
                    cont++;
                }
            }

            else if (control is ComboBox)
            {
                int cont = 0;
                foreach (object item in ((ComboBox)control).Items)
                {
                    string name = control.Name + ".Items";
                    if (cont>0)
                        name += cont.ToString();
                    writer.AddResource(name, item);
                    cont++;
                }
            }

            else if (control is ListBox)
            {
                int cont=0;
                foreach (object item in ((ListBox)control).Items)
                {
                    string name =  control.Name + ".Items";
                    if (cont > 0)
                        name += cont.ToString();
                    writer.AddResource(name, item);
                    cont++;
                }
            }

            //Write all its serializable properties as standard resources. 
            //This, with the above code will produce resources like
            //>>listView1.Type
            //>>listView1.Name: not used, but in case
            //listView1.Text
            //listView1.Items
            //This is exactly how a resx file generates resources for a standard .net control (the *.Designer.cs will
            //load this resource writing controls.item.text/["one"]
            PropertyInfo[] propsInfo = control.GetType().GetProperties();
            foreach (PropertyInfo propInfo in propsInfo)
            {
                if (!propInfo.CanWrite || !propInfo.PropertyType.IsSerializable)
                    continue; //skip non writable or non serializable
                
                // In place of a "TopNode" resource, the TreeView's root nodes are written the
                // designer way: "treeView1.Nodes", "treeView1.Nodes1", "treeView1.Nodes2".
                if (control is TreeView && propInfo.Name == "TopNode")
                {
                    int cont = 0;
                    foreach (TreeNode node in ((TreeView)control).Nodes)
                    {
                        string name = control.Name + ".Nodes";
                        if (cont > 0)
                            name += cont.ToString();
                        writer.AddResource(name, node);
                        cont++;
                    }
                }
                else
                {
                    string prefix="";
                    // Only Name gets the ">>" marker, so it lands beside the ">>x.Type" and
                    // ">>x.Parent" entries and not among the ordinary property resources.
                    if (propInfo.Name.Equals("Name"))
                        prefix = ">>"; //name is flagged as a "fake resource"
                    if (control is Form)
                        prefix += "$this";
                    else
                        prefix += control.Name;
                    prefix = prefix + "." + propInfo.Name;
                    //ie: myText.Left.... but to "fake resources" it will be written as (outputted by the Designer):
                    //>>myText.Name 
                    //>>myText.Parent
                    //>>myText.Type
                    //myText.Left  

                    object property;
                    // A caller-supplied value keyed by the full resource name (for example
                    // "$this.Text" or "button1.Left") overrides the live property value.
                    if (customProperties != null && customProperties.ContainsKey(prefix))
                        property = customProperties[prefix];
                    else
                    {
                        try
                        {
                            property = propInfo.GetValue(control, null);
                        }
                        catch //it is not "browsable" or readable so i skip it
                        {
                            continue;
                        }                        
                    }                    
                    try
                    {
                        writer.AddResource(prefix, property);
                    }
                    catch //the writer cannot serialize it (Mono's Cursor) so i skip it
                    {
                        continue;
                    }
                }                    
            }

            //recurse for its childs
            foreach (Control child in control.Controls)
            {                
                // Children are written depth-first after their parent, reusing the same override
                // dictionary.
                WriteControl(child, writer, customProperties);
            }
            

        }

        /// <summary>
        /// Write to resX controls and components from provided lists.
        /// The lists are more efficient than querying the form every time because this runs in a loop (therefore don't move it 
        /// inside WriteControl)
        /// </summary>        
        public void WriteToResx(Control rootControl, List<IComponent> components, Dictionary<string, object> customProperties, Stream outResxStream)
        {
            // The writer wraps the caller's stream and is never disposed here, so the stream stays
            // open after Generate and the caller must close it.
            ResXResourceWriter writer = new ResXResourceWriter(outResxStream);
            try
            {
                if (rootControl != null) //a plain component root has no control tree
                    WriteControl(rootControl, writer, customProperties);
                
                if (components != null)
                    foreach (IComponent component in components)
                        WriteComponent(component, writer);
                
            }
            finally
            {
                // Generate runs even if writing throws, so a partial resource set is still
                // flushed; a second Generate on the same writer would throw.
                writer.Generate(); //cannot be in an object initializer of ResXResourceWriter
            }

        }
    }
}
