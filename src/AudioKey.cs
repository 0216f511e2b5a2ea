namespace Solitaire
{
    /// <summary>
    /// Keys of the music tracks and sounds that AudioController plays.
    /// </summary>
    public enum AudioKey
    {
        TitleTrack,
        GameplayTrack1,
        GameplayTrack2,
        GameplayTrack3,
        GameplayTrack4,
        Click1,
        Click2,
        Click3,
        LevelComplete,
        Gameover
    }
}
