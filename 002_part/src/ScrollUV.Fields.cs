public partial class ScrollUV
{
	/// <summary>
	/// Independent per-axis values, each zero until assigned.
	/// </summary>
	public float scrollSpeed_X;
	public float scrollSpeed_Y;
}
