/*
 * Runs a level-info window that pauses the game. It lists level buttons in a scrollable area, and
 * when a level is picked it finds that level's tip record and fills the Task, Strategy and Tip
 * texts and the level picture. Levels come in three fixed lists: bonus (-9..0), standard (1..40)
 * and collector (41..50). _typeLevels tells ReturnedNumberLevels which list a button's 1-based
 * position maps through. ShowWindow freezes game time and blocks the camera, and
 * OnButtonCloseClick undoes both. The selection paths set level and then call ChangedText, which
 * rebuilds and restacks the texts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ValviLix.UnityDatabase;
using GnomesGarden.Utils;



namespace TimeManagerEngine {
	public class LevelHit: wqWindowCustomClip {

		[SerializeField]private UnityEngine.GameObject tip;
		[SerializeField]private UnityEngine.GameObject task;
		[SerializeField]private UnityEngine.GameObject strategy;
		[SerializeField]private tk2dTextMesh tipDescription;
		[SerializeField]private tk2dTextMesh taskDescription;
		[SerializeField]private tk2dTextMesh strategyDescription;
		[SerializeField]private UnityEngine.GameObject levelPicture;
		[SerializeField]private UnityEngine.GameObject objectsToHide;
		[SerializeField]private CameraHandler cameraHandler;

		/// <summary>
		/// Sprite collection taken from the current level's tip record in ChangedText; the lvl
		/// picture sprites are set from it.
		/// </summary>
		private tk2dSpriteCollectionData objectsAtlas;
		/// <summary>
		/// Level whose tip is shown. ChangedText matches it against LevelTipRecord.level and builds
		/// the picture sprite name from it.
		/// </summary>
		private int level;
		private LevelTipRecord[] levelTips;

		[SerializeField]private UnityEngine.GameObject pictureIncreased;
		[SerializeField]private UnityEngine.GameObject closedButton;
		[SerializeField]private UnityEngine.GameObject body;

		[SerializeField]private tk2dUIScrollableArea _scrollableArea;
		[SerializeField]private tk2dUIScrollbar _scrollbar;
		[SerializeField]private tk2dUIScrollableArea _scrollableAreaLevels;
		[SerializeField]private List<UnityEngine.GameObject> levelsButton;
		[SerializeField]private UnityEngine.GameObject menuLevels;
		/// <summary>
		/// ShowWindow subtracts this from levelsButton.Count to get how many buttons ShowButton
		/// labels and wires.
		/// </summary>
		[SerializeField]private int countButtons;

		private Vector3 posThumb;
		/// <summary>
		/// Position of the Tip header, captured in Awake. ChangedText reuses its x and z for every
		/// stacked text element.
		/// </summary>
		private Vector3 startPos;

		private TypeLevels _typeLevels;

		/// <summary>
		/// These counts equal the lengths of the three lists below. EnableLevels uses them as the
		/// number of buttons to show.
		/// </summary>
		private const int BONUS_LEVEL = 10;
		private const int STANDART_LEVEL = 40;
		private const int COLLECTOR_LEVEL = 10;

		private List<int> bonusLevels = new List<int>() {
			-9,-8,-7,-6,-5,-4,-3,-2,-1,0
		};

		private List<int> collectLevels = new List<int>() {
			41,42,43,44,45,46,47,48,49,50
		};

		private List<int> standartLevels = new List<int>() {
			1,2,3,4,5,6,7,8,9,10,11,12,13,14,15,16,17,18,19,20,21,22,23,24,25,
            26,27,28,29,30,31,32,33,34,35,36,37,38,39,40
		};

		protected override void Awake() {
			base.Awake();

			// All tip records are copied here once, so ChangedText searches this array instead of
			// the database.
			levelTips = UDB.RuntimeInstance.GetTable<LevelTipRecord>().Records.ToArray();
			// Captured before any ChangedText call moves the tip header, so it stays the layout's
			// reference point.
			this.startPos = this.tip.transform.position;

		}

		public void ShowWindow() {

			
			// Levels at or below zero are shifted by 10, so real level -9 becomes 1 and 0 becomes
			// 10. Only the first (Count - countButtons) buttons are labelled.
			ShowButton((Player.Instance.RealLevel <= 0) ? ( Player.Instance.RealLevel + 10) : Player.Instance.RealLevel, this.levelsButton.Count - this.countButtons);

			// Game time stays frozen while the window is open; OnButtonCloseClick sets it back to
			// 1.
			wqGlobalSingletonBehaviour<AppTimer>.Instance.gameTimeScale = 0.0f;

			if(this.cameraHandler != null) {

				this.cameraHandler.Block();

				}

			this.tipDescription.gameObject.SetActive(false);
			this.taskDescription.gameObject.SetActive(false);
			this.strategyDescription.gameObject.SetActive(false);
			
			levelPicture.gameObject.SetActive(false);
			this.objectsToHide.SetActive(true);
			// This call uses the level that ShowButton just stored. Further down, level is set to
			// the raw RealLevel and the texts are rebuilt.
			this.ChangedText();

			for(int i=0;i<this.levelsButton.Count;i++) {
				
				// A button is shown when its index is below the shifted level. With RealLevel 7,
				// buttons 0 to 6 appear; with RealLevel -9, only button 0 appears.
				this.levelsButton[i].SetActive((((Player.Instance.RealLevel <= 0 ) ? ( Player.Instance.RealLevel + 10) : Player.Instance.RealLevel) > i));
				
				}

			// The content is remeasured after buttons are toggled, so the scroll range and
			// OnDownList see only the active buttons.
			this._scrollableAreaLevels.ContentLength = this._scrollableAreaLevels.MeasureContentLength();
			this.OnDownList();
			
			level = Player.Instance.RealLevel;
			this.ChangedText(); 	
			
		}

		public void ShowMenu() {

			this.tipDescription.gameObject.SetActive(false);
			this.taskDescription.gameObject.SetActive(false);
			this.strategyDescription.gameObject.SetActive(false);
			this.objectsToHide.SetActive(true);
			this.menuLevels.gameObject.SetActive(true);
			this._scrollableAreaLevels.gameObject.SetActive(false);

			// Only the last three buttons are turned on here; the rest of the list keeps its
			// current state.
			for(int i=this.levelsButton.Count - 3; i < this.levelsButton.Count; i++) {

				this.levelsButton[i].SetActive(true);

				}

		}

		/// <summary>
		/// Each group handler follows the same order: set the group, pick its first level, swap the
		/// menu for the list, show as many buttons as the group has, fill the texts, then label the
		/// buttons starting from the group's first entry.
		/// </summary>
		public void OnChooseBonusLevels() {

			this._typeLevels = TypeLevels.Bonus;
			this.level = this.bonusLevels[0];
			this.menuLevels.gameObject.SetActive(false);
			this._scrollableAreaLevels.gameObject.SetActive(true);
			this.EnableLevels(BONUS_LEVEL);
			this.ChangedText();
			this.ShowButton(this.bonusLevels[0], this.bonusLevels.Count);

		}

		public void OnChooseStandartLevels() {

			this._typeLevels = TypeLevels.Standart;
			this.level = this.standartLevels[0];
			this.menuLevels.gameObject.SetActive(false);
			this._scrollableAreaLevels.gameObject.SetActive(true);
			this.EnableLevels(STANDART_LEVEL);
			this.ChangedText();
			this.ShowButton(this.standartLevels[0], this.standartLevels.Count);

		}

		public void OnChooseCollectorLevels() {

			this._typeLevels = TypeLevels.Collector;
			this.level = this.collectLevels[0];
			this.menuLevels.gameObject.SetActive(false);
			this._scrollableAreaLevels.gameObject.SetActive(true);
			this.EnableLevels(COLLECTOR_LEVEL);
			this.ChangedText();
			this.ShowButton(this.collectLevels[0], this.collectLevels.Count);

		}

		/// <summary>
		/// Child 4 of each button is turned on only on the clicked button. That button's 1-based
		/// position is then mapped to a level in the current group.
		/// </summary>
		public void OnLevelButtonClicked(tk2dUIItem item) {

			for(int i =0; i < this.levelsButton.Count; i++) {

				if(this.levelsButton[i].GetComponent<tk2dUIItem>() != item) {

					this.levelsButton[i].transform.GetChild(4).gameObject.SetActive(false);
				
					} else {

						this.levelsButton[i].transform.GetChild(4).gameObject.SetActive(true);
						// For example, with Collector and i = 2, ReturnedNumberLevels(3) returns
						// 43.
						this.level = this.ReturnedNumberLevels(i+1);
					
						}
				}

			this.ChangedText();	

		}

		public void OnButtonCloseClick() {

			this._scrollableArea.gameObject.SetActive(false);
			wqGlobalSingletonBehaviour<AppTimer>.Instance.gameTimeScale = 1f;
			this.objectsToHide.SetActive(false);

			// Every button is hidden, and the next ShowWindow or group choice decides visibility
			// again.
			this.levelsButton.ForEach(a => {
				a.gameObject.SetActive(false);
				});

			this.tip.gameObject.SetActive(false);
			this.task.gameObject.SetActive(false);
			this.strategy.gameObject.SetActive(false);
			this.tipDescription.gameObject.SetActive(false);
			this.taskDescription.gameObject.SetActive(false);
			this.strategyDescription.gameObject.SetActive(false);

			if(this.cameraHandler != null) {

				this.cameraHandler.Unblock();

				}

			
		}

		public void HoverOver() {
			}

		public void HoverOut() {
			}

		public void OnTopList() {

			// Scrolls back to the top only when the content is longer than the visible area.
			if(this._scrollableAreaLevels.MeasureContentLength() > this._scrollableAreaLevels.VisibleAreaLength) {

				this._scrollableAreaLevels.contentContainer.transform.localPosition = new Vector3(0, 0, -0.1f);

			}

		}

		public void OnShowedPicture() {

			this.pictureIncreased.gameObject.SetActive(true);
			this.closedButton.gameObject.SetActive(false);
			this.body.gameObject.SetActive(false);

		}

		public void OnClosedPicture() {

			this.pictureIncreased.gameObject.SetActive(false);
			this.closedButton.gameObject.SetActive(true);
			this.body.gameObject.SetActive(true);

		}

		public void OnDownList() {

			if(this._scrollableAreaLevels.MeasureContentLength() > this._scrollableAreaLevels.VisibleAreaLength) {

				// The offset scrolls to the end. For example, content length 900 and visible
				// length 600 give y = 300.
				float high = this._scrollableAreaLevels.MeasureContentLength() - this._scrollableAreaLevels.VisibleAreaLength;
				this._scrollableAreaLevels.contentContainer.transform.localPosition = new Vector3(0, high, -0.1f);
			
				}

			}

		/// <summary>
		/// Stores number as the selected level. For the first count buttons, it rewires the
		/// handlers and writes each header. count must not exceed levelsButton.Count.
		/// </summary>
		private void ShowButton(int number, int count) {

			this.level = number;

			for(int i=0;i < count;i++) {

				// Removing before adding keeps one subscription per handler even when ShowButton
				// runs again on the same buttons.
				this.levelsButton[i].GetComponent<tk2dUIItem>().OnClickUIItem -= this.OnLevelButtonClicked;
				this.levelsButton[i].GetComponent<tk2dUIItem>().OnClickUIItem += this.OnLevelButtonClicked;

				this.levelsButton[i].GetComponent<tk2dUIItem>().OnHoverOut -= this.HoverOut;
				this.levelsButton[i].GetComponent<tk2dUIItem>().OnHoverOut += this.HoverOut;
				this.levelsButton[i].GetComponent<tk2dUIItem>().OnHoverOver -= this.HoverOver;
				this.levelsButton[i].GetComponent<tk2dUIItem>().OnHoverOver += this.HoverOver;
					// Child 4 is only ever turned off here. On the button whose mapped level
					// equals the selected level, it is left as it is.
					if(this.level != this.ReturnedNumberLevels(i+1)) {

						
						this.levelsButton[i].transform.GetChild(4).gameObject.SetActive(false);
						}
					// The header format is chosen from the selected level, not from the button's
					// own level. When the selected level is zero or below, every button gets the
					// secret format with its mapped level plus 10, so bonus level -9 is labelled
					// 1.
					if(this.level <= 0) {
						this.levelsButton[i].transform.GetChild(0).GetComponent<tk2dTextMesh>().text = string.Format(LocalizationManager.GetLocalizedString("goal_txt_header_secret"), this.ReturnedNumberLevels(i+1) + 10);
						} else {

							this.levelsButton[i].transform.GetChild(0).GetComponent<tk2dTextMesh>().text = string.Format(LocalizationManager.GetLocalizedString("goal_txt_header"), this.ReturnedNumberLevels(i+1));

							}

				}
		
		}

		/// <summary>
		/// Shows the first count buttons, hides the rest, then remeasures the list so scrolling
		/// matches.
		/// </summary>
		private void EnableLevels(int count) {

			for(int i=0;i<this.levelsButton.Count;i++) {

				if(i < count) {
					
					this.levelsButton[i].SetActive(true);

						} else {

							this.levelsButton[i].SetActive(false);

							}

				}

				this._scrollableAreaLevels.ContentLength = this._scrollableAreaLevels.MeasureContentLength();

		}

		/// <summary>
		/// Maps a 1-based position to a level in the current group's list: Bonus position 1 gives
		/// -9, and Standart position 40 gives 40. A position outside the list throws. If
		/// _typeLevels is none of the three groups, i is returned unchanged.
		/// </summary>
		private int ReturnedNumberLevels(int i) {

			if(this._typeLevels == TypeLevels.Bonus) {
				
				return this.bonusLevels[i - 1];

				}

			if(this._typeLevels == TypeLevels.Collector) {
				
				return this.collectLevels[i - 1];

				}

			if(this._typeLevels == TypeLevels.Standart) {

				return this.standartLevels[i - 1];

				}

				return i;

		}

		private void ChangedText() {
			
			// When no record has this level, the method returns before touching anything, so the
			// previous texts and picture stay.
			var tempLevel = levelTips.FirstOrDefault(r => r.level == this.level);

			if (tempLevel == null) return;

			objectsAtlas = tempLevel.objectsAtlas;
			this.tip.gameObject.SetActive(true);
			this.task.gameObject.SetActive(true);
			this.strategy.gameObject.SetActive(true);

			this.tipDescription.gameObject.SetActive(true);
			this.taskDescription.gameObject.SetActive(true);
			this.strategyDescription.gameObject.SetActive(true);
			
			levelPicture.gameObject.SetActive(true);
			this._scrollableArea.gameObject.SetActive(true);

			// Only the odd-indexed pieces, except the last, are kept and renumbered. For "A. B. C.
			// D." the pieces are "A", " B", " C", " D", "", and the result is "1. B.\n2. D.\n".
			string [] arrayTip = LocalizationManager.GetLocalizedString(tempLevel.tip).Split('.');
			string tempTip = string.Empty;
			int count = 1;

			for(int i=1;i<(arrayTip.Length - 1);i+=2) {
				if (arrayTip[i]!=string.Empty) {	
				tempTip += count.ToString() + "." + arrayTip[i] + ".\n";
				count++;
				}

				}
			this.tipDescription.text = tempTip;
			this.tipDescription.Commit();

			// The pieces are rejoined with ")\n", and the second-to-last piece closes without a
			// newline. For "a) x) y)" the result is "a)\n x)\n y)". The text must contain at least
			// one ')', or index Length - 2 is -1.
			string [] arrayTask = LocalizationManager.GetLocalizedString(tempLevel.task).Split(')');
			string tempTask = string.Empty;

			for(int i=0;i<(arrayTask.Length - 2);i++) {
				
				tempTask += arrayTask[i] + ")\n";

				}

			tempTask += arrayTask[arrayTask.Length - 2] + ")";
			this.taskDescription.text = tempTask;
			this.taskDescription.Commit();

			this.strategyDescription.text = LocalizationManager.GetLocalizedString(tempLevel.strategy);
			this.strategyDescription.Commit();

			// Выставление объектов относительно друг друга
			float temp = this.task.transform.position.y - this.task.GetComponent<tk2dTextMesh>().GetEstimatedMeshBoundsForString("Tasks").size.y / 2 - this.taskDescription.GetEstimatedMeshBoundsForString(this.taskDescription.text).size.y / 2;
			// The Task header stays where it was placed. Each later element is set half its own
			// height plus half the previous element's height below the previous one. The order is
			// Task, task text, Strategy, strategy text, Tip, tip text, all at startPos x and z.
			this.taskDescription.transform.position = new Vector3(this.startPos.x, temp, this.startPos.z);

			temp = this.taskDescription.transform.position.y - this.taskDescription.GetEstimatedMeshBoundsForString(this.taskDescription.text).size.y / 2 - this.strategy.GetComponent<tk2dTextMesh>().GetEstimatedMeshBoundsForString("Strategy").size.y / 2;
			this.strategy.transform.position = new Vector3(this.startPos.x, temp, this.startPos.z);

			temp = this.strategy.transform.position.y - this.strategy.GetComponent<tk2dTextMesh>().GetEstimatedMeshBoundsForString("Strategy").size.y / 2 - this.strategyDescription.GetEstimatedMeshBoundsForString(this.strategyDescription.text).size.y / 2;
			this.strategyDescription.transform.position = new Vector3(this.startPos.x, temp, this.startPos.z);

			temp = this.strategyDescription.transform.position.y - this.strategyDescription.GetEstimatedMeshBoundsForString(this.strategyDescription.text).size.y / 2 - this.tip.GetComponent<tk2dTextMesh>().GetEstimatedMeshBoundsForString("Tip").size.y / 2;
			this.tip.transform.position = new Vector3(this.startPos.x, temp, this.startPos.z);

			temp = this.tip.transform.position.y - this.tip.GetComponent<tk2dTextMesh>().GetEstimatedMeshBoundsForString("Tip").size.y / 2 - this.tipDescription.GetEstimatedMeshBoundsForString(this.tipDescription.text).size.y / 2;
			this.tipDescription.transform.position = new Vector3(this.startPos.x, temp, this.startPos.z);
			// Выставление объектов относительно друг друга

			
			this.levelPicture.transform.GetChild(0).GetComponent<tk2dBaseSprite>().SetSprite(this.objectsAtlas, "lvl" + this.level.ToString());
			// The sprite name is "lvl" plus the level, for example "lvl12", or "lvl-3" for a bonus
			// level.
			this.pictureIncreased.transform.GetChild(1).GetComponent<tk2dBaseSprite>().SetSprite(this.objectsAtlas, "lvl" + this.level.ToString());
			// The content is remeasured for the new text, then both the content and the scrollbar
			// thumb go back to the top.
			this._scrollableArea.ContentLength = this._scrollableArea.MeasureContentLength();
			this._scrollableArea.contentContainer.transform.localPosition = new Vector3(0, 0, -0.1f);
			this._scrollbar.thumbBtn.transform.localPosition = new Vector3(0, 0, 0);

			}

	}
}
