/*
 * Draws one level marker on the map from the current Player's progress. Locked levels get a grey
 * marker, reached levels a blue one, and the current level a grey marker with the selection
 * effect, flag, level number and earned stars. The refresh runs at start, on press and release,
 * and on every MetaMapManager.OnMapButtonUpdate. Clicking a reached button that is not hidden
 * makes it the current level and asks the manager to update all buttons.
 */
using UnityEngine;

namespace TimeManagerEngine
{
	public class MapLevelButton : MonoBehaviour
	{
		public int levelNum;
		public tk2dTextMesh startCount;
		public Collider btnCollider;
		public Renderer btnRenderer;

		public tk2dSpriteCollectionData mapButtonAtlas;
		public tk2dBaseSprite buttonSprite;

		public GameObject flag;
		public GameObject starsGroup;
		public GameObject road;
		public GameObject[] stars;

		[SerializeField]
		private bool isHidden;

		tk2dUIItem uiItem;

		private void Start()
		{
			uiItem = gameObject.GetComponent<tk2dUIItem>();
			uiItem.OnClick += HandleOnClick;
			uiItem.OnDown += HandleOnDown;
			uiItem.OnUp += HandleOnRelease;
			wqLocalSingletonBehaviour<MetaMapManager>.Instance.OnMapButtonUpdate += HandleOnMapButtonUpdate;
			HandleOnMapButtonUpdate();
		}

		private void HandleOnRelease()
		{
			HandleOnMapButtonUpdate();
		}

		private void HandleOnDown()
		{
			HandleOnMapButtonUpdate();
		}

		/// <summary>
		/// Hidden buttons ignore clicks; clicking a locked level still calls UpdateButtons but
		/// leaves CurrentLevel unchanged.
		/// </summary>
		private void HandleOnClick()
		{
			if (isHidden)
			{
				return;
			}
			if (Player.Instance.MaxAvailableLevel >= levelNum)
			{
				Player.Instance.CurrentLevel = levelNum;
			}
			wqLocalSingletonBehaviour<MetaMapManager>.Instance.UpdateButtons();
		}

        int i;

        public void HandleOnMapButtonUpdate()
		{
			Player currentPlayer = Player.Instance;
			if (currentPlayer.MaxAvailableLevel < levelNum)
			{
					buttonSprite.SetSprite(mapButtonAtlas, "mainmap_marker_grey");
					flag.SetActive(false);
					starsGroup.SetActive(false);
			}
			else if (currentPlayer.CurrentLevel != levelNum)
			{
				// levelStars is indexed from zero, so level 1 reads index 0.
				if (currentPlayer.levelStars[levelNum - 1] >= 3)
				{
					buttonSprite.SetSprite(mapButtonAtlas, "mainmap_marker_blue");
				}
				else if (currentPlayer.levelStars[levelNum - 1] == 2)
				{
					buttonSprite.SetSprite(mapButtonAtlas, "mainmap_marker_blue");
				}
				else if (currentPlayer.levelStars[levelNum - 1] == 1)
				{
					buttonSprite.SetSprite(mapButtonAtlas, "mainmap_marker_blue");
				}
				else
				{
					buttonSprite.SetSprite(mapButtonAtlas, "mainmap_marker_blue");
				}
				flag.SetActive(false);
				starsGroup.SetActive(false);
			}
			else
			{
				wqLocalSingletonBehaviour<MetaMapManager>.Instance.selectEffect.transform.position = transform.position;
				buttonSprite.SetSprite(mapButtonAtlas, "mainmap_marker_grey");

				// Turns on the first levelStars entries of the stars array: with 2 stars and three
				// star objects, stars[0] and stars[1] are on and stars[2] is off.
				for (i = 0; i < stars.Length; i++)
				{
					if (i < currentPlayer.levelStars[levelNum - 1])
					{
						stars[i].SetActive(true);
					}
					else
					{
						stars[i].SetActive(false);
					}
				}

				flag.SetActive(true);
				startCount.text = currentPlayer.CurrentLevel.ToString();
				// A negative star count hides the whole star group.
				if (currentPlayer.levelStars[levelNum - 1] < 0)
				{
					starsGroup.SetActive(false);
				}
				else
				{
					starsGroup.SetActive(true);
				}
			}

		    // levelCounter becomes 10 when levelUnlock[9] is 1, otherwise 9 or 8 from the next
		    // lower flag that is set, otherwise 50. While CurrentLevel is above 50, the button
		    // whose levelNum equals levelCounter takes the selection, becomes CurrentLevel and
		    // shows RealLevel as its number.
		    int levelCounter = 50;

		    if(Player.I.levelUnlock[9] == 1)
		    {
		        levelCounter = 10;
		    }
		    else if (Player.I.levelUnlock[8] == 1)
 				levelCounter = 9;
			else if (Player.I.levelUnlock[7] == 1)
				levelCounter = 8;


			if (Player.I.CurrentLevel > 50 && levelNum == levelCounter)
			{
				wqLocalSingletonBehaviour<MetaMapManager>.Instance.selectEffect.transform.position = transform.position;
       			Player.I.CurrentLevel = levelNum;
				buttonSprite.SetSprite(mapButtonAtlas, "mainmap_marker_grey");

				for (i = 0; i < stars.Length; i++)
				{
					if (i < currentPlayer.levelStars[levelNum - 1])
					{
						stars[i].SetActive(true);
					}
					else
					{
						stars[i].SetActive(false);
					}
				}

				flag.SetActive(true);
				startCount.text = currentPlayer.RealLevel.ToString();
				if (currentPlayer.levelStars[levelNum - 1] < 0)
				{
					starsGroup.SetActive(false);
					return;
				}
				starsGroup.SetActive(true);
			}
		}
	}
}
