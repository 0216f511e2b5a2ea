namespace Solitaire
{
    /// <summary>
    /// Names of the scenes that the scripts load.
    /// </summary>
    public static class Scenes
    {
        public const string Title = "Title";
        public const string Gameplay = "Gameplay";
        public const string Minigame = "Minigame";
    }
}
