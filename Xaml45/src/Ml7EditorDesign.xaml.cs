/*
 * A WPF editor view that shows either an editing control or a read-only text view of the source,
 * switching between them through the bindable VisibleContent property. SetData decodes two hex
 * strings as UTF-8 text. The native text fills the read-only TextBox and the translated text is
 * loaded into the shared WpfLib.Shell instance. GetData saves from that same shell instance and
 * hex-encodes the result. Dirty state also comes from the shell rather than this control. Setters
 * raise PropertyChanged so bindings against DataContext = this refresh.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Controls;
using System.ComponentModel;
using System.Text;
using Microsoft.Win32;
using m7plib;
using WpfLib;
using ResxLib;

namespace Xaml45
{
	public partial class Ml7EditorDesign : UserControl, INotifyPropertyChanged
	{
		EditorControl editorView = new EditorControl();
		UserControl viewerView;
		List<MappingTypesData> typeMappings = new List<MappingTypesData>();		
		CustomTypesResolver typesResolver;
		UserControl visibleContent;
		WpfLib.EditorSettings options;
		string logText = "";

		public Ml7EditorDesign()
		{
			InitializeComponent();
			typesResolver = new CustomTypesResolver();
			typesResolver.LoadMappingData(typeMappings);
			// Setting DataContext to this instance lets the XAML bindings to VisibleContent and
			// LogText resolve against these properties.
			DataContext = this;
		}
		
		public bool GetIsDirty()
		{
			return WpfLib.Shell.Instance.IsDirty();
		}
		
		public UserControl VisibleContent
		{
			get { return visibleContent; }
			set
			{
				visibleContent = value;
				OnPropertyChanged("VisibleContent");
			}
		}
		
		/// <summary>
		/// Every SetData call reloads the settings, clears the log and returns to the edit view, so
		/// a source view left open for earlier data is not kept.
		/// </summary>
		void PrepareForNewData()
		{
			options = WpfLib.EditorSettings.LoadSettings();
			LogText = String.Empty;
			VisibleContent = editorView;
		}
		
		public void SetData(string native, string translated)
		{
			PrepareForNewData();
			// The viewer is rebuilt on each call, so SwitchView(false) shows the text of the
			// latest native argument.
			viewerView = new UserControl { Content = new TextBox { IsReadOnly = true, VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
				Text = new StreamReader(new MemoryStream(HexString.HexStringToByteArray(native)), new UTF8Encoding()).ReadToEnd() } };
			MemoryStream s = new MemoryStream(HexString.HexStringToByteArray(translated));
			StreamReader r = new StreamReader(s, new UTF8Encoding());
			// GetData later saves from this same Shell.Instance, so loading and saving act on one
			// shared document state.
			WpfLib.Shell.Instance.Load(r.ReadToEnd());
		}
		
		public void GetData(out string translated)
		{
			string axaml = WpfLib.Shell.Instance.Save();
			MemoryStream ms = new MemoryStream();
			// UTF8Encoding(false) writes no byte-order mark, so the hex output holds only the text
			// bytes.
			StreamWriter sw = new StreamWriter(ms, new UTF8Encoding(false));
			sw.Write(axaml);
			// Without Flush the writer could still be buffering characters, and ms.ToArray would
			// miss them.
			sw.Flush();
			translated = m7plib.HexString.ByteArrayToHexString(ms.ToArray());
		}
		
		public void SwitchView(bool edit)
		{
			if (edit) 
			{
				VisibleContent = editorView;
			}
			else
			{
				// viewerView stays null until the first SetData, so switching to the source view
				// before then sets VisibleContent to null.
				VisibleContent = viewerView;
			}
		}
		
		void OnTypeMapping(object sender, m7plib.MlTypeMap map)
		{
			// The result is written back into the passed map object, so the caller reads the
			// resolved type from map rather than from a return value.
			map.typeType = typesResolver.searchMapping(map.objDesc.typeStr);
		}
		
		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		public string LogText
		{
			get { return logText; }
			set 
			{ 
				logText = value;
				OnPropertyChanged("LogText");
			}
		}
	}
}
