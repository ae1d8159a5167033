/*
 * Trigger callbacks let the unit in m_UnitReference claim a ProductionBuilding it enters and
 * release it on exit. A building keeps its first claimant. On exit the slot is cleared only when
 * it still holds this unit, so another unit's claim survives this unit leaving.
 */
using UnityEngine;
using UniRx;
namespace TimeManagerEngine
{
    public class HumoristCollider : MonoBehaviour
    {
        public Humorist m_UnitReference;
        private void OnTriggerEnter(Collider _productionBuilding)
        {
            ProductionBuilding t = _productionBuilding.gameObject.GetComponent<ProductionBuilding>();
            if (t == null)
            {
                return;
            }
            if ((t.CurrentHumorist == null))
            {
                t.CurrentHumorist = m_UnitReference;
            }
        }
        private void OnTriggerExit(Collider _productionBuilding)
        {
            ProductionBuilding t = _productionBuilding.gameObject.GetComponent<ProductionBuilding>();
            if (t == null)
            {
                return;
            }
            if (t.CurrentHumorist == null)
            {
                return;
            }
            if (t.CurrentHumorist == m_UnitReference)
            {
                t.CurrentHumorist = null;
            }
        }

    }
}
