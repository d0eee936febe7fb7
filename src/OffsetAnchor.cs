/// <summary>
/// Names five anchor points: the four corners and the center.
/// </summary>
public enum OffsetAnchor
{
	TopLeft,
	TopRight,
	Center,
	BottomLeft,
	BottomRight,
}
