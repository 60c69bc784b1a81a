/// <summary>
/// Storable game state that records which side won, either Daddy or Enterprise.
/// </summary>
public class GameState : IStorable
{
    public enum EWinningSide
    {
        Daddy,
        Enterprise
    }

    public EWinningSide WinningSide { get; set; }

    public DataContainer Serialize()
    {
        DataContainer data = new DataContainer();

        return data;
    }

    public void Deserialize(DataContainer data)
    { 
    }
}
