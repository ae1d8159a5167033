/*
 * A clickable hidden item: Init picks its sprite by matching additionalInfo_1 to an entry's index,
 * and a click either goes to a tutorial step or collects the item. Collecting reports the pick,
 * plays a sound and animation, adds time to the timer, shows the first child and destroys the
 * object 1.5 s later.
 */
using ValviLix.UnityDatabase;
using System.Collections.Generic;
using Objects.MapObjects;
using TimeManagerEngine;
using Tutorial.TutorialImplementations;
using UnityEngine;

[System.Serializable]
public class HiddenSprite
{
	public int index;
	public string spriteName;
}

public class HiddenObject : BaseObject, IClickableObject
{
	[SerializeField] private float _timeTravellingScale = 10f;
	[SerializeField] Animator anim;

	[SerializeField] private List<HiddenSprite> hiddenSprites = new List<HiddenSprite>();

	GameObject tutorial;

	public bool isOverTime;

	public override void Init(ObjectType objType)
	{
		base.Init(objType);
		// Needs an entry whose index equals additionalInfo_1; otherwise Find yields null.
		spriteObject.SetSprite(hiddenSprites.Find(p => p.index == additionalInfo_1).spriteName);
	}

	void OnEnable()
	{
		Debug.LogWarning("HiddenObject: OnEnable");
		if (uiItem == null)
		{
			uiItem = GetComponent<tk2dUIItem>();
		}
		uiItem.OnClick -= HandleOnClick;
		uiItem.OnClick += HandleOnClick;
		tutorial = GameObject.Find("TutorialsManager");
	}

	public void SimulateClick()
	{
		HandleOnClick();
	}

	public void HandleOnClick()
	{
		if (tutorial)
		{
			TutorialImplementation18 tutor = tutorial.gameObject.transform
				.GetComponentInChildren<TutorialImplementation18>();
			// While that tutorial step is not over, the click goes to it and the object stays in
			// place.
			if (tutor && !tutor.isOverTime)
			{
				tutor.TakenObject();
				return;
			}
		}
		
		// Unsubscribed first, so clicks during the 1.5 s before destruction cannot collect the
		// item twice.
		uiItem.OnClick -= HandleOnClick;
		GameLogicManager.I.Pick_HiddenObject();
		AudioManager.I.PlaySound(AudioClipId.city_sound_treasure);
		anim.enabled = true;
		Debug.LogWarning("HiddenObject: HandleOnClick");

		TimerPanel.Instance.RevertTime(30);

		transform.GetChild(0).gameObject.SetActive(true);
		GameObject.Destroy(gameObject, 1.5f);

	}
}
