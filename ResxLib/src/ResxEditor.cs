/*
 * Hosts a design surface loaded from resx data, lists every created component in a combo box,
 * keeps a property grid on the selected component and writes the edited data back out. SetResxData
 * builds a loader over the stream, forwards its object-created, type-mapping and exception events,
 * loads it into the shared surface and docks a new host control in the designer panel. IsDirty and
 * GetResxData read back through that same loader. Selection flows both ways: choosing a combo
 * entry sets the selection service, and a selection change updates the grid and the combo entry.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using LibRes;
#endregion

namespace ResxLib
{
  public partial class ResxEditor : UserControl
  {
    /// <summary>
    /// Created once in the constructor and reused by every SetResxData call; its Loader property is
    /// what IsDirty and GetResxData read.
    /// </summary>
    DesignerHostSurface hostSurface;
    /// <summary>
    /// Replaced on each SetResxData call and used by CaptureScreen, so a capture needs data to have
    /// been loaded first.
    /// </summary>
    DesignerHostControl currentHostControl;
    ISelectionService selectionService;
    ITypeResolutionService typeResolutionService;


    public ResxEditor()
    {
      InitializeComponent();

      hostSurface = new DesignerHostSurface();
      // Registers the grid on the surface so code reached through it can look it up by the
      // PropertyGrid type.
      hostSurface.AddService(typeof(PropertyGrid), propertyGrid);

      selectionService = hostSurface.GetService(typeof(ISelectionService)) as ISelectionService;
      typeResolutionService = hostSurface.GetService(typeof(ITypeResolutionService)) as ITypeResolutionService;
      selectionService.SelectionChanged += OnSelectionChanged;
    }

    public bool IsDirty
    {
      get { return (hostSurface.Loader.IsDirty); }
    }

    public void SetEditableProperties(AttributeCollection editableAttributes)
    {
      // The grid shows only properties that carry all of these attributes; ResxLocalizerForm
      // passes Localizable(true) and Browsable(true).
      propertyGrid.BrowsableAttributes = editableAttributes;
    }

    public event EventHandler<m7plib.MlTypeMap> onTypeMapping;
    public event EventHandler<ExceptionEventArg> onException;

    #region ResxEditor Interface
    public void SetResxData(Stream stream)
    {
      // Rewinds so the loader reads from the start even when the caller has just written the
      // stream.
      stream.Position = 0;
      this.SuspendLayout();

      BasicHostLoader designerLoader = new BasicHostLoader(stream);
      designerLoader.onObjectCreated   += OnObjectCreated;
      // Adding one event to another copies its handler list as it is now, so handlers subscribed
      // to onTypeMapping after this call do not reach this loader.
      designerLoader.onTypeMapping     += onTypeMapping;
      designerLoader.onException       += onException;
            
      hostSurface.BeginLoad(designerLoader);
      
      hostSurface.Loader = designerLoader;
      hostSurface.Initialize();

      currentHostControl = new DesignerHostControl(hostSurface);
      currentHostControl.Parent = panelDesigner;
      currentHostControl.Dock=DockStyle.Fill;

      this.ResumeLayout();
    }

    /// <summary>
    /// Returns the Designer modified Resx Data.
    /// </summary>
    /// <param name="stream">Stream (application client controllable) which is to hold the resultant data.</param>
    public void GetResxData(Stream stream)
    {
      propertyGrid.Focus(); // This ensures that WriteStream() gets the latest value for last modified item.
      hostSurface.Loader.WriteStream(stream);
    }

    public Bitmap CaptureScreen()
    {
      currentHostControl.CreateGraphics().Dispose();
      // The bitmap matches the host control's current size; the caller owns it and must dispose
      // it.
      Bitmap bmp = new Bitmap(currentHostControl.Width, currentHostControl.Height);
      currentHostControl.DrawToBitmap(bmp, new Rectangle(0, 0, currentHostControl.Width, currentHostControl.Height));
      return (bmp);
    }
    #endregion

    #region ResxEditor Member Stuffs
    private void OnObjectCreated(object sender, ObjectInstanceCreatedEventArg e)
    {
      // One entry per created instance, in creation order; an instance that is not an IComponent
      // makes this cast throw InvalidCastException.
      comboBoxAllObjects.Items.Add(new ComboBoxItem((IComponent)e.objectInstance));
    }


    /// <summary>
    /// The comparison stops a loop: setting the selection raises OnSelectionChanged, which sets
    /// SelectedItem back to this same entry.
    /// </summary>
    private void comboBoxAllObjects_SelectedIndexChanged(object sender, EventArgs e)
    {
      // if selected item & property grid are out of sync...
      if (((ComboBoxItem)comboBoxAllObjects.SelectedItem).GetComponent() != selectionService.PrimarySelection)
      {
        // then make selected item & property grid's in sync
        selectionService.SetSelectedComponents(
          new List<object>() { ((ComboBoxItem)comboBoxAllObjects.SelectedItem).GetComponent() });
      }
    }

    /// <summary>
    /// When the selection is cleared, neither the grid nor the combo box is changed.
    /// </summary>
    private void OnSelectionChanged(object sender, EventArgs e)
    {
      if (selectionService.PrimarySelection != null)
      {
        if (propertyGrid.SelectedObject != selectionService.PrimarySelection)
        {
          propertyGrid.SelectedObject = selectionService.PrimarySelection;
        }

        // Searches the entries by reference and selects the first match; if none matches, the
        // combo box keeps its old entry.
        foreach (ComboBoxItem i in comboBoxAllObjects.Items)
        {
          if (i.GetComponent() == selectionService.PrimarySelection)
          {
            comboBoxAllObjects.SelectedItem = i;
            break;
          }
        }
      }
    }
    #endregion

  }
}
