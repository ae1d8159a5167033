/*
 * Shows one decorative environment object whose look comes from an EnvironmentType.
 * EnvironmentManager instantiates it, sets ObjectID and calls Init to pick the sprite. It may then
 * call EnableEffect with the stored ObjectType to switch on and place a light for certain types.
 * The sprite name is the enum name with its prefix stripped.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class BaseEnvObject : MonoBehaviour
    {
        public tk2dSpriteCollectionData objectsEnvAtlas;
        public tk2dSpriteCollectionData objectsEnvAtlasWorld5;
        public tk2dBaseSprite spriteEnvObject;
        public GameObject effectLight;

        protected int objectID;
        protected EnvironmentType objectType;

        public int ObjectID
        {
            get { return objectID; }
            set { objectID = value; }
        }

        public EnvironmentType ObjectType
        {
            get { return objectType; }
            set { objectType = value; }
        }

        /// <summary>
        /// The enum's default value hides the renderer instead of setting a sprite. Otherwise
        /// objectsEnvAtlasWorld5 is used only when RealLevel is at least
        /// GameLogicManager.EXTRA_LEVEL_INDEX and the type name contains "world5"; every other case
        /// uses objectsEnvAtlas.
        /// </summary>
        public virtual void Init (EnvironmentType objType)
		{
            objectType = objType;
            if (objType == default(EnvironmentType))
            {
                GetComponent<Renderer>().enabled = false;
            }
            else
            {
                spriteEnvObject.SetSprite(Player.Instance.RealLevel >= GameLogicManager.EXTRA_LEVEL_INDEX && objectType.ToString().Contains("world5") ?
                    objectsEnvAtlasWorld5 : objectsEnvAtlas, GetSpriteName(objType));
                GetComponent<Renderer>().enabled = true;
            }
        }

        EffectBase eff;

        /// <summary>
        /// Only three world4 types move the light, each by its own offset. The shift is added to
        /// the current position, so a repeated call moves the light again. Other types leave it
        /// untouched.
        /// </summary>
        public void EnableEffect(EnvironmentType type)
        {
            if (type == EnvironmentType.kEnvObject_world4_13)
            {
                effectLight.gameObject.SetActive(true);
                effectLight.transform.position += new Vector3(-2, 30, -1);
            }
            if (type == EnvironmentType.kEnvObject_world4_12)
            {
                effectLight.gameObject.SetActive(true);
                effectLight.transform.position += new Vector3(-14, 88, -1);
            }

            if (type == EnvironmentType.kEnvObject_world4_11)
            {
                effectLight.gameObject.SetActive(true);
                effectLight.transform.position += new Vector3(-28, 168, -1);
            }
        }

        /// <summary>
        /// For example, kEnvObject_world4_13 gives the sprite name "world4_13".
        /// </summary>
        string GetSpriteName(EnvironmentType objType)
        {
            return objType.ToString().Replace("kEnvObject_", "");
        }
    }
}
