/// <summary>
/// Immutable record of one match: both players' scores and whether player one played The
/// Enterprise, all set once by the constructor.
/// </summary>
public class MatchResult
{
    public bool Player1WasTheEnterprise { get; }
    public int ScorePlayer1 { get; }
    public int ScorePlayer2 { get; }

    public MatchResult(bool player1WasTheEnterprise, int scorePlayer1, int scorePlayer2)
    {
        Player1WasTheEnterprise = player1WasTheEnterprise;
        ScorePlayer1 = scorePlayer1;
        ScorePlayer2 = scorePlayer2;
    }
}
