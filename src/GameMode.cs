/// <summary>
/// The two game modes; the menu's General card selects Generals.
/// </summary>
public enum GameMode { Endless, Generals }
