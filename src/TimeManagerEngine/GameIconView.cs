/*
 * Sets a tk2d sprite from a shared atlas, either from a resource type through a fixed table of
 * sprite names or directly from a sprite name. For out-of-range resource types it hides the
 * renderer instead of changing the sprite.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    [RequireComponent(typeof(tk2dSprite))]
    public class GameIconView : MonoBehaviour
    {
        public tk2dSprite iconSprite;
        public tk2dSpriteCollectionData iconsAtlas;

        public void SetIcon(ResourceType type)
        {
            // Values below Res_Food or at or above Res_MaxIndex hide the icon and leave the
            // current sprite untouched. Any later valid call turns the renderer back on.
            if (type < ResourceType.Res_Food || type >= ResourceType.Res_MaxIndex)
            {
                iconSprite.GetComponent<Renderer>().enabled = false;
                return;
            }
            else if (!iconSprite.GetComponent<Renderer>().enabled)
            {
                iconSprite.GetComponent<Renderer>().enabled = true;
            }

            // A type inside the range that has no case here leaves the renderer on but keeps
            // whatever sprite was set before.
            switch (type)
            {
                case ResourceType.Res_Food:
                    iconSprite.SetSprite(iconsAtlas, "resurses_food_1");
                    break;

                case ResourceType.Res_Wood:
                    iconSprite.SetSprite(iconsAtlas, "resurses_wood_1");
                    break;

                case ResourceType.Res_Stone:
                    iconSprite.SetSprite(iconsAtlas, "resurses_stone_1");
                    break;

                case ResourceType.Res_Gem:
                    iconSprite.SetSprite(iconsAtlas, "resurses_cristall_1");
                    break;

                case ResourceType.Res_Worker:
                    iconSprite.SetSprite(iconsAtlas, "ico_head_builder");
                    break;

                case ResourceType.Res_Fireman:
                    iconSprite.SetSprite(iconsAtlas, "ico_head_firefighter");
                    break;

                case ResourceType.Res_Wizard:
                    iconSprite.SetSprite(iconsAtlas, "ico_head_mage");
                    break;

                case ResourceType.Res_Humorist:
                    iconSprite.SetSprite(iconsAtlas, "ico_head_humorist");
                    break;

                case ResourceType.Res_Sheepfold:
                    iconSprite.SetSprite(iconsAtlas, "res_sheepfold_1");
                    break;

                case ResourceType.Res_Coins:
                    iconSprite.SetSprite(iconsAtlas, "resources_coin_1");
                    break;
            }
        }

        public void SetIcon(string name)
        {
            // The renderer is switched on first, so this overload also shows an icon that an
            // out-of-range SetIcon call had hidden.
            iconSprite.GetComponent<Renderer>().enabled = true;
            iconSprite.SetSprite(iconsAtlas, name);
        }
    }
}
