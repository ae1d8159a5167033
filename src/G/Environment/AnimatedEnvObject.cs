/*
 * Creates the visual for an environment object. Init takes the first AnimatedEnvObjectRecord whose
 * ObjectType matches and, if it has a prefab, instantiates that prefab as a child at the local
 * origin with unit scale and identity world rotation. Without a matching record or prefab, nothing
 * is created.
 */
namespace G.Environment {
    using System.Linq;

    using ValviLix.UnityDatabase;

    using GnomesGarden.Data;

    using TimeManagerEngine;

    using UnityEngine;

    public sealed class AnimatedEnvObject : BaseEnvObject {

        private GameObject animatedObject;

        public override void Init(EnvironmentType objType) {
            this.objectType = objType;
            var model = UDB.RuntimeInstance.GetTable<AnimatedEnvObjectRecord>().Records.FirstOrDefault(record => record.ObjectType == this.objectType);
            if (model != null && model.Prefab != null) {
                this.animatedObject = Object.Instantiate(model.Prefab);
                this.animatedObject.transform.SetParent(this.transform);
                this.animatedObject.transform.localPosition = Vector3.zero;
                this.animatedObject.transform.localScale = Vector3.one;
                this.animatedObject.transform.rotation = Quaternion.identity;
            }
        }
    }
}
