/*
 * Builds a live, non-editable copy of the form or control described by a resx stream and hosts it
 * inside this control. SetResxData drops any previous copy, reads the stream through a
 * ResXResourceReader with a type resolver, lets a parser collect the entries, then has a factory
 * build the controls, with instances created in OnNeedObjectInstance. Only a root that is a
 * Control is shown, and a Form root is embedded as a child and kept from closing.
 */
#region Using Directives
using System;
using System.ComponentModel.Design;
using System.IO;
using System.Resources;
using System.Windows.Forms;
#endregion


namespace ResxLib
{
  /// <summary>
  /// Parses & Creates a non-editable representation of the Native Language Resx File.
  /// </summary>
  public partial class ResxViewer : UserControl
  {
    /// <summary>
    /// Root of the last successful build; null before any load, or when the build gave no root or a
    /// root that is not a Control.
    /// </summary>
    Control root;

    #region ctor()
    public ResxViewer()
    {
      InitializeComponent();
    }
    #endregion

    #region onTypeMapping Event Handler
     public event EventHandler<m7plib.MlTypeMap> onTypeMapping;
    #endregion

    #region ResxParsing handling
    void OnNeedObjectInstance(object sender, ObjectInstanceEventArg args)
    {
      // The type needs a public parameterless constructor, or Activator throws
      // MissingMethodException.
      args.objectInstance = Activator.CreateInstance(args.type);
      if (args.objectInstance is Control)
      {
        ((Control) args.objectInstance).SuspendLayout();
      }
    }

    void ViewClosing(object sender, FormClosingEventArgs e)
    {
      // Cancelling every close keeps the embedded form alive, for example when its close box is
      // clicked.
      e.Cancel = true;
    }

    public void SetResxData(Stream stream)
    {
      if (root != null) // the form of the previous data
      {
        this.Controls.Remove(root);
        // Disposing the old root also frees its child controls before the new tree is built.
        root.Dispose();
        root = null;
      }
      stream.Position = 0;
      ResxControlsParser parser = new ResxControlsParser();

      ResxTypesResolver resolver = new ResxTypesResolver();
      // Subscribes the handlers present now; ones added later are not used for this load.
      resolver.onTypeMapping += onTypeMapping;

      ResXResourceReader resourceReader = new ResXResourceReader(stream, resolver);
      // The reader is closed even if parsing throws; the exception then reaches the caller with no
      // root shown.
      try {
        parser.ParseReader(resourceReader);
      } finally {
        resourceReader.Close();
      }

      ResxControlsFactory factory = new ResxControlsFactory();
      factory.onNeedObjectInstance += OnNeedObjectInstance;
      factory.onTypeMapping        += onTypeMapping;
      factory.CreateControls(parser);

      if (factory.RootControl == null)
      {
        // Root control creation failed
        return ;
      }
      
      if (factory.RootControl is Control)
      {
        root = (Control)factory.RootControl;
      }
      else
      {
        // Unsupported control type
        return ;
      }

      if (root is Form)
      {
        Form f = (Form) root;
        // A top-level form cannot be added to another control's Controls, so this must come before
        // the Controls.Add below.
        f.TopLevel = false;
        f.FormClosing += ViewClosing;
        f.MinimizeBox = false;
        f.MaximizeBox = false;
      }

      this.Controls.Add(root);
      root.PerformLayout();
      root.Show();
    }
    #endregion
  }
}
