namespace PinEditor
{
	/// <summary>
	/// Метка: имя, заметка и координаты.
	/// </summary>
	public class Pin
	{
		public string label = "";
		public string note = "";
		public double lon;
		public double lat;
	}
}
