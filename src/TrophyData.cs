namespace Solitaire
{
    /// <summary>
    /// A trophy's settings in Game.TrophiesData; trophies are not part of these scripts.
    /// </summary>
    [System.Serializable]
    public class TrophyData
    {
    }
}
