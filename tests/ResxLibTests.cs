/*
 * Drives the resx localizer, its settings form and its type-mapping resolver through real WinForms
 * controls, reading private fields by reflection to reach the viewer, editor and designer surface.
 * Each localizer test hosts the control in a shown form and loads the same designer resx as both
 * native and translated data. It then checks the rendered forms, the dirty flag and the resx
 * written back. The settings test answers modal file dialogs from a timer and reads the stored
 * result back through EditorSettings.Load.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using m7plib;
using ResxLib;
using Xunit;

public class ResxLibTests
{
    /// <summary>
    /// Reads a non-public instance field by name; if the field is renamed, GetField returns null
    /// and this call throws a NullReferenceException.
    /// </summary>
    static T Field<T>(object obj, string name)
    {
        return (T)obj.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(obj);
    }

    /// <summary>
    /// Shows the host before any data is set, so the localizer's child controls are created and
    /// laid out first.
    /// </summary>
    static ResxLocalizerForm Open(Form host)
    {
        ResxLocalizerForm localizer = new ResxLocalizerForm();
        host.Size = new Size(800, 500);
        host.Controls.Add(localizer);
        host.Show();
        return localizer;
    }

    static Form Translated(ResxLocalizerForm localizer)
    {
        // The translated form is not a child control: it is the root component of the editor's
        // design surface, fetched through that surface's IDesignerHost service.
        DesignSurface surface = Field<DesignSurface>(Field<ResxEditor>(localizer, "frmEditor"), "hostSurface");
        return (Form)((IDesignerHost)surface.GetService(typeof(IDesignerHost))).RootComponent;
    }

    [Fact]
    public void LocalizerShowsEditsAndFlushes()
    {
        using (Form host = new Form())
        {
            ResxLocalizerForm localizer = Open(host);
            string hex = HexString.ByteArrayToHexString(LibResTests.DesignerResx().ToArray());
            // Native and translated data are the same hex-encoded resx, so both sides start out
            // identical and nothing is dirty yet.
            localizer.SetData(hex, hex);
            // Pumps pending messages so that loading and layout finish before the forms are
            // inspected.
            Application.DoEvents();
            ResxViewer viewer = Field<ResxViewer>(localizer, "frmViewer");
            ResxEditor editor = Field<ResxEditor>(localizer, "frmEditor");

            Form native = (Form)viewer.Controls[0];
            Assert.Equal("OK", native.Controls["button1"].Text);
            Form translated = Translated(localizer);
            Assert.Same(translated, editor.propertyGrid.SelectedObject);
            // With no mapping handler attached, the type in the resx that cannot be resolved comes
            // back as a FakeMappedType control.
            Assert.Equal("FakeMappedType", translated.Controls["odd1"].GetType().Name);
            Assert.False(localizer.GetIsDirty());

            Control button = translated.Controls["button1"];
            // The edit goes through the property descriptor, as the designer's own property grid
            // would, and the next assertion expects this to mark the localizer dirty.
            TypeDescriptor.GetProperties(button)["Text"].SetValue(button, "Aceptar");
            Assert.True(localizer.GetIsDirty());
            // FlushData returns hex text; decoding it gives resx bytes, which ReadResx turns into
            // a name-to-value table.
            Hashtable values = LibResTests.ReadResx(new MemoryStream(HexString.HexStringToByteArray(localizer.FlushData())));
            Assert.Equal("Aceptar", values["button1.Text"]);
            Assert.Equal("$this", values[">>button1.Parent"]);
            Assert.Equal("Main", values["$this.Text"]);
            Assert.Equal("odd", values["odd1.Text"]);
            // The unresolved control keeps its original type name on write-back, and no ZOrder
            // entry is written for it.
            Assert.Equal("Acme.StandardTextBox, Acme", values[">>odd1.Type"]);
            Assert.Null(values["odd1.ZOrder"]);
            Assert.Equal(typeof(Timer).AssemblyQualifiedName, values[">>timer1.Type"]);
            // No TopLevel entry is expected for the root form, and nested controls keep their own
            // parent, here label1 inside panel1.
            Assert.Null(values["$this.TopLevel"]);
            Assert.Equal("panel1", values[">>label1.Parent"]);
            Assert.Equal("inner", values["label1.Text"]);

            // SwitchView(false) shows the viewer and hides the editor; SwitchView(true) does the
            // reverse.
            localizer.SwitchView(false);
            Assert.True(viewer.Visible && !editor.Visible);
            localizer.SwitchView(true);
            Assert.True(editor.Visible && !viewer.Visible);
            Application.DoEvents();
            // The capture must be larger than 100 pixels each way, so the editor has to be visible
            // and laid out before this call.
            using (Bitmap picture = editor.CaptureScreen())
            {
                Assert.True(picture.Width > 100 && picture.Height > 100);
            }
        }
    }

    // The mapping reaches viewer and editor through either way in, and new data replaces the viewer's form.
    [Fact]
    public void TypeMappingReplacesTheFake()
    {
        // Each pass gets a fresh host and localizer, so the handler added in one pass has no
        // effect on the other.
        foreach (bool rawStreams in new[] { false, true })
            using (Form host = new Form())
            {
                ResxLocalizerForm localizer = Open(host);
                // The handler is subscribed before any data is set; any type string starting with
                // "Acme." is mapped to TextBox.
                localizer.OnTypeMapping += (s, e) => { if (e.objDesc.typeStr.StartsWith("Acme.")) e.typeType = typeof(TextBox); };
                string hex = HexString.ByteArrayToHexString(LibResTests.DesignerResx().ToArray());
                if (rawStreams)
                    localizer.SetRawResx(LibResTests.DesignerResx(), LibResTests.DesignerResx());
                else
                    localizer.SetData(hex, hex);
                Assert.Equal("odd", Assert.IsType<TextBox>(Translated(localizer).Controls["odd1"]).Text);
                ResxViewer viewer = Field<ResxViewer>(localizer, "frmViewer");
                Assert.IsType<TextBox>(viewer.Controls[0].Controls["odd1"]);
                // The resx written back is expected to record the mapped TextBox type rather than
                // the original Acme name.
                MemoryStream raw = new MemoryStream();
                localizer.GetRawResx(raw);
                Assert.Equal(typeof(TextBox).AssemblyQualifiedName, LibResTests.ReadResx(raw)[">>odd1.Type"]);
                // Loading a second time must leave exactly one control in the viewer, not add a
                // second form beside the first.
                viewer.SetResxData(LibResTests.DesignerResx());
                Assert.Single(viewer.Controls.Cast<Control>());
            }
    }

    // Clicks the button and answers the file dialog it opens with the given file.
    static void AddThroughFileDialog(Button add, string file)
    {
        // Ticks of a Forms timer run on the UI thread, so they keep firing inside the modal loop
        // that PerformClick enters below.
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
        timer.Tick += (s, e) =>
        {
            foreach (Form f in Application.OpenForms)
            {
                // The dialog's window is found by a private owner field that holds the FileDialog;
                // forms without that field give null and are skipped.
                FileDialog dialog = f.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(f) as FileDialog;
                if (dialog == null)
                    continue;
                // Stopped first, so a later tick cannot fill the dialog a second time.
                timer.Stop();
                BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
                ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", flags).GetValue(dialog)).Text = file;
                ((Button)typeof(FileDialog).GetField("openSaveButton", flags).GetValue(dialog)).PerformClick();
                return;
            }
        };
        timer.Start();
        // Blocks until the dialog closes, which the tick does by clicking its open button.
        add.PerformClick();
        timer.Dispose();
    }

    [Fact]
    public void SettingsAddRemoveCheckAndSave()
    {
        // Two fresh temp files, each holding an empty mappings document for the dialog to accept.
        string first = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml"), second = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
        File.WriteAllText(first, "<mappings/>");
        File.WriteAllText(second, "<mappings/>");
        using (SettingsForm settings = new SettingsForm())
        {
            settings.Show();
            CheckedListBox list = Field<CheckedListBox>(settings, "checkedListBoxMappings");
            Button remove = Field<Button>(settings, "buttonRemoveMapping");
            // Clears any entries loaded from saved settings, so the list holds only the two files
            // added here.
            list.Items.Clear();
            AddThroughFileDialog(Field<Button>(settings, "buttonAddMapping"), first);
            AddThroughFileDialog(Field<Button>(settings, "buttonAddMapping"), second);
            Assert.Equal(new[] { first, second }, list.Items.Cast<string>());
            Assert.True(list.GetItemChecked(1));

            list.SelectedIndex = 0;
            Assert.True(remove.Enabled);
            remove.PerformClick();
            // After index 0 is removed, the second file moves to index 0; unchecking it should
            // appear as the saved enabled flag being false.
            list.SetItemChecked(0, false);
            Field<Button>(settings, "buttonOK").PerformClick();
        }
        // OK stores the settings; reloading them should give only the second file, and disabled.
        EditorSettings.MappingFile saved = EditorSettings.Load().mappingFiles.Single();
        Assert.Equal(second, saved.name);
        Assert.False(saved.enabled);
    }

    [Fact]
    public void MappingFileResolvesTypes()
    {
        string file = Path.GetTempFileName();
        // Each component maps a type-name prefix to a class, written either assembly-qualified or
        // as the bare name LinkLabel.
        File.WriteAllText(file, "<mappings><component name=\"Acme.Standard\" class=\"" + typeof(TextBox).AssemblyQualifiedName + "\"/><component name=\"Acme.Link\" class=\"LinkLabel\"/></mappings>");
        CustomTypesResolver resolver = new CustomTypesResolver();
        resolver.LoadMappingData(new System.Collections.Generic.List<MappingTypesData> { MappingsSerializer.Deserialize(file) });
        // Lookup is expected to match by prefix: "Acme.StandardTextBox, Acme" starts with
        // "Acme.Standard" and so resolves to TextBox, while a name that matches no prefix gives
        // null.
        Assert.Equal(typeof(TextBox), resolver.searchMapping("Acme.StandardTextBox, Acme"));
        Assert.Equal(typeof(LinkLabel), resolver.searchMapping("Acme.LinkText, Acme"));
        Assert.Null(resolver.searchMapping("Other.Widget"));
    }
}
