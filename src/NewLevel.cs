/*
 * Holds only empty Start and Update methods, so it has no behaviour.
 */
using UnityEngine;

public class NewLevel : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		
	}
}
