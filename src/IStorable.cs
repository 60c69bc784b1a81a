/// <summary>
/// Contract for objects that save themselves to a DataContainer and restore themselves from one.
/// </summary>
public interface IStorable
{
    DataContainer Serialize();
    void Deserialize(DataContainer data);
}
