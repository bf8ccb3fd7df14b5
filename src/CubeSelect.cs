using UnityEngine;
using HedgehogTeam.EasyTouch;

public class CubeSelect : MonoBehaviour {

	private GameObject cube;

	#region Subscribe Events
	void OnEnable()
    {
        // Unsubscribed in OnDisable, so the static event neither calls a disabled or destroyed
        // object nor gains a second subscription when it is enabled again.
        EasyTouch.On_SimpleTap += On_SimpleTap;
    }
	
    void OnDisable()
    {
        EasyTouch.On_SimpleTap -= On_SimpleTap;

    }
	#endregion

	void Start(){
		cube = null;
	}


	private void On_SimpleTap(Gesture gesture)
	{
		// Only an object named exactly "Cube" is selected.
		if ( gesture.pickedObject != null && gesture.pickedObject.name == "Cube"){

			// The previous cube is recoloured first, so at most one cube is red.
			ResetColor();
			cube = gesture.pickedObject;
			cube.GetComponent<Renderer>().material.color = Color.red;

		}
	}


	private void ResetColor(){
        if (cube != null)
        {
            // Reading .material gives each renderer its own material copy, so only this cube
            // changes colour.
            cube.GetComponent<Renderer>().material.color = new Color(60f / 255f, 143f / 255f, 201f / 255f);
        }	
	}

}
