/*
 * Keeps one persistent music player across scene loads and picks its clip from the loaded scene's
 * build index, switching to the game-over clip once the crossword is complete.
 */
using UnityEngine;

public class AudioSources : MonoBehaviour {

	private static AudioSources audioSourcesInstance = null;

	public AudioClip mainMusic;
	public AudioClip gameMusic;
	public AudioClip gameOverMusic;

	void Awake () {
		// The first instance survives scene loads. Any copy found in a later scene destroys
		// itself.
		if (audioSourcesInstance == null) {
			audioSourcesInstance = this;
			DontDestroyOnLoad(gameObject);
		} else {
			Destroy(gameObject);
		}

	}

	void Update(){
		// The clip comparison stops this from restarting the game-over clip on every frame.
		if(Crossword.completeGame && GetComponent<AudioSource>().clip != gameOverMusic){
			GetComponent<AudioSource>().Stop();
			GetComponent<AudioSource>().clip = gameOverMusic;
			GetComponent<AudioSource>().Play();
		}
	}

	void OnLevelWasLoaded(int level){
		// Build index 2 gets game music and index 1 gets main music. Any other index leaves the
		// current clip playing.
		if(level == 2){
			GetComponent<AudioSource>().Stop();
			GetComponent<AudioSource>().clip = gameMusic;
			GetComponent<AudioSource>().Play();
		}
		if(level == 1){
			GetComponent<AudioSource>().Stop();
			GetComponent<AudioSource>().clip = mainMusic;
			GetComponent<AudioSource>().Play();
		}
	}
}
