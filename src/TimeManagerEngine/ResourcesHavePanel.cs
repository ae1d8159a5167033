/*
 * Shows the player's food, wood, stone, gem and, if wired, coin counts. Start subscribes to the
 * player's change event and fills the texts once with the current amounts. OnDestroy removes the
 * handler so the player does not keep calling a destroyed panel.
 */
using UnityEngine;

namespace TimeManagerEngine
{
	public class ResourcesHavePanel : MonoBehaviour 
	{
		public tk2dTextMesh valueFood;
		public tk2dTextMesh valueWood;
		public tk2dTextMesh valueStone;
        public tk2dTextMesh valueGem;
		public tk2dTextMesh valueCoins;

		//	Use this for initialization
		void Start () 
		{
			Player.Instance.event_resourcesAmountChanged += Handleevent_resourcesAmountChanged;
			Handleevent_resourcesAmountChanged (Player.Instance.ResourcesHave);
		}

		void OnDestroy()
		{
			Player.Instance.event_resourcesAmountChanged -= Handleevent_resourcesAmountChanged;
		}

		void Handleevent_resourcesAmountChanged (ResourcesAmount obj)
		{
			valueFood.text = obj.food.ToString ();
			valueWood.text = obj.wood.ToString ();
			valueStone.text = obj.stone.ToString ();
			valueGem.text = obj.gem.ToString ();

			// Each tk2d text mesh needs Commit before a changed text is shown.
			valueFood.Commit ();
			valueWood.Commit ();
			valueStone.Commit ();
			valueGem.Commit ();

			// The coins text is optional and is skipped when it is not assigned.
			if (valueCoins != null)
			{
				valueCoins.text = obj.coins.ToString ();
				valueCoins.Commit ();
			}
		}
	}
}
