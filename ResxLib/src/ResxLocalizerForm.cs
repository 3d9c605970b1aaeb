/*
 * Stacks an editable ResxEditor and a read-only ResxViewer in the same docked area and shows one
 * of them at a time. The native resx always goes to the viewer and the translated one to the
 * editor, given either as hex text or as raw streams. Output always comes from the editor, either
 * written to a stream or returned as a hex string. Type-mapping subscribers are stored in
 * onMapEvent and handed to both children on each load.
 */
#region Using Directives
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using m7p=m7plib;
#endregion

namespace ResxLib
{
  /// <summary>
  /// Container Object which can switch between Readonly & Translated Resx files.
  /// </summary>
  public partial class ResxLocalizerForm : UserControl
  {
    ResxEditor  frmEditor;
    ResxViewer  frmViewer;

    public event EventHandler<ExceptionEventArg> onException;

    object objectLock = new object();
    EventHandler<m7plib.MlTypeMap> onMapEvent;
        
    #region ctor()
    public ResxLocalizerForm()
    {
      InitializeComponent();
      this.Dock = DockStyle.Fill;

      // Create editable form object 
      frmEditor = new ResxEditor();
      // The lambda reads onException when it is raised, so handlers added after construction still
      // get editor exceptions.
      frmEditor.onException += (s, e) => { if (onException != null) onException(s, e); };
      frmEditor.Dock = DockStyle.Fill;
      // Limits the grid to properties marked both localizable and browsable, so only those values
      // can be edited.
      frmEditor.SetEditableProperties(new AttributeCollection(
        new LocalizableAttribute(true), new BrowsableAttribute(true)));
      this.Controls.Add(frmEditor);

      // Create non-editable form object 
      frmViewer = new ResxViewer();
      // Starts in edit view; SwitchView(false) shows the viewer instead.
      frmViewer.Visible = false;
      frmViewer.Dock = DockStyle.Fill;
      this.Controls.Add(frmViewer);
    }
    #endregion

    #region ResxLocalizerForm Interface
    public bool GetIsDirty()
    {
      return (frmEditor.IsDirty);
    }

    /// <summary>
    /// Handlers are only stored here under the lock; they reach the children at the next SetData or
    /// SetRawResx call.
    /// </summary>
    public event EventHandler<m7plib.MlTypeMap> OnTypeMapping
    {
      add    { lock (objectLock) { onMapEvent += value; } }
      remove { lock (objectLock) { onMapEvent -= value; } }
    }

    public void SwitchView(bool edit)
    {
      frmEditor.Visible = edit;
      frmViewer.Visible = !edit;
    }

    public void SetData(string native, string translated)
    {
      // Copies the current handler list into both children; handlers subscribed after this call
      // are not seen until the next load.
      frmEditor.onTypeMapping += onMapEvent;
      frmViewer.onTypeMapping += onMapEvent;

      // Both inputs are hex text decoded to bytes and wrapped in in-memory streams.
      MemoryStream msNative     = new MemoryStream(m7p.HexString.HexStringToByteArray(native));
      MemoryStream msTranslated = new MemoryStream(m7p.HexString.HexStringToByteArray(translated));

      // The viewer gets the native data and the editor the translated data.
      frmViewer.SetResxData(msNative);
      frmEditor.SetResxData(msTranslated);
    }

    public void SetRawResx(Stream nativeResx, Stream translatedResx)
    {
      frmEditor.onTypeMapping += onMapEvent;
      frmViewer.onTypeMapping += onMapEvent;

      frmViewer.SetResxData(nativeResx);
      frmEditor.SetResxData(translatedResx);
    }

    public void GetRawResx(Stream translatedResx)
    {
      frmEditor.GetResxData(translatedResx);
    }

    /// <summary>
    /// Collects the editor's output in a new memory stream and returns all of its bytes converted
    /// by ByteArrayToHexString.
    /// </summary>
    public string FlushData()
    {
      MemoryStream msTranslated = new MemoryStream();
      frmEditor.GetResxData(msTranslated);
      return (m7p.HexString.ByteArrayToHexString(msTranslated.ToArray()));
    }
    #endregion
  }
}
