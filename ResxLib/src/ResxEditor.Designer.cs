namespace ResxLib
{
  partial class ResxEditor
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

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResxEditor));
      this.panelDesigner     = new System.Windows.Forms.Panel();
      this.panelTools        = new System.Windows.Forms.Panel();
      this.panel1            = new System.Windows.Forms.Panel();
      this.propertyGrid      = new System.Windows.Forms.PropertyGrid();
      this.comboBoxAllObjects = new System.Windows.Forms.ComboBox();
      this.splitter1         = new System.Windows.Forms.Splitter();
      this.panelTools.SuspendLayout();
      this.panel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // panelDesigner
      // 
      resources.ApplyResources(this.panelDesigner, "panelDesigner");
      this.panelDesigner.Name = "panelDesigner";
      // 
      // panelTools
      // 
      this.panelTools.Controls.Add(this.panel1);
      this.panelTools.Controls.Add(this.comboBoxAllObjects);
      resources.ApplyResources(this.panelTools, "panelTools");
      this.panelTools.Name = "panelTools";
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.propertyGrid);
      resources.ApplyResources(this.panel1, "panel1");
      this.panel1.Name = "panel1";
      // 
      // propertyGrid
      // 
      this.propertyGrid.CommandsActiveLinkColor = System.Drawing.Color.Red;
      resources.ApplyResources(this.propertyGrid, "propertyGrid");
      this.propertyGrid.Name = "propertyGrid";
      // 
      // comboBoxAllObjects
      // 
      resources.ApplyResources(this.comboBoxAllObjects, "comboBoxAllObjects");
      this.comboBoxAllObjects.FormattingEnabled = true;
      this.comboBoxAllObjects.Name = "comboBoxAllObjects";
      this.comboBoxAllObjects.SelectedIndexChanged += new System.EventHandler(this.comboBoxAllObjects_SelectedIndexChanged);
      // 
      // splitter1
      // 
      resources.ApplyResources(this.splitter1, "splitter1");
      this.splitter1.Name = "splitter1";
      this.splitter1.TabStop = false;
      // 
      // ResxEditor
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.splitter1);
      this.Controls.Add(this.panelTools);
      this.Controls.Add(this.panelDesigner);
      this.Name = "ResxEditor";
      this.panelTools.ResumeLayout(false);
      this.panel1.ResumeLayout(false);
      this.ResumeLayout(false);
    }
    #endregion

    private System.Windows.Forms.Panel panelDesigner;
    private System.Windows.Forms.Panel panelTools;
    private System.Windows.Forms.Splitter splitter1;
    private System.Windows.Forms.Panel panel1;
    public System.Windows.Forms.PropertyGrid propertyGrid;
    private System.Windows.Forms.ComboBox comboBoxAllObjects;
  }
}
