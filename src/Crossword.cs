/// <summary>
/// The crossword game's state that the music player and the camera share.
/// </summary>
public class Crossword {

	public static bool completeGame = false;
}
