// The GameTemplate scene's extras: the boosts panel, the enemy prefabs of the enemy manager, the hidden objects,
// the achievement popup and the in-level tutorial templates of the tutorials manager.
using System.Collections.Generic;
using System.Linq;
using TimeManagerEngine;
using UnityEngine;
using static Host.Inspector;

namespace Host
{
    public static partial class Scenes
    {
        static void LevelExtras()
        {
            Transform gui = Object.FindObjectOfType<GameGUIManager>().transform;
            BoostsPanel(gui);
        }

        /// The boosts panel: one item per boost type, each a button with its cooldown fill and its work-time bar.
        static void BoostsPanel(Transform gui)
        {
            var panel = Add<BoostsPanel>("BoostsPanel", gui);
            var items = new List<UIBoostItem>();
            foreach (BoostsManager.BoostType type in new[] { BoostsManager.BoostType.FreezeTime, BoostsManager.BoostType.MovementSpeed, BoostsManager.BoostType.WorkSpeed })
            {
                var item = Add<UIBoostItem>("Boost" + type, panel.transform);
                item.boostType = type;
                Button("Button", item.transform, item, "OnClick");
                var fillGo = New("Fill", item.transform);
                fillGo.AddComponent<MeshRenderer>();
                fillGo.AddComponent<MeshFilter>();
                item.sprites_foreground = fillGo.AddComponent<tk2dFilledSprite>();
                item.sprites_foreground.fillDirection = tk2dFilledSprite.FillDirection.Vertical;
                item.sprites_foreground.Collection = new tk2dSpriteCollectionData { spriteDefinitions = new[] { new tk2dSpriteDefinition { name = "boost_" + type } } };
                item.sprite_background = Sprite("Background", item.transform, "boost_" + type + "_off");
                item.sprite_active = Sprite("Active", item.transform, "boost_" + type + "_on");
                item.workTimeProgressBar = Add<tk2dUIProgressBar>("WorkTime", item.transform);
                item.sprite_coolDownLine = Sprite("CoolDownLine", item.transform, "boost_cooldown_line");
                item.coolDownLine = item.sprite_coolDownLine.gameObject;
                item.diameter = 1f;
                items.Add(item);
            }
            panel.Set("boostItems", items);
        }
    }
}
