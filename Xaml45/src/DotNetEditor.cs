/*
 * A COM-visible WinForms user control that hosts the WPF Ml7EditorDesign in an ElementHost and
 * exposes it through the IGeneralEditor interface. SetData, GetData and Get_IsDirty pass straight
 * through to the hosted editor. The control itself only stores the UI language string and builds a
 * fixed status document. The two view buttons belong to the WPF editor, and this control routes
 * their clicks into SwitchView.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using m7plib;

namespace Xaml45
{
	[ComVisible(true)]
	[Guid("7DD4CB32-9251-4626-A561-D09B3569ACD8")]
	[ClassInterface(ClassInterfaceType.None)]
	public class DotNetEditor : UserControl, Dortabex.GeneralEditor.IGeneralEditor
	{
		private System.ComponentModel.IContainer components;
		string uiLang = "en";
		Ml7EditorDesign editor;
		System.Windows.Forms.Integration.ElementHost elementHost1;
		
		public DotNetEditor()
		{
			m7plib.FloatingPointReset.Action();
			// Copies the SystemRoot value into this process's windir environment variable before
			// any controls are created.
			Environment.SetEnvironmentVariable("windir", Environment.GetEnvironmentVariable("SystemRoot"));
			InitializeComponent();
			// editor is null until InitializeComponent creates it, so the button handlers can only
			// be attached after that call.
			editor.btnShowSource.Click += new System.Windows.RoutedEventHandler(this.btnShowSource_Click);
			editor.btnShowTranslation.Click += new System.Windows.RoutedEventHandler(this.btnShowTranslation_Click);
		}
		
		public void SetData(string native, string translated) 
		{
			editor.SetData(native, translated);
		}
		
		public void GetData(out string translated)
		{
			editor.GetData(out translated);
		}
		
		public void SetUILang(string Value) 
		{ 
			// The value is only stored here and returned by GetUILang; nothing else in this
			// control reads it.
			this.uiLang = Value; 
		}
		
		public string GetUILang() 
		{ 
			return uiLang; 
		}
		
		public bool Get_IsDirty() 
		{ 
			return editor.GetIsDirty(); 
		}
		
		/// <summary>
		/// The out parameter receives the serialized string, not an XmlDocument object, and it is
		/// the same on every call: &lt;items&gt;Editor ready&lt;/items&gt;.
		/// </summary>
		public void GetStatus(out object AXMLDocument) 
		{
			XmlDocument xdoc = new XmlDocument();
			XmlNode node = xdoc.CreateElement("items");
			xdoc.AppendChild(node);
			node.InnerText = "Editor ready";
			AXMLDocument = xdoc.OuterXml;
		}
		
		private void btnShowSource_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			// false shows the read-only source text and true shows the editor.
			editor.SwitchView(false);
		}
		
		private void btnShowTranslation_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			editor.SwitchView(true);
		}
		
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) 
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// elementHost1 is docked to fill the control and holds the WPF editor as its Child, so
		/// resizing this WinForms control resizes the editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
			this.editor = new Xaml45.Ml7EditorDesign();
			this.SuspendLayout();
			this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.elementHost1.Location = new System.Drawing.Point(0, 0);
			this.elementHost1.Name = "elementHost1";
			this.elementHost1.Size = new System.Drawing.Size(624, 445);
			this.elementHost1.TabIndex = 0;
			this.elementHost1.Text = "elementHost1";
			this.elementHost1.Child = this.editor;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.Controls.Add(this.elementHost1);
			this.Name = "DotNetEditor";
			this.Size = new System.Drawing.Size(624, 445);
			this.ResumeLayout(false);
		}
	}
}
