/*
 * Hosts a DotNetEditor in a plain window. It passes the native and translated XAML files to the
 * editor as hex strings. When the form closes, it writes the editor's translated data back as
 * bytes.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using m7plib;
using Xaml45;

namespace XamlHost
{
    /// <summary>
    /// Does the translation host's part for Xaml45 (Windows only): XamlHost native.xaml translated.xaml [out.xaml]
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: XamlHost native.xaml translated.xaml [out.xaml]");
                return;
            }
            // Without a third argument, the translated file itself is overwritten.
            string output = args.Length > 2 ? args[2] : args[1];

            Form form = new Form();
            form.Text = "XamlHost - " + args[1];
            form.Size = new Size(800, 600);
            DotNetEditor editor = new DotNetEditor();
            editor.Dock = DockStyle.Fill;
            form.Controls.Add(editor);
            editor.SetData(HexString.ByteArrayToHexString(File.ReadAllBytes(args[0])), HexString.ByteArrayToHexString(File.ReadAllBytes(args[1])));
            // The file is written on every close, whether or not anything was edited.
            form.FormClosed += (s, e) =>
            {
                string translated;
                editor.GetData(out translated);
                File.WriteAllBytes(output, HexString.HexStringToByteArray(translated));
            };
            Application.Run(form);
        }
    }
}
