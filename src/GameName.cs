/// <summary>
/// The editions of the game. Even values use the motorcycle, odd ones the ATV.
/// </summary>
public enum GameName { MotoBeach, ATVBeach }
