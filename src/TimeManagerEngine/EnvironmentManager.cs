/*
 * Builds the level's decorative objects from loaded data and tracks them for removal. LoadData
 * instantiates one prefab per LDEnvObject under this transform and initialises it from its type.
 * When a background is assigned, it turns the background on and lets every tracked object enable
 * its light. ClearAll destroys all tracked objects immediately and empties the list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine
{
    public class EnvironmentManager : wqLocalSingletonBehaviour<EnvironmentManager>
	{
        [SerializeField]
		private GameObject _background;

        public GameObject baseEnvObjectPrefab;
        public GameObject animatedEnvObjectPrefab;

        List<BaseEnvObject> objectsList = new List<BaseEnvObject>();
        Vector3 tempPos = Vector3.zero;
        GameObject tempGameObj;
        BaseEnvObject tempEnvObj;
        EffectBase eff;

        const string ANIMATED_OBJECT_ATTRIBUTE = "animated";

        public void ClearAll()
        {
            foreach(BaseEnvObject obj in objectsList)
            {
                DestroyImmediate(obj.gameObject);
            }
            objectsList.Clear();
        }

        public void LoadData(List<LDEnvObject> env_objects)
        {
            Debug.Log("Load data");
            foreach(LDEnvObject obj in env_objects)
            {
                tempPos.x = obj.pos_x;
                tempPos.y = obj.pos_y;
                // Depth grows with y, so y = 500 adds 0.05 to this object's z, ordering
                // overlapping objects by height.
                tempPos.z = transform.position.z + (tempPos.y * 0.0001f);

                // Types whose enum name contains "animated" use the animated prefab; both prefabs
                // need a BaseEnvObject.
                if (((EnvironmentType)obj.type).ToString().Contains(ANIMATED_OBJECT_ATTRIBUTE))
                {
                    tempGameObj = Instantiate(animatedEnvObjectPrefab, tempPos, Quaternion.identity);
                }
                else
                {
                    tempGameObj = Instantiate(baseEnvObjectPrefab, tempPos, Quaternion.identity);
                }

                tempGameObj.transform.parent = transform;
                tempEnvObj = tempGameObj.GetComponent<BaseEnvObject>();
                tempEnvObj.ObjectID = obj.id;
                tempEnvObj.Init((EnvironmentType)obj.type);
                objectsList.Add(tempEnvObj);
            }

            // Lights are enabled only when _background is set. AddEffectLight visits every tracked
            // object, so objects kept from an earlier load without ClearAll shift their light
            // again.
            if (_background != null)
            {
                _background.SetActive(true);
                AddEffectLight();
            }
        }

        void AddEffectLight()
        {
            foreach(BaseEnvObject obj in objectsList)
            {
                obj.EnableEffect(obj.ObjectType);
            }
        }
    }
}
