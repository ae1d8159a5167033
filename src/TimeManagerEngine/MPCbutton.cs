/*
 * Shows a clickable logo that opens a website, and only in builds where
 * ProjectSettings.I.isIXVOTRA_build is set. Start reads the URL and then the two logo images from
 * an fsdata folder beside the game data, hiding the object if any step comes back empty. Hover,
 * press and release events from the tk2dUIItem move the button between states. Each state change
 * swaps the material texture and resizes the transform and collider to the texture's pixel size,
 * and a click opens the stored URL.
 */
using System.Collections;
using UnityEngine;

namespace TimeManagerEngine
{
[RequireComponent(typeof(tk2dUIItem))]
public class MPCbutton : MonoBehaviour
{
	/// <summary>
	/// The steps run in order and each one returns early after hiding the object, so Start never
	/// reaches ChangeTexture without both textures.
	/// </summary>
	private IEnumerator Start()
	{
		if (!ProjectSettings.I.isIXVOTRA_build)
		{
			base.gameObject.SetActive(false);
			yield break;
		}
		yield return StartCoroutine(LoadWebsiteUrl());
		if (string.IsNullOrEmpty(this.website_url))
		{
			base.gameObject.SetActive(false);
			yield break;
		}
		yield return StartCoroutine(LoadTextures());
		if (this.normalState == null || this.activeState == null)
		{
			base.gameObject.SetActive(false);
			yield break;
		}
		// Assigning the property to itself runs its setter, which applies the starting kNormal
		// texture and size.
		this.ButtonState = this.ButtonState;
		yield break;
	}

	private IEnumerator LoadWebsiteUrl()
	{
		// On a macOS player Application.dataPath points inside the app bundle's Contents folder,
		// so one more parent directory is needed to reach the same fsdata folder.
		string pathToLoadFile = "file://" + Application.dataPath + "/../fsdata/website.url";
		if (Application.platform == RuntimePlatform.OSXPlayer)
		{
			pathToLoadFile = "file://" + Application.dataPath + "/../../fsdata/website.url";
		}
		string resStrings = "";
		WWW www = new WWW(pathToLoadFile);
		yield return www;
		if (string.IsNullOrEmpty(www.error))
		{
			resStrings = www.text;
		}
		if (!string.IsNullOrEmpty(resStrings))
		{
			string[] array = resStrings.Split(new char[]
			{
				'\n'
			});
			string text = "";
			for (int i = 0; i < array.Length; i++)
			{
				// Keeps the text after the first '=', or the whole line if there is none, and
				// takes the first line that contains "URL" or "url". For example, the line "URL =
				// value" stores "value".
				text = array[i].Substring(array[i].IndexOf("=") + 1);
				text = text.Trim();
				if (array[i].Contains("URL") || array[i].Contains("url"))
				{
					this.website_url = text;
					break;
				}
			}
		}
		yield break;
	}

	private IEnumerator LoadTextures()
	{
		string pathToLoadFile = "file://" + Application.dataPath + "/../fsdata/logo_na.png";
		if (Application.platform == RuntimePlatform.OSXPlayer)
		{
			pathToLoadFile = "file://" + Application.dataPath + "/../../fsdata/logo_na.png";
		}
		WWW www = new WWW(pathToLoadFile);
		yield return www;
		// A failed load leaves the texture null, and Start hides the button in that case.
		if (string.IsNullOrEmpty(www.error) && www.texture != null)
		{
			this.normalState = www.texture;
		}
		pathToLoadFile = "file://" + Application.dataPath + "/../fsdata/logo_a.png";
		if (Application.platform == RuntimePlatform.OSXPlayer)
		{
			pathToLoadFile = "file://" + Application.dataPath + "/../../fsdata/logo_a.png";
		}
		www = new WWW(pathToLoadFile);
		yield return www;
		if (string.IsNullOrEmpty(www.error) && www.texture != null)
		{
			this.activeState = www.texture;
		}
		yield break;
	}

	public MPCbutton.eIXVOTRAButtonState ButtonState
	{
		get
		{
			return this.buttonState;
		}
		set
		{
			this.buttonState = value;
			this.ChangeTexture();
		}
	}

	private void OnEnable()
	{
		this.uiItem = base.GetComponent<tk2dUIItem>();
		if (this.uiItem != null)
		{
			this.uiItem.OnHoverOver += this.HandleOnHoverOver;
			this.uiItem.OnHoverOut += this.HandleOnHoverOut;
			this.uiItem.OnDown += this.HandleOnDown;
			this.uiItem.OnUp += this.HandleOnUp;
			// Release is wired to the same handler as OnUp, so a release also returns the button
			// to kNormal.
			this.uiItem.OnRelease += this.HandleOnUp;
			this.uiItem.OnClick += this.HandleOnClick;
		}
	}

