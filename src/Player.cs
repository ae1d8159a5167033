/*
 * Keeps the player's settings and per-profile progress, and stores them in a binary file under the
 * persistent data path. Player is a singleton that most of the game calls. Most of its properties
 * read and write the PlayerData entry in PlayerProfile.I.data.ids whose key is data.selectedId, so
 * that key must exist before they are used. Setters that change volume, tutorial, selection or
 * resources raise events. Resource totals and NextScene are kept only in memory, and the game mode
 * is stored through SaverAndLoader, apart from the save file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Data.Services;
using UnityEngine;
using TimeManagerEngine;

public class Player {

	#region Properties

	public const int MAX_IDS = 6;

	public const int MIN_LEVEL = 1;

	/// <summary>
	/// Length of the levelStars and levelUnlock arrays made in AddPlayer, and the upper clamp for
	/// CurrentLevel and MaxAvailableLevel.
	/// </summary>
	public const int MAX_LEVEL = 60;

	public const int MAX_STARS = 3;

	public const int MAX_COMICS = 16;

	/// <summary>
	/// Created when the class is first used; the constructor calls Load, so the first access reads
	/// the profile from disk and applies the fullscreen flag.
	/// </summary>
	private static Player instance = new Player();

	/// <summary>
	/// Not part of GameData, so Save never writes these totals.
	/// </summary>
	ResourcesAmount resourcesHave = new ResourcesAmount ();

	public int currStarsAmount;

	public static Player Instance
	{
		get
		{
			return instance;
		}
	}

	public static Player I
	{
		get
		{
			return instance;
		}
	}
	public event Action<ResourcesAmount> event_resourcesAmountChanged;
	public event Action<bool> event_tutorialSkippedChanged;

	public event Action<string> event_selectedIdChanged;
	public event Action event_sound_volume_changed;
	public event Action event_music_volume_changed;
	public event Action event_tutorial_enabled_changed;

	/// <summary>
	/// Starts as an empty lambda, so CurrentMode can invoke it with no null check, unlike the other
	/// events.
	/// </summary>
	public event Action GameModeChanged = () => {};

	string nextScene = "GameTemplate";
	public string NextScene
	{
		get{ return nextScene; }
		set{ nextScene = value; }
	}

	#endregion

	#region Public methods

	public void SaveLevelData()
	{
		Save();
	}

	public ResourcesAmount ResourcesHave {
		get {
			return resourcesHave;
		}
	}
	// добавить ресурс к имеющимся
	public void AddResources(ResourcesAmount resources, BaseMapObject obj = null)
	{
		// A null object becomes Vector3.zero, which turns off the effect in the overload below.
		AddResources(resources, obj==null? Vector3.zero: obj.transform.position);
	}
	public void AddResources(ResourcesAmount resources, Vector3 effPos)
	{
		resourcesHave.AddResources(resources);

		if(event_resourcesAmountChanged != null)
		{
			event_resourcesAmountChanged(resourcesHave);
		}

		// Vector3.zero means "no effect", so an object placed exactly at the origin gets no fly-up
		// effect.
		if(effPos != Vector3.zero)
		{
			GameObject efxRes = EffectManager.I.CreateEffect(EffectType.kEffect_ResourceGroup, false).gameObject;
			EffectResourcesGroup effRes = efxRes.GetComponent<EffectResourcesGroup>();
			effRes.Play(resources, effPos, EffectType.kEffect_FlyUpResurces);
		}
	}
	
	public bool IsMuteMusic
	{
		get
		{
			// Mute is derived from the volume and is not stored, so setting it to false restores
			// 100, not the volume used before.
			return PlayerProfile.I.data.musicVolume == 0;
		}
		set
		{
			MusicVolume = value ? 0 : 100;
		}
	}

	public bool IsMuteSound
	{
		get
		{
			return PlayerProfile.I.data.soundVolume == 0;
		}
		set
		{
			SoundVolume = value ? 0 : 100;
		}
	}
	
	public int MusicVolume
	{
		get
		{
			return PlayerProfile.I.data.musicVolume;
		}
		set
		{
			// Values are clamped to 0..100, so 150 is stored as 100 and -5 as 0. The event fires
			// even when the value did not change.
			PlayerProfile.I.data.musicVolume = Mathf.Clamp(value, 0, 100);

			if(this.event_music_volume_changed != null)
			{
				event_music_volume_changed();
			}
		}
	}
	
	public int SoundVolume
	{
		get
		{
			return PlayerProfile.I.data.soundVolume;
		}
		set
		{
			PlayerProfile.I.data.soundVolume = Mathf.Clamp(value, 0, 100);

			if(this.event_sound_volume_changed != null)
			{
				event_sound_volume_changed();
			}
		}
	}
	
	public int CurrentLevel
	{
		get
		{
			return PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].currentLevel;
		}
		set
		{
			// The stored level is clamped to MIN_LEVEL..MAX_LEVEL. For example, 75 is stored as
			// 60.
			PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].currentLevel = value;

			if(PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].currentLevel < MIN_LEVEL) PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].currentLevel = MIN_LEVEL;

			if(PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].currentLevel > MAX_LEVEL) PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].currentLevel = MAX_LEVEL;

			// This receives the unclamped value, but MaxAvailableLevel clamps it again and only
			// ever raises the stored value. With a maximum of 15, setting the current level to 12
			// leaves the maximum at 15.
			MaxAvailableLevel = value;
		}
	}

	public int MaxAvailableLevel
	{
		get
		{
			return PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].maxAvailableLevel;
		}
		set
		{
			// The stored maximum only ever increases through this setter.
			if(value > PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].maxAvailableLevel)
			{
				PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].maxAvailableLevel = value;
			}

			if(PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].maxAvailableLevel < MIN_LEVEL) PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].maxAvailableLevel = MIN_LEVEL;
			
			if(PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].maxAvailableLevel > MAX_LEVEL) PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].maxAvailableLevel = MAX_LEVEL;
		}
	}
	
	public int RealLevel
	{
		get
		{
			// GetRealNumberLevel subtracts 10 from the stored currentLevel, so a new player at
			// level 11 gets RealLevel 1.
			return GetRealNumberLevel(PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].currentLevel);
		}
	}

	public bool Fullscreen {
		get {
			return PlayerProfile.I.data.fullscreen;
		}
		set {
			// On Android and iOS the setter does nothing, and the stored flag stays unchanged.
			if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer) {
				PlayerProfile.I.data.fullscreen = value;
				if (PlayerProfile.I.data.fullscreen) {
					// Fullscreen uses the last entry of Screen.resolutions. Windowed mode below is
					// a fixed 1024x768.
					Screen.SetResolution (Screen.resolutions [Screen.resolutions.Length - 1].width, Screen.resolutions [Screen.resolutions.Length - 1].height, true);
				} else {
					Screen.SetResolution (1024, 768, false);
				}
			}
		}
	}

	public bool SystemCursor {
		get {
			return PlayerProfile.I.data.systemCursor;
		}
		set {
			if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer) {
				PlayerProfile.I.data.systemCursor = value;
			}
		}
	}

	public int hiddenObjectsCounter
	{
		get
		{
			return PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].hiddenObjectsCounter;
		}
		set
		{
			PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].hiddenObjectsCounter = value;
		}
	}

	/// <summary>
	/// These return the stored arrays themselves, so writing an element changes the profile in
	/// place. The change reaches disk only on the next Save.
	/// </summary>
	public int[] achievements{ get{ return PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].achievements; } }
	public int[] levelStars{ get{ return PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].levelStars; } }
	public int[] levelUnlock{ get{ return PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].levelUnlock; } }

	public bool isGameBought
	{
		get
		{
			return PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].isGameBought;
		}
		set
		{
			PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].isGameBought = value;
		}
	}

	public int[] comicsShowed{ get{ return PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].comicsShowed; } }

	public ICollection<string> Ids {
		get {
			// A live view of the profile names that follows later AddPlayer and DeletePlayer
			// calls.
			return PlayerProfile.I.data.ids.Keys;
		}
	}

	public Mode CurrentMode
	{
		get
		{
			// The stored string is parsed without regard to case, and Mode.Standart is the default
			// when the key is absent. Enum.Parse throws if the stored text names no Mode value.
			return (Mode)Enum.Parse (typeof(Mode), SaverAndLoader.Load<string>("ModeKey", Mode.Standart.ToString()), true);
		}
		set
		{
			SaverAndLoader.Save<string>("ModeKey", value.ToString());
			GameModeChanged();
		}
	}

	// Обучение пройдено/не пройдено
	public bool TutorialEnabled {
		
		get {
			return PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].tutorialEnabled;
		}
		
		set {
			PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].tutorialEnabled = value;

			if(event_tutorial_enabled_changed != null)
			{
				event_tutorial_enabled_changed();
			}
		}
	}
	
	public bool TutorialMetaSceneEnabled {
		
		get {
			return PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].tutorialMetaSceneEnabled;
		}
		
		set {
			PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].tutorialMetaSceneEnabled = value;
		}
	}

	public string SelectedId
	{
		get
		{
			// If the selection is null or names a missing profile, and at least one profile
			// exists, the last key becomes selected. The other properties index data.selectedId
			// directly, so they throw KeyNotFoundException unless it already names a key.
			if (PlayerProfile.I.data.selectedId == null || !PlayerProfile.I.data.ids.ContainsKey(PlayerProfile.I.data.selectedId)) {
				if (PlayerProfile.I.data.ids.Count > 0) {
					PlayerProfile.I.data.selectedId = PlayerProfile.I.data.ids.Keys.LastOrDefault<string>();
				}
			}

			return PlayerProfile.I.data.selectedId;
		}
		set
		{
			// The name is not checked against ids here. The getter corrects it on its next read.
			PlayerProfile.I.data.selectedId = value;

			if(event_selectedIdChanged != null)
			{
				event_selectedIdChanged(value);
			}
		}
	}

	public bool DecreaseResources(ResourcesAmount resourcesToDecrease, BaseMapObject obj = null)
	{
		return DecreaseResources(resourcesToDecrease, obj==null? Vector3.zero: obj.transform.position);
	}
	public bool DecreaseResources(ResourcesAmount resourcesToDecrease, Vector3 effPos)
	{
		// If this returns false, every entry below zero is raised to 0, so the totals stay
		// non-negative. The event and the effect still run, and false is returned.
		bool isPossible = resourcesHave.DecreaseResources(resourcesToDecrease, true);
		if(!isPossible)
		{
			for(int i=0;i<(int)ResourceType.Res_MaxIndex;i++)
			{
				resourcesHave[i] = Mathf.Max(0, resourcesHave[i]);
			}
		}

		if(event_resourcesAmountChanged != null)
		{
			event_resourcesAmountChanged(resourcesHave);
		}

		if(effPos != Vector3.zero)
		{
			GameObject efxRes = EffectManager.I.CreateEffect(EffectType.kEffect_ResourceGroup, false).gameObject;
			EffectResourcesGroup effRes = efxRes.GetComponent<EffectResourcesGroup>();
			// The effect shows the requested amount, not the amount actually removed.
			effRes.Play(resourcesToDecrease, effPos, EffectType.kEffect_FallDownResource);
		}

		return isPossible;
	}
	
	// загрузить данные по игроку
	public void Load()
	{
		// Reloads the file and replaces PlayerProfile.I.data, then passes the loaded flag through
		// the Fullscreen setter so that the window matches it on desktop.
		PlayerProfile.I.Load ();

		Fullscreen = PlayerProfile.I.data.fullscreen;

		Debug.Log ("Max_level");

		Debug.Log (MAX_LEVEL);
	}
	
	// сохранить данные по игроку
	public void Save()
	{
		PlayerProfile.I.Save ();
	}

	/// <summary>
	/// Builds a new profile, adds it under the given name, selects it and saves. Dictionary.Add
	/// throws ArgumentException if the name already exists.
	/// </summary>
	public void AddPlayer(string name) {
		int i = 0;
		PlayerData data = new PlayerData();

		data.levelStars = new int[MAX_LEVEL];

		for (i = 0; i < MAX_LEVEL; i++) {
			data.levelStars [i] = -1;			
		}

		data.levelUnlock = new int[MAX_LEVEL];
		
		for (i = 0; i < MAX_LEVEL; i++) {
			// Indices 0..19 get 1 (unlocked) and the rest of the 60 get 0.
			if (i < 20) {
				data.levelUnlock [i] = 1;						
			} else {
				data.levelUnlock [i] = 0;
			}
		}


		data.achievements = new int[(int)AchievementType.MAX];

		for (i = 0; i < (int)AchievementType.MAX; i++) {
			data.achievements [i] = 0;			
		}


		data.comicsShowed = new int[MAX_COMICS];

		for (i = 0; i < MAX_COMICS; i++) {
			data.comicsShowed [i] = 0;			
		}

		data.isGameBought = false;

		data.tutorialEnabled = true;

		data.tutorialMetaSceneEnabled = false;

		// Starts at 11 because RealLevel subtracts 10, so a new player's first shown level is 1.
		data.currentLevel = 11;
		data.maxAvailableLevel = 11;

		PlayerProfile.I.data.ids.Add (name, data);
		SelectedId = name;
		Save ();
	}

	public void DeletePlayer() {
		// After removal the selection moves to the last remaining key, or to null when none are
		// left. Nothing is saved here.
		PlayerProfile.I.data.ids.Remove (PlayerProfile.I.data.selectedId);
		SelectedId = PlayerProfile.I.data.ids.Keys.LastOrDefault<string>();
	}

	public void SelectPlayer(string name) {
		SelectedId = name;
	}

	#endregion
	
	#region Private methods
	
	// конструктор
	private Player()
	{
		Load();
	}
	
	private int GetRealNumberLevel(int level)
	{
		return PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].currentLevel - 10;
	}

	#endregion

}

public class PlayerProfile{

	/// <summary>
	/// The whole saved state. Every Player property reaches through this field, and Load replaces
	/// it as a whole.
	/// </summary>
	public GameData data;
	
	static PlayerProfile instance = new PlayerProfile();
	
	public static PlayerProfile Instance
	{
		get
		{
			return instance;
		}
	}
	
	public static PlayerProfile I
	{
		get
		{
			return instance;
		}
	}
	
	private PlayerProfile()
	{
		Load();
	}

	public void Load()
	{
		// If the file exists it is deserialized through PlayerDataBinder. Otherwise defaults are
		// made with volumes at 50, fullscreen on, no profiles, and a selectedId of "" that names
		// no key until AddPlayer runs.
		if(File.Exists(Application.persistentDataPath + "/player.dat"))
		{	
			Debug.Log(Application.persistentDataPath + "/player.dat");
			var bf = new BinaryFormatter();
			bf.Binder = new PlayerDataBinder();
			using var file = File.Open(Application.persistentDataPath + "/player.dat", FileMode.Open);
			data = (GameData)bf.Deserialize(file);
			file.Close();
		}
		else
		{
			data = new GameData();
			data.musicVolume = 50;
			data.soundVolume = 50;
			data.fullscreen = true;
			data.selectedId = "";
			data.isBannerEnabled = true;
			
			data.ids = new Dictionary<string, PlayerData>();
		}
	}
	
	public void Save()
	{
		var bf = new BinaryFormatter();
		// File.Create overwrites the existing file, and every profile is rewritten in a single
		// write.
		var file = File.Create(Application.persistentDataPath + "/player.dat");
		bf.Serialize(file, data);
		file.Close();
	}

	// Пропускает при чтении сохранения только типы данных профиля
	sealed class PlayerDataBinder : SerializationBinder
	{
		/// <summary>
		/// Resolves "typeName, assemblyName" without throwing. An unknown or disallowed type throws
		/// SerializationException, which aborts Deserialize in Load.
		/// </summary>
		public override Type BindToType(string assemblyName, string typeName)
		{
			Type type = Type.GetType(typeName + ", " + assemblyName, false);

			if (type == null || !IsAllowed(type))
			{
				throw new SerializationException("Unexpected type in player data: " + typeName);
			}

			return type;
		}

		/// <summary>
		/// Checks recursively. An array is judged by its element type, so int[] passes.
		/// Dictionary&lt;CoinsData, int&gt; passes because it is a core-library
		/// System.Collections.Generic type and both of its arguments pass.
		/// </summary>
		static bool IsAllowed(Type type)
		{
			if (type.IsArray)
			{
				return IsAllowed(type.GetElementType());
			}

			if (type.IsPrimitive || type == typeof(string) || type == typeof(GameData) || type == typeof(PlayerData) || type == typeof(CoinsData))
			{
				return true;
			}

			if (type.IsGenericType && type.Assembly == typeof(object).Assembly && type.Namespace == "System.Collections.Generic")
			{
				foreach (var argument in type.GetGenericArguments())
				{
					if (!IsAllowed(argument))
					{
						return false;
					}
				}
				return true;
			}

			return false;
		}
	}
}

/// <summary>
/// BinaryFormatter does not run these field initializers when it deserializes, so fields missing
/// from the stream keep their type defaults. AddPlayer overrides several of them.
/// </summary>
[Serializable]
public class PlayerData{
	public bool tutorialEnabled = false;
	public bool tutorialMetaSceneEnabled = false;
	
	public int coins = 0;

	public Dictionary<CoinsData, int> coinsCollected = new Dictionary<CoinsData, int> ();

	public int hiddenObjectsCounter = 0;

	public Dictionary<string, int> purchases = new Dictionary<string, int> ();

	public int maxAvailableLevel = 0;

	public int[] levelStars = null;
	
	public int currentLevel = 11;

	public int[] achievements = null;

	public int[] comicsShowed = null;

	public bool isGameBought = true;

	public int[] levelUnlock = null;

	public int[] artDownloaded = null;
}

[Serializable]
public class CoinsData{
	public float x;
	public float y;
}

/// <summary>
/// Root object of player.dat. ids maps each profile name to its progress.
/// </summary>
[Serializable]
public class GameData{
	public int musicVolume;
	public int soundVolume;
	public bool fullscreen;
	public bool systemCursor;
	public string selectedId;
	public bool isBannerEnabled;
	
	public Dictionary<string, PlayerData> ids = new Dictionary<string, PlayerData>();
}
