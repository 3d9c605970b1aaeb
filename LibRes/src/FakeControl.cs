using System.Windows.Forms;

namespace LibRes
{
	/// <summary>
	/// Stands for a control whose type cannot be resolved; it keeps the item read from the resx,
	/// so that the writer can put back the original type string.
	/// </summary>
	public class FakeControl : Control
	{
		public ResxControlItem originalItem;
	}
}
