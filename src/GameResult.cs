/// <summary>
/// Holds both match results between scenes; a null Match1Result marks the first match.
/// </summary>
public class GameResult
{
    public MatchResult Match1Result;
    public MatchResult Match2Result;
}
