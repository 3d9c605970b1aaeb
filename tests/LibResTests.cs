/*
 * Builds designer-format resx streams in memory, loads them into a DesignSurface through a
 * BasicHostLoader, and checks both the loaded objects and the resx that WriteStream writes back.
 * The cases cover an unknown type kept as a FakeControl, type mapping by event and by mapping
 * file, nested parents, collection items under numbered keys, and roots created from a type.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using LibRes;
using Xunit;

public class LibResTests
{
    // A form in the designer's resx format: a button, a control of an unknown type and a timer.
    internal static MemoryStream DesignerResx()
    {
        MemoryStream ms = new MemoryStream();
        ResXResourceWriter w = new ResXResourceWriter(ms);
        w.AddResource(">>$this.Name", "Form1");
        w.AddResource(">>$this.Type", typeof(Form).AssemblyQualifiedName);
        w.AddResource("$this.Text", "Main");
        w.AddResource(">>button1.Name", "button1");
        w.AddResource(">>button1.Type", typeof(Button).AssemblyQualifiedName);
        w.AddResource(">>button1.Parent", "$this");
        w.AddResource("button1.Text", "OK");
        w.AddResource("button1.Location", new Point(10, 20));
        w.AddResource(">>odd1.Name", "odd1");
        w.AddResource(">>odd1.Type", "Acme.StandardTextBox, Acme");
        w.AddResource(">>odd1.Parent", "$this");
        w.AddResource("odd1.Text", "odd");
        w.AddResource("odd1.Location", new Point(5, 50));
        w.AddResource("odd1.Size", new Size(80, 20));
        // A ">>" entry other than Name, Type or Parent, which must not turn into a property.
        w.AddResource(">>odd1.ZOrder", "0");
        w.AddResource(">>panel1.Name", "panel1");
        w.AddResource(">>panel1.Type", typeof(Panel).AssemblyQualifiedName);
        w.AddResource(">>panel1.Parent", "$this");
        w.AddResource(">>label1.Name", "label1");
        w.AddResource(">>label1.Type", typeof(Label).AssemblyQualifiedName);
        // label1 hangs under panel1 rather than the root, which gives a two-level tree.
        w.AddResource(">>label1.Parent", "panel1");
        w.AddResource("label1.Text", "inner");
        // timer1 has no Parent entry, so it loads as a component of the container rather than as a
        // child control.
        w.AddResource(">>timer1.Name", "timer1");
        w.AddResource(">>timer1.Type", typeof(Timer).AssemblyQualifiedName);
        w.AddResource("timer1.Interval", 250);
        w.Generate();
        // Rewound because Generate leaves the position at the end.
        ms.Position = 0;
        return ms;
    }

    internal static Hashtable ReadResx(Stream s)
    {
        // Rewound because a stream just written by WriteStream sits at its end.
        s.Position = 0;
        Hashtable values = new Hashtable();
        using (ResXResourceReader r = new ResXResourceReader(s))
            foreach (DictionaryEntry e in r)
                values[e.Key] = e.Value;
        return values;
    }

    static IDesignerHost Load(DesignSurface surface, BasicHostLoader loader)
    {
        surface.BeginLoad(loader);
        // On failure, the message joins all LoadErrors.
        Assert.True(surface.IsLoaded, string.Join("; ", surface.LoadErrors.Cast<object>()));
        return (IDesignerHost)surface.GetService(typeof(IDesignerHost));
    }

    [Fact]
    public void LoadsEditsAndWritesDesignerResx()
    {
        using (DesignSurface surface = new DesignSurface())
        {
            Stream data = DesignerResx();
            BasicHostLoader loader = new BasicHostLoader(ref data);
            IDesignerHost host = Load(surface, loader);

            Form form = (Form)host.RootComponent;
            Assert.Equal("Main", form.Text);
            Control button = form.Controls["button1"];
            Assert.Equal("OK", button.Text);
            Assert.Equal("inner", form.Controls["panel1"].Controls["label1"].Text);
            Assert.Equal(new Point(10, 20), button.Location);
            // The unknown control loads as a FakeControl that keeps its original type string.
            FakeControl odd = Assert.IsType<FakeControl>(form.Controls["odd1"]);
            Assert.Equal("Acme.StandardTextBox, Acme", odd.originalItem.typeStr);
            Assert.Equal(250, Assert.IsType<Timer>(host.Container.Components["timer1"]).Interval);
            // A fresh load counts as unchanged.
            Assert.False(loader.IsDirty);

            // The value is set through the property descriptor, the way a property grid edits it;
            // the next assert shows that this marks the loader dirty.
            TypeDescriptor.GetProperties(button)["Text"].SetValue(button, "Cancel");
            Assert.True(loader.IsDirty);

            Stream written = new MemoryStream();
            loader.WriteStream(ref written);
            // Writing clears the dirty flag.
            Assert.False(loader.IsDirty);
            Hashtable values = ReadResx(written);
            Assert.Equal("Main", values["$this.Text"]);
            Assert.Equal("Cancel", values["button1.Text"]);
            Assert.Equal(new Point(10, 20), values["button1.Location"]);
            Assert.Equal("odd", values["odd1.Text"]);
            Assert.Equal(new Point(5, 50), values["odd1.Location"]);
            // The fake control is written back under the type string it was read with.
            Assert.Equal("Acme.StandardTextBox, Acme", values[">>odd1.Type"]);
            Assert.Equal(250, values["timer1.Interval"]);
            // A nested control names its real parent, not $this.
            Assert.Equal("panel1", values[">>label1.Parent"]);
        }
    }

    // Every root node of a tree and items that are no strings are written back; a key of an
    // embedded part (split1.Panel1) ahead of its owner still leaves one tree.
    [Fact]
    public void WritesNodesItemsAndEmbeddedParts()
    {
        MemoryStream ms = new MemoryStream();
        ResXResourceWriter w = new ResXResourceWriter(ms);
        w.AddResource(">>$this.Name", "Form1");
        w.AddResource(">>$this.Type", typeof(Form).AssemblyQualifiedName);
        // The entries of split1.Panel1 come before those of split1, so the container is first met
        // as the parent of its own part.
        w.AddResource(">>split1.Panel1.Name", "split1.Panel1");
        w.AddResource(">>split1.Panel1.Type", typeof(SplitterPanel).AssemblyQualifiedName);
        w.AddResource(">>split1.Panel1.Parent", "split1");
        w.AddResource(">>split1.Name", "split1");
        w.AddResource(">>split1.Type", typeof(SplitContainer).AssemblyQualifiedName);
        w.AddResource(">>split1.Parent", "$this");
        w.AddResource(">>label1.Name", "label1");
        w.AddResource(">>label1.Type", typeof(Label).AssemblyQualifiedName);
        w.AddResource(">>label1.Parent", "split1.Panel1");
        w.AddResource(">>tree1.Name", "tree1");
        w.AddResource(">>tree1.Type", typeof(TreeView).AssemblyQualifiedName);
        w.AddResource(">>tree1.Parent", "$this");
        // Nodes and Nodes1 are consecutive items of one collection property, and each must come
        // back under its own key.
        w.AddResource("tree1.Nodes", new TreeNode("one"));
        w.AddResource("tree1.Nodes1", new TreeNode("two"));
        w.AddResource(">>combo1.Name", "combo1");
        w.AddResource(">>combo1.Type", typeof(ComboBox).AssemblyQualifiedName);
        w.AddResource(">>combo1.Parent", "$this");
        w.AddResource("combo1.Items", 7);
        w.AddResource("combo1.Items1", 8);
        w.AddResource(">>list1.Name", "list1");
        w.AddResource(">>list1.Type", typeof(ListBox).AssemblyQualifiedName);
        w.AddResource(">>list1.Parent", "$this");
        w.AddResource("list1.Items", 3.5);
        w.Generate();
        using (DesignSurface surface = new DesignSurface())
        {
            Stream data = ms;
            ms.Position = 0;
            BasicHostLoader loader = new BasicHostLoader(ref data);
            var errors = new System.Collections.Generic.List<Exception>();
            // Errors reported through onException fail the test even if the surface still loads.
            loader.onException += (s, e) => errors.Add(e.e);
            IDesignerHost host = Load(surface, loader);
            Assert.Empty(errors);
            // Exactly one control in Panel1 means label1 landed in the SplitContainer's own panel,
            // not in a second object.
            Assert.Equal(1, ((SplitContainer)((Form)host.RootComponent).Controls["split1"]).Panel1.Controls.Count);
            Stream written = new MemoryStream();
            loader.WriteStream(ref written);
            Hashtable values = ReadResx(written);
            // Items that are not strings, such as a TreeNode, an int and a double, come back with
            // their types.
            Assert.Equal("two", Assert.IsType<TreeNode>(values["tree1.Nodes1"]).Text);
            Assert.Equal(8, values["combo1.Items1"]);
            Assert.Equal(3.5, values["list1.Items"]);
        }
    }

    [Fact]
    public void TypeMappingAnswersTheUnknownType()
    {
        using (DesignSurface surface = new DesignSurface())
        {
            Stream data = DesignerResx();
            BasicHostLoader loader = new BasicHostLoader(ref data);
            // The handler maps only the unknown type string to TextBox and answers null for any
            // other.
            loader.onTypeMapping += (s, e) => e.designType = e.mappingItem.typeStr.StartsWith("Acme.") ? typeof(TextBox) : null;
            Form form = (Form)Load(surface, loader).RootComponent;
            // The mapped control is a real TextBox that still takes its Text from the resx.
            Assert.Equal("odd", Assert.IsType<TextBox>(form.Controls["odd1"]).Text);
        }
    }

    [Fact]
    public void NewRootIsBlankAndUnknownRootIsRefused()
    {
        using (DesignSurface surface = new DesignSurface())
        {
            // A loader built from a type creates that root with no children.
            Form form = Assert.IsType<Form>(Load(surface, new BasicHostLoader(typeof(Form))).RootComponent);
            Assert.Empty(form.Controls);
        }
        using (DesignSurface surface = new DesignSurface())
        {
            // With Button as the root type the load fails, so IsLoaded stays false.
            surface.BeginLoad(new BasicHostLoader(typeof(Button)));
            Assert.False(surface.IsLoaded);
        }
    }

    [Fact]
    public void MappingFileResolvesTypes()
    {
        string file = Path.GetTempFileName();
        // Two mappings: one gives its class as an assembly-qualified name, the other as a bare
        // class name.
        File.WriteAllText(file, "<mappings><assemblies/><component name=\"Acme.Standard\" class=\"" + typeof(TextBox).AssemblyQualifiedName + "\"/><component name=\"Acme.Link\" class=\"LinkLabel\"/></mappings>");
        CustomTypesResolver resolver = new CustomTypesResolver();
        resolver.LoadMappingData(new[] { MappingsSerializer.Deserialize(file) });
        // The assertions expect a type string that starts with a mapping's name to resolve to that
        // mapping's class.
        Assert.Equal(typeof(TextBox), resolver.searchMapping(new ResxControlItem { typeStr = "Acme.StandardTextBox, Acme" }));
        Assert.Equal(typeof(LinkLabel), resolver.searchMapping(new ResxControlItem { typeStr = "Acme.LinkText, Acme" }));
        Assert.Null(resolver.searchMapping(new ResxControlItem { typeStr = "Other.Widget" }));
        // searchStdTypeLike is expected to find the standard TextBox from a name that ends with
        // it.
        Assert.Equal("TextBox", resolver.searchStdTypeLike(new ResxControlItem { typeStr = "StandardTextBox" }).Name);
    }
}
