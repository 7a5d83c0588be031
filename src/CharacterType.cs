/// <summary>
/// The characters, in the order of the select slots and of Game_UI.UIPlayers.
/// </summary>
public enum CharacterType {
	boy11,
	boy12,
	boy21,
	boy22,
	girl1,
	girl2
}
