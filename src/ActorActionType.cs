/// <summary>
/// Lists the kinds of action an actor can be told to perform.
/// </summary>
public enum ActorActionType
{
	SetMovementSpeed,
	PlaySound,
	PlayAnimation,
	StopAnimation,
	MoveCamera,
	StopCamera,
	PlayBackgroundMusic,
	StopBackgroundMusic,
	Translate,
	Rotate
}
