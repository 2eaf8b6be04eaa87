/*
 * Keeps a single instance that survives scene loads, destroying later copies, and opens the
 * configured game or free-games URL in the platform browser on request.
 */
using UnityEngine;

public class URLsManager : MonoBehaviour {

	public static URLsManager instance;

	public string gameURL;
	public string freeGamesURL;

	void Awake(){

		if(instance == null) {
			DontDestroyOnLoad(gameObject);
			instance = this;
		}else if(instance != this) {
			Destroy(gameObject);
		}
	}

	public void OpenGameURL(){
		Debug.Log("GameURL");
		Application.OpenURL(gameURL);
	}

	public void OpenFreeGamesURL(){
		Debug.Log("FreeGamesURL");
		Application.OpenURL(freeGamesURL);
	}
}
