using UnityEngine;

/// <summary>
/// The chosen character, the owned slots and the character shown on the title screen.
/// </summary>
public class CharacterManager {
	public static GameObject uiplayer;
	public static CharacterType selectedcharacter;
	/// <summary>
	/// One entry per slot; a slot holds its own character once bought.
	/// </summary>
	public static CharacterType[] characterowned = new CharacterType[6];
}
