/// <summary>
/// The possible states a slider may be in.
/// </summary>
public enum SliderState
{	
	/// <summary>
	/// The slider is not visible
	/// </summary>
	Hidden = 0,

	/// <summary>
	/// The slider is displayed, but the user is not dragging it
	/// </summary>
	Displayed = 1,

	/// <summary>
	/// The user is dragging the slider
	/// </summary>
	Dragging = 2
}
