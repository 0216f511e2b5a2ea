/*
 * A level node on the map that shows its state from the current profile and loads gameplay when
 * chosen. Start runs Initialize, which reads the level's XML from the Resources asset
 * "Levels/<Id>" as a GameplayLevel and copies its resource IDs. Initialize then compares Id with
 * the profile's highest available level to show the node as locked, passed with its stars, or
 * current with the player mark and the map scrolled to it. RequestLoadLevel records the chosen
 * level in the profile and loads the gameplay scene only when the node is available.
 */
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace Solitaire
{
	public class MapLevel : MonoBehaviour
	{
		/// <summary>
		/// Id must be set, in the inspector or with SetId, before Start, since it selects both the
		/// level asset and the profile data.
		/// </summary>
		[SerializeField]
		public int id;
		public int Id 
		{
			get 
			{ 
				return id; 
			}
			set 
			{
				id = value;
			}
		}
		[Space]
		[SerializeField]
		private bool available;
		public bool Available
		{
			get 
			{ 
				return available;
			}
			set 
			{ 
				available = value; 
			}
		}
		[Space]
		[SerializeField]
		private List<int> resourcesIDInLevel = new List<int>();
		public List<int> ResourcesIDInLevel
		{
			get 
			{
				return resourcesIDInLevel; 
			}
			set 
			{ 
				resourcesIDInLevel = value;
			}
		}
		[Header("Components"), Space]
		[SerializeField]
		private GameObject closedStateImageObject;
		public GameObject ClosedStateImageObject
		{
			get 
			{ 
				return closedStateImageObject;
			}
			set 
			{ 
				closedStateImageObject = value;
			}
		}
		[Space]
		[SerializeField]
		private GameObject starsParentObject;
		public GameObject StarParentObject
		{ 
			get
			{ 
				return starsParentObject;
			}
			set
			{ 
				starsParentObject = value;
			}
		}
		[SerializeField]
		private List<GameObject> starsObjects;
		public List<GameObject> StarsObjects
		{ 
			get
			{
				return starsObjects;
			}
			set
			{ 
				starsObjects = value;
			}
		}
		[Space]
		[SerializeField]
		private GameObject playerMarkObject;
		public GameObject PlayerMarkObject 
		{
			get
			{ 
				return playerMarkObject;
			}
			set
			{ 
				playerMarkObject = value;
			}
		}
		[Space]
		[SerializeField]
		private GameObject selectedMarkObject;
		public GameObject SelectedMarkObject 
		{
			get 
			{
				return selectedMarkObject;
			}
			set 
			{ 
				selectedMarkObject = value;
			}
		}

		private void Start()
		{
			Initialize();
		}

		public void Initialize()
		{
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(GameplayLevel));
			// For example, Id 7 loads the text asset at "Levels/7"; if that asset does not exist,
			// Resources.Load returns null and this line throws.
			StringReader text = new StringReader(Resources.Load<TextAsset>("Levels/" + Id).ToString());
			GameplayLevel gameplayLevel = (GameplayLevel)xmlSerializer.Deserialize(text);

			// Entries are appended, so any IDs already in the serialized list stay in front of the
			// loaded ones.
			for (int i = 0; i < gameplayLevel.ResourcesIDInLevel.Count; i++)
			{
				ResourcesIDInLevel.Add(gameplayLevel.ResourcesIDInLevel[i]);
			}

			Available = ProfilesController.Instance.CurrentProfile.MaximumAvailableLevel >= Id;

			// Levels above the profile's maximum are locked: closed image on, stars off.
			if (ProfilesController.Instance.CurrentProfile.MaximumAvailableLevel < Id)
			{
				ClosedStateImageObject.SetActive(true);
				StarParentObject.SetActive(false);
				for (int i = 0; i < StarsObjects.Count; i++)
				{
					StarsObjects[i].SetActive(false);
				}
			}
			else if (ProfilesController.Instance.CurrentProfile.MaximumAvailableLevel > Id)
			{
				ClosedStateImageObject.SetActive(false);
				StarParentObject.SetActive(true);
				for(int i = 0; i < StarsObjects.Count; i++)
				{
					StarsObjects[i].SetActive(false);
				}
				// StarsInLevels is indexed from zero while level ids start at 1, hence Id - 1. The
				// stored count must not exceed StarsObjects.Count. Example: 2 stars turns on the
				// first two star objects.
				for(int i = 0; i < ProfilesController.Instance.CurrentProfile.StarsInLevels[Id - 1]; i++)
				{
					StarsObjects[i].SetActive(true);
				}
			}
			else if (ProfilesController.Instance.CurrentProfile.MaximumAvailableLevel == Id)
			{
				ClosedStateImageObject.SetActive(false);
				StarParentObject.SetActive(true);
				for (int i = 0; i < StarsObjects.Count; i++)
				{
					StarsObjects[i].SetActive(false);
				}
				for (int i = 0; i < ProfilesController.Instance.CurrentProfile.StarsInLevels[Id - 1]; i++)
				{
					StarsObjects[i].SetActive(true);
				}
				PlayerMarkObject.SetActive(true);

				float y = MapController.Instance.ScrollRectMover.ScrollRectBasePosition.y;
				// The content's y is set to the node's negated local y, clamped to the base
				// position's range. Example: base y 500 and node y 800 gives -800, clamped to
				// -500.
				MapController.Instance.ScrollRectMover.ScrollRect.content.localPosition = new Vector3(0.0f, Mathf.Clamp(-transform.localPosition.y, -y, y));
			}
			else
			{
				ClosedStateImageObject.SetActive(true);
				StarParentObject.SetActive(false);
				for (int i = 0; i < StarsObjects.Count; i++)
				{
					StarsObjects[i].SetActive(false);
				}
			}
		}

		/// <summary>
		/// Taps on locked levels do nothing, with no sound.
		/// </summary>
		public void RequestLoadLevel()
		{
			if (Available)
			{
				AudioController.Instance.PlaySound(AudioKey.Click1);

				ProfilesController.Instance.CurrentProfile.CurrentLevel = Id;
				ScenesController.LoadSceneAsync(Scenes.Gameplay);
			}
		}

		public void SetId(int value)
		{
			id = value;
		}

		public void Select(bool value)
		{
			SelectedMarkObject.SetActive(value);
		}
	}
}
