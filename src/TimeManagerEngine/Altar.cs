/*
 * Runs an altar as a production building that stays idle until it is restored. Init reads two
 * per-object ints: additionalInfo_1 chooses the broken or restored state, and additionalInfo_2 is
 * parsed as a digit string that sets a delay range and a repeating list of resources. Restore
 * turns a broken altar into a working one. The base class then gets its timing, its resource type
 * and its produce check through the overrides here.
 */
using System;
using UnityEngine;

namespace TimeManagerEngine
{
	public class Altar : ProductionBuilding
	{
		[HideInInspector]
		public bool isRestored;

		int minProductionDelay;
		int maxProductionDelay;

		ResourceType[] productionResources;

		const string DEFAULT_CONFIG_STR = "11215213";

		int currentResourceIndex;

		public override void Init (ObjectType objType) {
			base.Init(objType);

			// The mesh collider takes the mesh filter's shared mesh, so clicks hit the altar's
			// real shape.
			var mc = GetComponent<MeshCollider>();
			if (mc != null) {
				mc.sharedMesh = GetComponent<MeshFilter>().sharedMesh;
			}

			ParseAdditionalInfo2();

			if (additionalInfo_1 == 0) {
				spriteObject.SetSprite(objectsAtlas, "altar_broken");
			} else if (additionalInfo_1 == 1) {
				spriteObject.SetSprite(objectsAtlas, "altar_normal");
			}
			spriteObject.ForceCreateCollider();

			if (additionalInfo_1 == 1) Restored();
		}

		/// <summary>
		/// Digits are read by position. Index 0 is skipped, 1–2 give the minimum delay, 3–4 the
		/// maximum, and each later digit adds one resource, with 5–9 meaning food. For example,
		/// 10520321 gives delays of 5 and 20 and the cycle Wood, Stone, Gem. A string shorter than
		/// five characters falls back to the default string.
		/// </summary>
		void ParseAdditionalInfo2() {
			var str = additionalInfo_2.ToString();
			if (str.Length < 5) str = DEFAULT_CONFIG_STR;

			minProductionDelay = int.Parse(str[1].ToString() + str[2].ToString());
			maxProductionDelay = int.Parse(str[3].ToString() + str[4].ToString());

			productionResources = new ResourceType[str.Length - 5];

			for (int i = 5; i < str.Length; i++) {

				ResourceType rt;
				switch (int.Parse(str[i].ToString())) {
					case 0: rt = ResourceType.Res_Food; break;
					case 1: rt = ResourceType.Res_Gem; break;
					case 2: rt = ResourceType.Res_Stone; break;
					case 3: rt = ResourceType.Res_Wood; break;
					case 4: rt = ResourceType.Res_Coins; break;
					default: rt = ResourceType.Res_Food; break;
				}

				productionResources[i - 5] = rt;
			}
		}

		void Restored() {
			isRestored = true;
			currentResourceIndex = 0;
		}

		public void Restore() {
			spriteObject.SetSprite(objectsAtlas, "altar_normal");
			spriteObject.ForceCreateCollider();

			wqLocalSingletonBehaviour<AchievementManager>.I.EarnAchievement(AchievementType.Pilot);

			Restored();
		}

		/// <summary>
		/// The int form of Random.Range excludes its upper bound, so the +1 makes the maximum
		/// reachable: with 5 and 20 the result is 5 to 20.
		/// </summary>
		protected override int GetProductionTime()
		{
			return UnityEngine.Random.Range(minProductionDelay, maxProductionDelay + 1);
		}

		/// <summary>
		/// Hands out resources round-robin and converts each by member name, so ObjectType needs a
		/// member named exactly like every ResourceType used.
		/// </summary>
		protected override ObjectType GetResType()
		{
			var resType = productionResources[currentResourceIndex];
			currentResourceIndex++;
			currentResourceIndex %= productionResources.Length;

			return (ObjectType)Enum.Parse(typeof(ObjectType), resType.ToString());
		}
		protected override bool ShouldProduce()
		{
			return base.ShouldProduce() && isRestored;
		}

		protected override AudioClipId GetAudioClipId() {
			return AudioClipId.sound_altar;
		}
	}
}
