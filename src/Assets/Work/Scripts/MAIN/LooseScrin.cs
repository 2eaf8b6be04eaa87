/*
 * Component whose Start and Update hooks are empty and do nothing.
 */
using UnityEngine;

public class LooseScrin : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
