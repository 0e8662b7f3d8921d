using System.Windows.Forms;

namespace PinEditor
{
	/// <summary>
	/// Узел дерева с меткой.
	/// </summary>
	public class PinNode : TreeNode
	{
		public Pin Pin { get; private set; }

		public PinNode(Pin pin) : base(pin.label, 0, 0)
		{
			Pin = pin;
		}

		/// <summary>
		/// Копия узла со своей копией метки.
		/// </summary>
		public PinNode CloneNode()
		{
			return new PinNode(new Pin { label = Pin.label, note = Pin.note, lon = Pin.lon, lat = Pin.lat });
		}
	}
}
