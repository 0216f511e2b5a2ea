using System.Collections.Generic;
using UnityEngine;

namespace Solitaire
{
    /// <summary>
    /// A level's data, read by XmlSerializer from Resources/Levels/&lt;Id&gt;.
    /// </summary>
    [System.Serializable]
    public class GameplayLevel
    {
        [SerializeField]
        private List<int> resourcesIDInLevel = new List<int>();

        #region Getters & Setters

        public List<int> ResourcesIDInLevel { get => resourcesIDInLevel; set => resourcesIDInLevel = value; }

        #endregion
    }
}
