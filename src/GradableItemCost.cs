/*
 * A component whose Start and Update are empty; it does no work.
 */
using UnityEngine;
using UnityEngine.UI;

public class GradableItemCost : MonoBehaviour
{
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