	private void OnDisable()
	{
		this.uiItem = base.GetComponent<tk2dUIItem>();
		if (this.uiItem != null)
		{
			this.uiItem.OnHoverOver -= this.HandleOnHoverOver;
			this.uiItem.OnHoverOut -= this.HandleOnHoverOut;
			this.uiItem.OnDown -= this.HandleOnDown;
			this.uiItem.OnUp -= this.HandleOnUp;
			this.uiItem.OnRelease -= this.HandleOnUp;
			this.uiItem.OnClick -= this.HandleOnClick;
		}
	}

	/// <summary>
	/// Hover shows the active image and every other state shows the normal one. The scale vector is
	/// set to that texture's width and height in pixels, and the collider size is set to the same
	/// vector. Until Start has loaded both textures it changes nothing; Start then applies the state.
	/// </summary>
	private void ChangeTexture()
	{
		if (this.normalState == null || this.activeState == null)
		{
			return;
		}
		this.uiItem = base.GetComponent<tk2dUIItem>();
		this.uiItem.enabled = true;
		if (this.buttonState == MPCbutton.eIXVOTRAButtonState.kHoverOver)
		{
			this.scale.x = this.activeState.width;
			this.scale.y = this.activeState.height;
			this.buttonTransform.localScale = this.scale;
			this.buttonCollider.size = this.scale;
			this.buttonMaterial.mainTexture = this.activeState;
			this.uiItem.enabled = true;
			return;
		}
		if (this.buttonState == MPCbutton.eIXVOTRAButtonState.kPressed)
		{
			this.scale.x = this.normalState.width;
			this.scale.y = this.normalState.height;
			this.buttonTransform.localScale = this.scale;
			this.buttonCollider.size = this.scale;
			this.buttonMaterial.mainTexture = this.normalState;
			this.uiItem.enabled = true;
			return;
		}
		if (this.buttonState == MPCbutton.eIXVOTRAButtonState.kDisabled)
		{
			this.scale.x = this.normalState.width;
			this.scale.y = this.normalState.height;
			this.buttonTransform.localScale = this.scale;
			this.buttonCollider.size = this.scale;
			this.buttonMaterial.mainTexture = this.normalState;
			// Only kDisabled switches the tk2dUIItem off, so a disabled button receives no further
			// events.
			this.uiItem.enabled = false;
			return;
		}
		this.scale.x = this.normalState.width;
		this.scale.y = this.normalState.height;
		this.buttonTransform.localScale = this.scale;
		this.buttonCollider.size = this.scale;
		this.buttonMaterial.mainTexture = this.normalState;
	}

	private void HandleOnHoverOut()
	{
		if (this.ButtonState != MPCbutton.eIXVOTRAButtonState.kDisabled)
		{
			this.ButtonState = MPCbutton.eIXVOTRAButtonState.kNormal;
		}
	}

	private void HandleOnHoverOver()
	{
		if (this.ButtonState != MPCbutton.eIXVOTRAButtonState.kDisabled)
		{
			this.ButtonState = MPCbutton.eIXVOTRAButtonState.kHoverOver;
		}
	}

	private void HandleOnDown()
	{
		if (this.ButtonState != MPCbutton.eIXVOTRAButtonState.kDisabled)
		{
			this.ButtonState = MPCbutton.eIXVOTRAButtonState.kPressed;
		}
	}

	private void HandleOnUp()
	{
		if (this.ButtonState != MPCbutton.eIXVOTRAButtonState.kDisabled)
		{
			this.ButtonState = MPCbutton.eIXVOTRAButtonState.kNormal;
		}
	}

	/// <summary>
	/// Resets the state through HandleOnUp, then opens the URL that LoadWebsiteUrl stored.
	/// </summary>
	private void HandleOnClick()
	{
		this.HandleOnUp();
		Application.OpenURL(this.website_url);
	}

	public Material buttonMaterial;

	public Transform buttonTransform;

	public BoxCollider buttonCollider;

	private string website_url = "";

	private Texture2D normalState;

	private Texture2D activeState;

	private Vector3 scale = Vector3.one;

	private tk2dUIItem uiItem;

	private MPCbutton.eIXVOTRAButtonState buttonState;

	public enum eIXVOTRAButtonState
	{
		kNormal,
		kHoverOver,
		kPressed,
		kDisabled,
		kNumStates
	}
}
}
