/*
 * A component whose Start and Update are empty; it does no work.
 */
using ValviLix.UnityDatabase;
using UnityEngine;

public class GradableItem : MonoBehaviour
{
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
