/*
 * An empty component; its Start does no work.
 */
using UnityEngine;

public class HideExtras : MonoBehaviour
{
    void Start()
    {

    }
}
