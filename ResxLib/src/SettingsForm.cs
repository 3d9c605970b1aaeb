/*
 * Dialog that edits the list of mapping files and their enabled flags kept in EditorSettings. The
 * settings are loaded when the form is constructed, copied into the checked list on Load, and
 * written back and saved only when OK is clicked. Cancel closes without saving, so the stored
 * settings stay as they were.
 */
#region Using Directives
using System;
using System.Windows.Forms;
#endregion

namespace ResxLib
{
  public partial class SettingsForm : Form
  {
    /// <summary>
    /// Loaded once per form instance, before the constructor body runs.
    /// </summary>
    EditorSettings settings = EditorSettings.Load();

    public SettingsForm()
    {
      InitializeComponent();
    }

    private void SettingsForm_Load(object sender, EventArgs e)
    {
      // Setup UI.
      checkedListBoxMappings.Items.Clear();
      foreach (EditorSettings.MappingFile mf in settings.mappingFiles)
      {
        // Each item's text is the mapping name and its check state is the enabled flag.
        checkedListBoxMappings.Items.Add(mf.name, mf.enabled);
      }
      buttonRemoveMapping.Enabled = (checkedListBoxMappings.SelectedIndex >= 0);
    }

    private void buttonOK_Click(object sender, EventArgs e)
    {
      // Preist UI data to local Settings
      settings.mappingFiles.Clear();
      // Rebuilds the whole list in display order, taking each name from the item's text.
      for (int i = 0; i < checkedListBoxMappings.Items.Count; i++)
      {
        settings.mappingFiles.Add(new EditorSettings.MappingFile(checkedListBoxMappings.Items[i].ToString(), checkedListBoxMappings.GetItemChecked(i)));
      }
      settings.Save();
    }

    private void buttonAddMapping_Click(object sender, EventArgs e)
    {
      if (openFileDialogMapping.ShowDialog() == DialogResult.OK)
      {
        // A newly added file starts enabled; a file already in the list is added again.
        checkedListBoxMappings.Items.Add(openFileDialogMapping.FileName, true);
      }
    }

    private void listBoxMappingFiles_SelectedIndexChanged(object sender, EventArgs e)
    {
      buttonRemoveMapping.Enabled = (checkedListBoxMappings.SelectedIndex >= 0);
    }

    private void buttonRemoveMapping_Click(object sender, EventArgs e)
    {
      // Runs only while an item is selected, since the button is enabled only when SelectedIndex
      // is at least 0.
      checkedListBoxMappings.Items.RemoveAt(checkedListBoxMappings.SelectedIndex);
    }

  }
}
