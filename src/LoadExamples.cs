/*
 * Loads a scene by name when called with that name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadExamples : MonoBehaviour {

	public void LoadExample(string level){
		SceneManager.LoadScene(level);
	}

}
