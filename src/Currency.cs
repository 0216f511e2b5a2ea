using UnityEngine;

namespace Solitaire
{
    /// <summary>
    /// An amount of one currency, by its type id.
    /// </summary>
    [System.Serializable]
    public class Currency
    {
        [SerializeField]
        private int type;
        [SerializeField]
        private int quantity;

        #region Getters & Setters

        public int Type { get => type; set => type = value; }
        public int Quantity { get => quantity; set => quantity = value; }

        #endregion
    }
}
