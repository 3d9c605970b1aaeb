namespace ResxLib
{
  partial class SettingsForm
  {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsForm));
      this.buttonOK = new System.Windows.Forms.Button();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.groupBoxMappings = new System.Windows.Forms.GroupBox();
      this.checkedListBoxMappings = new System.Windows.Forms.CheckedListBox();
      this.buttonRemoveMapping = new System.Windows.Forms.Button();
      this.buttonAddMapping = new System.Windows.Forms.Button();
      this.openFileDialogMapping = new System.Windows.Forms.OpenFileDialog();
      this.groupBoxMappings.SuspendLayout();
      this.SuspendLayout();
      // 
      // buttonOK
      // 
      resources.ApplyResources(this.buttonOK, "buttonOK");
      this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.UseVisualStyleBackColor = true;
      this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
      // 
      // buttonCancel
      // 
      resources.ApplyResources(this.buttonCancel, "buttonCancel");
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.UseVisualStyleBackColor = true;
      // 
      // groupBoxMappings
      // 
      resources.ApplyResources(this.groupBoxMappings, "groupBoxMappings");
      this.groupBoxMappings.Controls.Add(this.checkedListBoxMappings);
      this.groupBoxMappings.Controls.Add(this.buttonRemoveMapping);
      this.groupBoxMappings.Controls.Add(this.buttonAddMapping);
      this.groupBoxMappings.Name = "groupBoxMappings";
      this.groupBoxMappings.TabStop = false;
      // 
      // checkedListBoxMappings
      // 
      resources.ApplyResources(this.checkedListBoxMappings, "checkedListBoxMappings");
      this.checkedListBoxMappings.FormattingEnabled = true;
      this.checkedListBoxMappings.Name = "checkedListBoxMappings";
      this.checkedListBoxMappings.SelectedIndexChanged += new System.EventHandler(this.listBoxMappingFiles_SelectedIndexChanged);
      // 
      // buttonRemoveMapping
      // 
      resources.ApplyResources(this.buttonRemoveMapping, "buttonRemoveMapping");
      this.buttonRemoveMapping.Name = "buttonRemoveMapping";
      this.buttonRemoveMapping.UseVisualStyleBackColor = true;
      this.buttonRemoveMapping.Click += new System.EventHandler(this.buttonRemoveMapping_Click);
      // 
      // buttonAddMapping
      // 
      resources.ApplyResources(this.buttonAddMapping, "buttonAddMapping");
      this.buttonAddMapping.Name = "buttonAddMapping";
      this.buttonAddMapping.UseVisualStyleBackColor = true;
      this.buttonAddMapping.Click += new System.EventHandler(this.buttonAddMapping_Click);
      // 
      // openFileDialogMapping
      // 
      resources.ApplyResources(this.openFileDialogMapping, "openFileDialogMapping");
      this.openFileDialogMapping.ShowReadOnly = true;
      // 
      // SettingsForm
      // 
      this.AcceptButton = this.buttonOK;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.buttonCancel;
      this.Controls.Add(this.groupBoxMappings);
      this.Controls.Add(this.buttonCancel);
      this.Controls.Add(this.buttonOK);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "SettingsForm";
      this.ShowInTaskbar = false;
      this.Load += new System.EventHandler(this.SettingsForm_Load);
      this.groupBoxMappings.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.Button buttonOK;
    private System.Windows.Forms.Button buttonCancel;
    private System.Windows.Forms.GroupBox groupBoxMappings;
    private System.Windows.Forms.Button buttonRemoveMapping;
    private System.Windows.Forms.Button buttonAddMapping;
    private System.Windows.Forms.OpenFileDialog openFileDialogMapping;
    private System.Windows.Forms.CheckedListBox checkedListBoxMappings;
  }
}
