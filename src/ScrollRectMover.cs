using UnityEngine;
using UnityEngine.UI;

namespace Solitaire
{
    /// <summary>
    /// The map's scroll view and the base position that bounds its content.
    /// </summary>
    public class ScrollRectMover : MonoBehaviour
    {
        [SerializeField]
        private ScrollRect scrollRect;
        [SerializeField]
        private Vector2 scrollRectBasePosition;

        #region Getters & Setters

        public ScrollRect ScrollRect { get => scrollRect; set => scrollRect = value; }
        public Vector2 ScrollRectBasePosition { get => scrollRectBasePosition; set => scrollRectBasePosition = value; }

        #endregion
    }
}
