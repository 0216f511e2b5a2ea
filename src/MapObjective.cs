/*
 * An objective marker on the map whose visibility and one-time events come from the current
 * profile. Its profile records are the objective's achieved state plus two flags that tell whether
 * its available and achieved events have already played. Initialize chooses the button sprite by
 * whether the profile holds enough of each required currency. It then shows the button for an
 * unachieved objective only when its level is reached, any prerequisite objective is achieved and
 * any blocking objective is not. An achieved objective shows its main object, unless the blocking
 * objective is achieved. When the matching event has not played yet, the objective sets
 * CurrentObjectiveEvent and queues itself in MapController, which later invokes it; SetFocus
 * scrolls the map to the marker and ties the end of a dialog to re-evaluating every objective.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Solitaire
{
	public class MapObjective : MonoBehaviour
	{
		[SerializeField]
		private int id;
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
		[HideInInspector]
		private AchievedObject objective;
		public AchievedObject Objective
		{ 
			get 
			{
				return objective; 
			}
			set 
			{ 
				objective = value; 
			}
		}
		[HideInInspector]
		private AchievedObject objectiveAvailableEventState;
		public AchievedObject ObjectiveAvailableEventState
		{
			get 
			{
				return objectiveAvailableEventState; 
			}
			set 
			{ 
				objectiveAvailableEventState = value;
			}
		}
		[HideInInspector]
		private AchievedObject objectiveAchievedEventState;
		public AchievedObject ObjectiveAchievedEventState
		{
			get 
			{
				return objectiveAchievedEventState;
			}
			set
			{ 
				objectiveAchievedEventState = value;
			}
		}
		[Space]
		[Header("Conditions"), SerializeField]
		private int levelIdToAvailable;
		public int LevelIdToAvailable
		{ 
			get
			{ 
				return levelIdToAvailable; 
			}
			private set
			{ 
				levelIdToAvailable = value;
			}
		}
		/// <summary>
		/// Id of an objective that must be achieved first; if the profile has no record for it,
		/// this condition is ignored.
		/// </summary>
		[SerializeField]
		private int objectiveIdToAvailable;
		public int ObjectiveIdToAvailable 
		{ 
			get 
			{ 
				return objectiveIdToAvailable;
			}
			private set 
			{ 
				objectiveIdToAvailable = value; 
			}
		}
		/// <summary>
		/// Id of an objective whose achievement hides this one; with no profile record, this
		/// condition is ignored.
		/// </summary>
		[SerializeField]
		private int objectiveIdToUnobtainable;
		public int ObjectiveIdToUnobtainable
		{
			get 
			{
				return objectiveIdToUnobtainable;
			}
			set 
			{
				objectiveIdToUnobtainable = value;
			}
		}
		[Space]
		[SerializeField]
		private List<Currency> currenciesToAchieved;
		public List<Currency> CurrenciesToAchieved 
		{
			get 
			{
				return currenciesToAchieved;
			}
			set 
			{
				currenciesToAchieved = value;
			}
		}
		[Space]
		[Header("Components"), SerializeField]
		private GameObject objectiveButtonObject;
		public GameObject ObjectiveButtonObject 
		{
			get 
			{
				return objectiveButtonObject;
			}
			set 
			{
				objectiveButtonObject = value;
			}
		}
		[Space]
		[SerializeField]
		private Sprite objectiveButtonState1Sprite;
		public Sprite ObjectiveButtonState1Sprite
		{ 
			get 
			{ 
				return objectiveButtonState1Sprite;
			}
			set 
			{ 
				objectiveButtonState1Sprite = value; 
			}
		}
		[SerializeField]
		private Sprite objectiveButtonState2Sprite;
		public Sprite ObjectiveButtonState2Sprite
		{
			get 
			{ 
				return objectiveButtonState2Sprite;
			}
			set 
			{ 
				objectiveButtonState2Sprite = value; 
			}
		}
		[Space]
		[SerializeField]
		private GameObject mainObject;
		public GameObject MainObject 
		{
			get 
			{
				return mainObject;
			}
			set 
			{
				mainObject = value;
			}
		}
		[Space]
		[SerializeField]
		private ObjectiveWindow objectiveWindow;
		public ObjectiveWindow ObjectiveWindow
		{ 
			get 
			{
				return objectiveWindow;
			}
			set 
			{ 
				objectiveWindow = value;
			}
		}
		[Header("Events"), Space]
		[SerializeField]
		private UnityEvent objectiveAvailableEvent;
		public UnityEvent ObjectiveAvailableEvent 
		{
			get
			{ 
				return objectiveAvailableEvent; 
			}
			set 
			{ 
				objectiveAvailableEvent = value; 
			}
		}
		[Space]
		[SerializeField]
		private UnityEvent objectiveAchievedEvent;
		public UnityEvent ObjectiveAchievedEvent
		{
			get 
			{ 
				return objectiveAchievedEvent;
			}
			set 
			{ 
				objectiveAchievedEvent = value;
			}
		}
		[Space]
		[HideInInspector]
		private UnityEvent currentObjectiveEvent;
		public UnityEvent CurrentObjectiveEvent 
		{
			get 
			{
				return currentObjectiveEvent;
			}
			set 
			{
				currentObjectiveEvent = value;
			}
		}

		public void Initialize()
		{
			Objective = ProfilesController.Instance.CurrentProfile.GetObjectiveWithId(Id);
			ObjectiveAvailableEventState = ProfilesController.Instance.CurrentProfile.GetObjectiveAvailableEventStateWithId(Id);
			ObjectiveAchievedEventState = ProfilesController.Instance.CurrentProfile.GetObjectiveAchievedEventStateWithId(Id);

			AchievedObject openWithId = ProfilesController.Instance.CurrentProfile.GetObjectiveWithId(ObjectiveIdToAvailable);
			AchievedObject unavailableWithId = ProfilesController.Instance.CurrentProfile.GetObjectiveWithId(ObjectiveIdToUnobtainable);

			Image objectiveButtonImage = ObjectiveButtonObject.GetComponent<Image>();
			// The button starts in state 1, and any single required currency the profile holds
			// less of switches it to state 2. Example: needing 10 of a currency while holding 7
			// gives state 2.
			objectiveButtonImage.sprite = ObjectiveButtonState1Sprite;
			for (int i = 0; i < CurrenciesToAchieved.Count; i++)
			{
				if (ProfilesController.Instance.CurrentProfile.GetCurrency(CurrenciesToAchieved[i].Type).Quantity < CurrenciesToAchieved[i].Quantity)
				{
					objectiveButtonImage.sprite = ObjectiveButtonState2Sprite;
				}
			}

			// The object is activated first so that a re-run of Initialize can show a marker
			// hidden earlier; the branches below hide it again where needed.
			gameObject.SetActive(true);

			if (!Objective.Achieved)
			{
				// Until the profile reaches LevelIdToAvailable, an unachieved objective stays
				// hidden.
				if (ProfilesController.Instance.CurrentProfile.MaximumAvailableLevel >= LevelIdToAvailable)
				{
					if (openWithId != null)
					{
						if (unavailableWithId != null)
						{
							// Both condition records exist: shown only when the prerequisite is
							// achieved and the blocking objective is not.
							if (openWithId.Achieved && !unavailableWithId.Achieved)
							{
								ObjectiveButtonObject.SetActive(true);
								MainObject.SetActive(false);
								// The available event plays only while its profile flag is false.
								// The button pulses, the end of the next dialog calls SetFocus,
								// and the objective joins the queue.
								if (!ObjectiveAvailableEventState.Achieved)
								{
									CurrentObjectiveEvent = ObjectiveAvailableEvent;
									ObjectiveButtonObject.GetComponent<Animator>().Play("Pulsate");
									// A listener is added on each such Initialize; SetFocus clears
									// them all when it runs.
									DialogsController.Instance.EndDialogEvent.AddListener(() =>
									{
										SetFocus();
									});
									MapController.Instance.AddObjectiveToQueue(this);
								}
							}
							else
							{
								gameObject.SetActive(false);
							}
						}
						else
						{
							if (openWithId.Achieved)
							{
								ObjectiveButtonObject.SetActive(true);
								MainObject.SetActive(false);
								if (!ObjectiveAvailableEventState.Achieved)
								{
									CurrentObjectiveEvent = ObjectiveAvailableEvent;
									ObjectiveButtonObject.GetComponent<Animator>().Play("Pulsate");
									DialogsController.Instance.EndDialogEvent.AddListener(() =>
									{
										SetFocus();
									});
									MapController.Instance.AddObjectiveToQueue(this);
								}
							}
							else
							{
								gameObject.SetActive(false);
							}
						}
					}
					else
					{
						// There is no prerequisite record, so only the blocking objective decides.
						if (unavailableWithId != null)
						{
							if(!unavailableWithId.Achieved)
							{
								ObjectiveButtonObject.SetActive(true);
								MainObject.SetActive(false);
								if (!ObjectiveAvailableEventState.Achieved)
								{
									CurrentObjectiveEvent = ObjectiveAvailableEvent;
									ObjectiveButtonObject.GetComponent<Animator>().Play("Pulsate");
									DialogsController.Instance.EndDialogEvent.AddListener(() =>
									{
										SetFocus();
									});
									MapController.Instance.AddObjectiveToQueue(this);
								}
							}
							else
							{
								gameObject.SetActive(false);
							}
						}
						else
						{
							// With neither condition record, the objective is shown as soon as the
							// level requirement is met.
							ObjectiveButtonObject.SetActive(true);
							MainObject.SetActive(false);
							if (!ObjectiveAvailableEventState.Achieved)
							{
								CurrentObjectiveEvent = ObjectiveAvailableEvent;
								ObjectiveButtonObject.GetComponent<Animator>().Play("Pulsate");
								DialogsController.Instance.EndDialogEvent.AddListener(() =>
								{
									SetFocus();
								});
								MapController.Instance.AddObjectiveToQueue(this);
							}
						}
					}
				}
				else
				{
					gameObject.SetActive(false);
				}
			}
			else
			{
				// For an achieved objective, the main object replaces the button unless the
				// blocking objective is achieved.
				if (unavailableWithId != null)
				{
					if (!unavailableWithId.Achieved)
					{
						ObjectiveButtonObject.SetActive(false);
						MainObject.SetActive(true);

						if (!ObjectiveAchievedEventState.Achieved)
						{
							// With a sprite on the main image, the queued event plays this
							// object's Appearance animation; otherwise ObjectiveAchievedEvent
							// itself is queued.
							if (MainObject.GetComponent<Image>().sprite != null)
							{
								CurrentObjectiveEvent = new UnityEvent();
								CurrentObjectiveEvent.AddListener(() =>
								{
									GetComponent<Animator>().Play("Appearance");
								});
							}
							else
							{
								CurrentObjectiveEvent = ObjectiveAchievedEvent;
							}
							MapController.Instance.AddObjectiveToQueue(this);
						}
					}
					else
					{
						gameObject.SetActive(false);
					}
				}
				else
				{
					ObjectiveButtonObject.SetActive(false);
					MainObject.SetActive(true);


					if (!ObjectiveAchievedEventState.Achieved)
					{
						// No sprite, or one named "Transparency Pixel", counts as having no artwork, so
						// the achieved event runs instead of Appearance.
						if (MainObject.GetComponent<Image>().sprite != null && MainObject.GetComponent<Image>().sprite.name != "Transparency Pixel")
						{
							CurrentObjectiveEvent = new UnityEvent();
							CurrentObjectiveEvent.AddListener(() =>
							{
								GetComponent<Animator>().Play("Appearance");
							});
						}
						else
						{
							CurrentObjectiveEvent = ObjectiveAchievedEvent;
						}
						MapController.Instance.AddObjectiveToQueue(this);
					}
				}
			}
		}

		/// <summary>
		/// The map is scrolled with the same clamp as MapLevel uses for the current level. All
		/// end-of-dialog listeners, including those other objectives added, are replaced by one
		/// that re-runs InitializeObjectives, so the map is re-evaluated and the queue advances
		/// when the dialog closes.
		/// </summary>
		public void SetFocus()
		{
			float y = MapController.Instance.ScrollRectMover.ScrollRectBasePosition.y;
			MapController.Instance.ScrollRectMover.ScrollRect.content.localPosition = new Vector3(0.0f, Mathf.Clamp(-transform.localPosition.y, -y, y));
			DialogsController.Instance.EndDialogEvent.RemoveAllListeners();
			DialogsController.Instance.EndDialogEvent.AddListener(() =>
			{
				MapController.Instance.InitializeObjectives();
			});
		}

		/// <summary>
		/// Stores the flag in the profile; once it is true, later Initialize calls no longer queue
		/// the available event.
		/// </summary>
		public void SetAvailableState(bool value)
		{
			ProfilesController.Instance.CurrentProfile.SetObjectiveAvailableEventStateWithId(Id, value);
		}

		/// <summary>
		/// Same as above for the achieved event, which Initialize checks before queuing its own
		/// event.
		/// </summary>
		public void SetAchivedState(bool value)
		{
			ProfilesController.Instance.CurrentProfile.SetObjectiveAchievedEventStateWithId(id, value);
		}

		public void RequestAchieve()
		{
			AudioController.Instance.PlaySound(AudioKey.Click1);

			// The description text comes from the key "objective_<Id>_description"; Id 3, for
			// example, gives "objective_3_description".
			ObjectiveWindow.Initialize(this, Localizator.GetText("objective_" +Id + "_description"));
		}

		/// <summary>
		/// Re-runs every objective's Initialize and then AvailableNextObjective, so profile changes
		/// appear on the map.
		/// </summary>
		public void ConfirmAchieve()
		{
			MapController.Instance.InitializeObjectives();
		}

		/// <summary>
		/// These two invoke the inspector events directly, without going through the queue or
		/// checking the profile flags.
		/// </summary>
		public void InvokeObjectiveAvailableEvent()
		{
			ObjectiveAvailableEvent.Invoke();
		}

		public void InvokeObjectiveAchievedEvent()
		{
			ObjectiveAchievedEvent.Invoke();
		}
	}
}
