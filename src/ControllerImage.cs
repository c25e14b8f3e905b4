/// <summary>
/// Controller inputs that have an image: the two sticks, four action buttons, triggers and bumpers.
/// </summary>
public enum ControllerImage
{
	LeftStick,
	RightStick,
	Action1,
	Action2,
	Action3,
	Action4,
	LeftTrigger,
	RightTrigger,
	LeftBumper,
	RightBumper
}
