/*
 * Keeps a gameplay level and a background sprite in static properties, so they outlive scene loads
 * and are reachable without an instance.
 */
using UnityEngine;

namespace Solitaire {
    public class Buffer
    {
        private static GameplayLevel currentLevel;
        private static Sprite currentSpriteBackground;

        #region Getters & Setters

        public static GameplayLevel CurrentLevel { get => currentLevel; set => currentLevel = value; }
        public static Sprite CurrentSpriteBackground { get => currentSpriteBackground; set => currentSpriteBackground = value; }

        #endregion
    }
}
