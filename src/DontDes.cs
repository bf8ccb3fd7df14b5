/*
 * Keeps the object carrying this component alive across scene loads.
 */
using UnityEngine;

public class DontDes : MonoBehaviour {

	void Start () {
		
	}
    private void Awake()
    {
        DontDestroyOnLoad(this);
    }

    void Update () {
		
	}
}
