/*
 * On Awake, plays idle on the first Animator under the assigned worker.
 */
namespace GnomesGarden 
{
    using TimeManagerEngine;

    using UnityEngine;

    public sealed class WorkerInitializer : MonoBehaviour {

        [SerializeField] private Worker worker;

        private void Awake() {
            this.worker.GetComponentInChildren<Animator>().Play("idle");
        }
    }
}
