/*
 * Serializable slot for one worker: it holds the visual position, the assigned worker and whether
 * that worker has arrived. IsFree is true exactly when no worker is assigned.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    [System.Serializable]
    public class WorkPoint 
    {
        public Transform visualPoint;

        private Unit currentWorker;
        public Unit CurrentWorker
        {
            get
            {
                return currentWorker;
            }
            set
            {
                currentWorker = value;

                // Если убираем работника, то значит он уже никуда не пришел
                if (currentWorker == null)
                {
                    isWorkerArrived = false;
                }
            }
        }
        public bool isWorkerArrived = false;

        public bool IsFree
        {
            get { return currentWorker == null; }
        }
    }
}
