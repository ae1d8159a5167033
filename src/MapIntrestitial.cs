/*
 * An empty component; its Start does no work.
 */
using UnityEngine;

public class MapIntrestitial : MonoBehaviour
{
    void Start()
    {
       
    }

   
}
