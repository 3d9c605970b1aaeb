/*
 * Hosts a ResxLocalizerForm in a plain window as the translation host would. The second and third
 * arguments default to the one before them, so "ResxLocalizer a.resx" edits and saves a.resx
 * itself. Types the form cannot resolve are looked up in the enabled mapping files from the stored
 * settings. File contents pass into the control as hex strings, and Save converts the hex from
 * FlushData back into bytes for the output file.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using m7plib;
using ResxLib;
using ResxReader;

namespace ResxLocalizer
{
    /// <summary>
    /// Does the translation host's part for ResxLib: ResxLocalizer native.resx [translated.resx [out.resx]]
    /// </summary>
    static class Program
    {
        static string Hex(string path)
        {
            return HexString.ByteArrayToHexString(File.ReadAllBytes(path));
        }

        [STAThread]
        static void Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: ResxLocalizer native.resx [translated.resx [out.resx]]");
                return;
            }
            string native = args[0];
            string translated = args.Length > 1 ? args[1] : native;
            string output = args.Length > 2 ? args[2] : translated;

            // the enabled mapping files of the settings map the types that cannot be resolved
            List<MappingTypesData> mappings = new List<MappingTypesData>();
            // Disabled mapping files are skipped entirely.
            foreach (EditorSettings.MappingFile file in EditorSettings.Load().mappingFiles)
                if (file.enabled)
                    mappings.Add(MappingsSerializer.Deserialize(file.name));
            CustomTypesResolver resolver = new CustomTypesResolver();
            resolver.LoadMappingData(mappings);

            Form form = new Form();
            form.Text = "ResxLocalizer - " + translated;
            form.Size = new Size(900, 600);
            ResxLocalizerForm localizer = new ResxLocalizerForm();
            // Each unresolved type string asks the resolver; a null answer leaves the type
            // unmapped.
            localizer.OnTypeMapping += (s, e) => e.typeType = resolver.searchMapping(e.objDesc.typeStr);
            form.Controls.Add(localizer);
            // Each click of Save overwrites the output file with the current data.
            form.Menu = new MainMenu(new MenuItem[] {
                new MenuItem("Source", (s, e) => localizer.SwitchView(false)),
                new MenuItem("Translation", (s, e) => localizer.SwitchView(true)),
                new MenuItem("Settings...", (s, e) => new SettingsForm().ShowDialog(form)),
                new MenuItem("Save", (s, e) => File.WriteAllBytes(output, HexString.HexStringToByteArray(localizer.FlushData())))
            });
            // Filling waits until the form is shown, so the control exists on screen, and it runs
            // under a ControlRedrawLock so the control does not repaint while it is filled.
            form.Shown += (s, e) =>
            {
                using (new ControlRedrawLock(localizer))
                    localizer.SetData(Hex(native), Hex(translated));
            };
            Application.Run(form);
        }
    }
}
