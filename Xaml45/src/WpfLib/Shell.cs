using System;

namespace WpfLib
{
	/// <summary>
	/// The editor's one shared document: the translated XAML as loaded and as edited.
	/// </summary>
	public class Shell
	{
		public static readonly Shell Instance = new Shell();

		string loaded = String.Empty;
		string text = String.Empty;

		public event EventHandler Loaded;

		public string Text
		{
			get { return text; }
			set { text = value; }
		}

		public void Load(string xaml)
		{
			loaded = text = xaml;
			if (Loaded != null)
				Loaded(this, EventArgs.Empty);
		}

		public string Save()
		{
			return text;
		}

		public bool IsDirty()
		{
			return text != loaded;
		}
	}
}
