/*
 * Holds one GameObject reference; its Start method does no work.
 */
using ValviLix.UnityDatabase;
using TimeManagerEngine;
using UnityEngine;

public class TutorialButtonHider : MonoBehaviour
{
    [SerializeField]
    private GameObject gameObjectToHide;
 
    private void Start()
    {
    }
}
