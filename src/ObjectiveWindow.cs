/*
 * Holds one MapObjective and its description. Initialize fills in the text and shows the window.
 * Confirm checks the current profile's currencies against each required Type and Quantity, then
 * spends them, sets the objective's Achieved, saves the profile and hides the window before
 * calling ConfirmAchieve.
 */
using UnityEngine;
using TMPro;

namespace Solitaire
{
    /// <summary>
    /// Asks to achieve an objective for its currencies.
    /// </summary>
    public class ObjectiveWindow : MonoBehaviour
    {
        [SerializeField]
        private MapObjective mapObjective;
        [SerializeField]
        private TMP_Text descriptionText;

        #region Getters & Setters

        public MapObjective MapObjective { get => mapObjective; set => mapObjective = value; }
        public TMP_Text DescriptionText { get => descriptionText; set => descriptionText = value; }

        #endregion

        public void Initialize(MapObjective objective, string description)
        {
            MapObjective = objective;
            DescriptionText.SetText(description);
            gameObject.SetActive(true);
        }

        /// <summary>
        /// With every currency held, spends them and achieves the objective; else nothing changes.
        /// </summary>
        public void Confirm()
        {
            Profile profile = ProfilesController.Instance.CurrentProfile;
            // This first pass only checks, so a cost that cannot be met leaves every quantity
            // unchanged; for example, needing 3 of type 2 while holding 1 returns here.
            for (int i = 0; i < MapObjective.CurrenciesToAchieved.Count; i++)
            {
                // GetCurrency adds a zero entry for a type the profile never held, so even a
                // Confirm that returns early can leave new entries in Currencies.
                if (profile.GetCurrency(MapObjective.CurrenciesToAchieved[i].Type).Quantity < MapObjective.CurrenciesToAchieved[i].Quantity)
                {
                    return;
                }
            }
            for (int i = 0; i < MapObjective.CurrenciesToAchieved.Count; i++)
            {
                profile.GetCurrency(MapObjective.CurrenciesToAchieved[i].Type).Quantity -= MapObjective.CurrenciesToAchieved[i].Quantity;
            }
            MapObjective.Objective.Achieved = true;
            ProfilesController.Instance.SaveProfilesData();
            gameObject.SetActive(false);
            MapObjective.ConfirmAchieve();
        }
    }
}
