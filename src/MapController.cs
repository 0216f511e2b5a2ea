/*
 * Coordinates the map scene: it holds the level nodes, the objective markers and a queue of
 * objectives waiting to play an event. Start initializes every objective, and each one may add
 * itself to the queue through AddObjectiveToQueue. AvailableNextObjective then plays at most one
 * queued event per call. Only when the queue is empty and no dialog is active does it open at most
 * one tutorial page. Unlike Game, this singleton is not kept across scene loads.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Solitaire
{
	public class MapController : MonoBehaviour
	{
		private static MapController instance;
		public static MapController Instance 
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
		[SerializeField]
		private ScrollRectMover scrollRectMover;
		public ScrollRectMover ScrollRectMover
		{
			get
			{
				return scrollRectMover;
			}
			set 
			{
				scrollRectMover = value;
			}
		}
		[Space]
		[SerializeField]
		private List<MapLevel> levels;
		public List<MapLevel> Levels
		{
			get
			{
				return levels;
			}
			set
			{
				levels = value;
			}
		}
		[Space]
		[SerializeField]
		private List<MapObjective> objectives;
		public List<MapObjective> Objectives
		{
			get
			{
				return objectives;
			}
			set
			{
				objectives = value;
			}
		}
		[Space]
		[SerializeField]
		private List<MapObjective> objectivesQueue;
		public List<MapObjective> ObjectivesQueue
		{
			get
			{
				return objectivesQueue;
			}
			set
			{
				objectivesQueue = value;
			}
		}

		private void Awake()
		{
			Instance = this;
		}

		private void Start()
		{
			InitializeObjectives();
		}

		/// <summary>
		/// Each objective's Initialize may enqueue itself, so the queue is processed only after
		/// every objective has been evaluated.
		/// </summary>
		public void InitializeObjectives()
		{
			for(int i = 0; i < Objectives.Count; i++)
			{
				Objectives[i].Initialize();
			}

			AvailableNextObjective();
		}

		public void AddObjectiveToQueue(MapObjective value)
		{
			ObjectivesQueue.Add(value);
		}

		public void AvailableNextObjective()
		{
			if (ObjectivesQueue.Count > 0)
			{
				// The event is invoked before the entry is removed, and the early return means one
				// event is played per call; later calls continue with the next entry.
				ObjectivesQueue[0].CurrentObjectiveEvent.Invoke();
				ObjectivesQueue.RemoveAt(0);
				return;
			}
			
			// Pages are scanned in list order. The first page unlocked by the profile's level
			// whose record is missing or not achieved is shown and marked achieved, and the break
			// stops the loop after it. Example: with maximum level 5 and pages unlocking at levels
			// 1 and 3, where page 1 is already achieved, the page unlocked at level 3 is enabled.
			if (!DialogsController.Instance.GetDialogIsActive())
			{
				for (int i = 0; i < TutorialController.Instance.Pages.Count; i++)
				{
					if (ProfilesController.Instance.CurrentProfile.MaximumAvailableLevel >= TutorialController.Instance.Pages[i].LevelIdToAvailable)
					{
						if (ProfilesController.Instance.CurrentProfile.GetTutorialPagesOnMapStatesWithId(TutorialController.Instance.Pages[i].Id) != null)
						{
							if (!ProfilesController.Instance.CurrentProfile.GetTutorialPagesOnMapStatesWithId(TutorialController.Instance.Pages[i].Id).Achieved)
							{
								TutorialController.Instance.EnablePage(TutorialController.Instance.Pages[i].Id);
								ProfilesController.Instance.CurrentProfile.SetTutorialPagesOnMapStatesWithId(TutorialController.Instance.Pages[i].Id, true);
								break;
							}
						}
						else
						{
							// A page with no record yet gets one added as not achieved, so the
							// setter below finds an entry to mark true.
							ProfilesController.Instance.CurrentProfile.TutorialPagesOnMapStates.Add(new AchievedObject(TutorialController.Instance.Pages[i].Id, false));
							TutorialController.Instance.EnablePage(TutorialController.Instance.Pages[i].Id);
							ProfilesController.Instance.CurrentProfile.SetTutorialPagesOnMapStatesWithId(TutorialController.Instance.Pages[i].Id, true);
							break;
						}
					}
				}
			}
		}

		public void EnableStore(bool value)
		{
			StoreController.Instance.EnableStoreWindow(value);
		}

		public void LoadScene(string name)
		{
			ScenesController.LoadSceneAsync(name);
		}
	}
}
