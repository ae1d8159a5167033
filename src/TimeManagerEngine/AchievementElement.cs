/*
 * Shows one achievement as a trophy sprite. The type picks a sprite name from a static table, and
 * the current player's achievement counter decides whether the dimmed "_dis" variant is used. The
 * sprite is refreshed when the object is enabled and when Init assigns a new type. Pressing and
 * releasing the trophy shows and hides the shared AchievementDescription popup, passing it this
 * element and its offsetDirection.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine
{
    public class AchievementElement : MonoBehaviour
    {
        /// <summary>
        /// Maps each achievement type to its base sprite name in trophieAtlas; UpdateGraphics
        /// indexes this table directly, so a type with no entry here throws KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<AchievementType, string> spritesnNames = new Dictionary<AchievementType, string>
        {
            {AchievementType.Cleaner, "Cleaner"},
            {AchievementType.CarMechanic, "CarMechanic"},
            {AchievementType.Builder, "Builder"},
            {AchievementType.BirdStorm, "BirdStorm"},
            {AchievementType.Secret, "Secret"},
            {AchievementType.FirstSecret, "FirstSecret"},
            {AchievementType.SecondSecret, "SecondSecret"},
            {AchievementType.ThirdSecret, "ThirdSecret"},
            {AchievementType.FourthSecret, "FourthSecret"},
            {AchievementType.FifthSecret, "FifthSecret"},
            {AchievementType.KeeperSecret, "KeeperSecret"},
            {AchievementType.KeepThief, "KeepThief"},
            {AchievementType.JetThrust, "Overtime"},
            {AchievementType.Overtime, "JetThrust"},
            {AchievementType.Festival, "Festival"},
            {AchievementType.Caretaker, "AllCoins"},
            {AchievementType.Pilot, "Pilot"},
            {AchievementType.RedSheep, "RedSheep"},
            {AchievementType.Architect, "Architect"},
            {AchievementType.Expert01, "Expert01"},
            {AchievementType.Expert02, "Expert02"},
            {AchievementType.Expert03, "Expert03"},
            {AchievementType.AllTrophies, "AllTrophies"},
            {AchievementType.Scout, "1_treasure"},
            {AchievementType.Conductor, "Conductor"},
            {AchievementType.Hunter, "Caretaker"},
            {AchievementType.Plumber, "30_treasure"},
            {AchievementType.Spy, "5_treasure"},
            {AchievementType.Agent107, "10_treasure"},
            {AchievementType.Pests, "20_treasure"},
            {AchievementType.SeaWolf, "SeaWolf"},
        };
        
        public AchievementType type;
        public float offsetDirection = 1f;
        public tk2dSpriteCollectionData trophieAtlas;
        public tk2dBaseSprite trophieSprite;

        private string suffix = "";
        
        private void OnEnable()
        {
            UpdateGraphics();
        }

        public void Init(AchievementType val)
        {
            type = val;
            UpdateGraphics();
        }

        public void OnButtonAchievement_Down()
        {
            wqLocalSingletonBehaviour<AchievementDescription>.Instance.Show(this, offsetDirection);
        }

        public void OnButtonAchievement_Up()
        {
            wqLocalSingletonBehaviour<AchievementDescription>.Instance.Hide();
        }

        void UpdateGraphics()
        {
            suffix = "";
            // A type whose index lies past the end of the achievements array is shown as earned;
            // otherwise a counter below 1, such as 0, selects the disabled look.
            if (((int)type < Player.Instance.achievements.Length) && (Player.Instance.achievements[(int)type] < 1))
            {
                suffix = "_dis";
            }
            // SetSprite returns false when the name is not in the collection, so "Builder_dis"
            // falls back to "Builderdis" with the underscore removed; with an empty suffix the
            // retry asks for the same name again.
            if (!trophieSprite.SetSprite(this.trophieAtlas, spritesnNames[type] + suffix))
            {
                trophieSprite.SetSprite(trophieAtlas, spritesnNames[type] + suffix.Replace("_", string.Empty));
            }
        }
    }
}
