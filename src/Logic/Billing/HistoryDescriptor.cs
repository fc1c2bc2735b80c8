namespace Snooker_Manager_POS.Logic.Billing;

/// <summary>
/// Stable, mode-agnostic description of the game portion of a billing history record.
/// </summary>
public readonly struct HistoryDescriptor
{
    public string GameType { get; }
    public int FramesPlayed { get; }

    /// <summary>
    /// No values are checked. An empty game type and any frame count are stored as given.
    /// </summary>
    public HistoryDescriptor(string gameType, int framesPlayed)
    {
        GameType = gameType;
        FramesPlayed = framesPlayed;
    }
}
