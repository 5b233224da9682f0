/// <summary>
/// How HurderlsManager turns its object each frame.
/// </summary>
public enum Rotate {
	None,
	Up,
	Down,
	Left,
	Right,
	x,
	y,
	z
}
