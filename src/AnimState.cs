/// <summary>
/// What the runner is doing. GameManager.animstate holds it and UserController acts on it.
/// </summary>
public enum AnimState {
	idle,
	run,
	jump,
	cut,
	die
}
