/*
 * Loads in.resx into a DesignSurface through a BasicHostLoader, prints one ComboBoxItem line for
 * each component of the container, then writes the design to out.resx. It exits with 1 on missing
 * arguments or on a failed load, after printing the load errors, and with 0 otherwise.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using LibRes;

namespace LibResDesigner
{
    /// <summary>
    /// LibResDesigner in.resx out.resx: loads a designer resx with LibRes, lists its components and writes the design back.
    /// </summary>
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: LibResDesigner in.resx out.resx");
                return 1;
            }
            using (DesignSurface surface = new DesignSurface())
            {
                Stream input = File.OpenRead(args[0]);
                // The loader receives the stream by reference, and BeginLoad reads it, so the
                // stream is closed only after loading.
                BasicHostLoader loader = new BasicHostLoader(ref input);
                surface.BeginLoad(loader);
                input.Close();
                // IsLoaded is false when the loader failed; LoadErrors then holds what it
                // reported.
                if (!surface.IsLoaded)
                {
                    foreach (object error in surface.LoadErrors)
                        Console.Error.WriteLine(error);
                    return 1;
                }

                IDesignerHost host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                foreach (IComponent component in host.Container.Components)
                    Console.WriteLine(new ComboBoxItem(component));

                Stream output = File.Create(args[1]);
                // Writes the current state of the design, including edits made since loading.
                loader.WriteStream(ref output);
                output.Close();
            }
            return 0;
        }
    }
}
