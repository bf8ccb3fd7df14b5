/*
 * An empty MonoBehaviour that adds no fields or callbacks.
 */
using UnityEngine;

public class Ball : MonoBehaviour{

}
