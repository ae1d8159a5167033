/*
 * Each time it is enabled, switches on every object in the objectsCE list.
 */
using System.Collections.Generic;
using UnityEngine;

public class SettingsBuild : MonoBehaviour {


    public List<GameObject> objectsCE;

    void OnEnable()
    {
        foreach (GameObject item in objectsCE)
        {
            item.SetActive(true);
        }
    }
}
