using System.Windows.Controls;

namespace WpfLib
{
	/// <summary>
	/// The Translation view: the XAML that Shell holds, edited in place.
	/// </summary>
	public class EditorControl : UserControl
	{
		TextBox textBox = new TextBox();

		public EditorControl()
		{
			textBox.AcceptsReturn = true;
			textBox.AcceptsTab = true;
			textBox.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
			textBox.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
			textBox.Text = Shell.Instance.Text;
			textBox.TextChanged += (s, e) => Shell.Instance.Text = textBox.Text;
			Shell.Instance.Loaded += (s, e) => textBox.Text = Shell.Instance.Text;
			Content = textBox;
		}
	}
}
