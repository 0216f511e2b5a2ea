/*
 * Keeps one game-wide settings object alive across scene loads and exposes its counts, limits and
 * trophy data, mostly set in the inspector. Awake publishes the object as Instance and marks it to
 * survive scene changes. Start then runs Initialize, which reads the language from a Game.xml file
 * on disk, or from a Resources text asset if the file cannot be loaded. The language is stored
 * before the localizer, audio and splash-screen controllers are initialized, in that order.
 */
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

namespace Solitaire
{
	public class Game : MonoBehaviour
	{
		/// <summary>
		/// Assigned in Awake, so each new Game that wakes replaces the reference.
		/// </summary>
		private static Game instance;
		public static Game Instance
		{ 
			get 
			{ 
				return instance; 
			}
			set 
			{
				instance = value;
			}
		}
		[HideInInspector]
		private bool anyWindowActive;
		public bool AnyWindowActive 
		{ 
			get 
			{ 
				return anyWindowActive;
			}
			set 
			{ 
				anyWindowActive = value;
			}
		}
		[Space]
		[SerializeField]
		private string language;
		public string Language 
		{ 
			get 
			{ 
				return language; 
			}
			set 
			{ 
				language = value; 
			}
		}
		[Space]
		[SerializeField]
		private int levelInWorldCount = 40;
		public int LevelInWorldCount
		{
			get 
			{
				return levelInWorldCount; 
			}
			set 
			{ 
				levelInWorldCount = value; 
			}
		}
		[Space]
		[SerializeField]
		private int maxProfileCount = 4;
		public int MaxProfileCount
		{
			get 
			{
				return maxProfileCount; 
			}
			set 
			{ 
				maxProfileCount = value; 
			}
		}
		[Space]
		[SerializeField]
		private int minimalLevel = 1;
		public int MinimalLevel
		{
			get 
			{
				return minimalLevel;
			} 
			// The private setter means only this class or the inspector can change the level
			// bounds.
			private set 
			{ 
				minimalLevel = value; 
			}
		}
		[SerializeField]
		private int maximumLevel = 200;
		public int MaximumLevel
		{
			get 
			{
				return maximumLevel; 
			} 
			private set 
			{ 
				maximumLevel = value; 
			}
		}
		[Space]
		[SerializeField]
		private int objectivesCount = 40;
		public int ObjectivesCount 
		{
			get 
			{
				return objectivesCount; 
			}
			private set 
			{
				objectivesCount = value;
			}
		}
		[Space]
		[SerializeField]
		private int skillsCount = 4;
		public int SkillsCount 
		{
			get 
			{
				return skillsCount; 
			}
			set
			{ 
				skillsCount = value;
			}
		}
		[Space]
		[SerializeField]
		private int itemsCount = 5;
		public int ItemsCount 
		{
			get 
			{
				return itemsCount; 
			}
			set
			{ 
				itemsCount = value;
			}
		}
		[Space]
		[SerializeField]
		private List<TrophyData> trophiesData;
		public List<TrophyData> TrophiesData
		{
			get
			{ 
				return trophiesData;
			}
			set
			{ 
				trophiesData = value;
			}
		}
		[Space]
		[SerializeField]
		private int dialogsCount = 12;
		public int DialogsCount 
		{
			get 
			{
				return dialogsCount;
			}
			set 
			{
				dialogsCount = value;
			}
		}
		[Space]
		[HideInInspector]
		private int currentBackSelect = 0;
		public int CurrentBackSelect 
		{
			get 
			{
				return currentBackSelect;
			}
			set
			{ 
				currentBackSelect = value;
			}
		}
		[Space]
		[HideInInspector]
		private bool openMinigamesSelect = false;
		public bool OpenMinigamesSelect
		{
			get
			{ 
				return openMinigamesSelect;
			}
			set
			{ 
				openMinigamesSelect = value;
			}
		}

		/// <summary>
		/// DontDestroyOnLoad keeps this object, and so the Instance reference, valid after scene
		/// changes.
		/// </summary>
		private void Awake()
		{
			Instance = this;

			DontDestroyOnLoad(gameObject);
		}

		private void Start()
		{
			Initialize();
		}

		public void Initialize()
		{
			XmlDocument xml = new XmlDocument();
			// With no resolver, external DTDs and entities are not fetched while the document is
			// loaded.
			xml.XmlResolver = null;

			// If neither file below exists, path keeps this value, Load throws, and the catch
			// block loads the built-in asset instead.
			string path = Application.dataPath + "/Resources/Game.xml";

			if (System.IO.File.Exists(Application.dataPath + "/Resources/Game.xml"))
			{
				path = Application.dataPath + "/Resources/Game.xml";
			}
			else if (System.IO.File.Exists(Application.dataPath + "/../Data/Resources/Game.xml"))
			{
				path = Application.dataPath + "/../Data/Resources/Game.xml";
			}

			XmlElement element;
			// Any load failure, such as a missing file or malformed XML, falls back to the
			// Resources text asset named Game; if that asset is also missing, reading its text
			// throws.
			try
			{
				xml.Load(path);
			}
			catch
			{
				TextAsset loadAsset = (TextAsset)Resources.Load("Game");
				xml.LoadXml(loadAsset.text);
			}
			// The document must start directly with the root element: a leading XML declaration or
			// comment would make FirstChild a non-element node and this cast would throw.
			element = (XmlElement)xml.FirstChild;
			Language = element.GetAttribute("language");

			// Runs after Language is assigned, so the localizer is initialized only once the
			// language value is read.
			Localizator.Initialize();

			AudioController.Instance.Initialize();
			SplashScreensController.Instance.Initialize();
		}
	}
}
