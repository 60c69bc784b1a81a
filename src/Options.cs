/// <summary>
/// Holds the graphics quality, High by default, and saves it as an int under one key. Setting the
/// property raises OptionsChangedEvent even when the value is unchanged. Deserialize writes the
/// field directly and raises nothing, passing the current value as Get's fallback.
/// </summary>
public class Options : IStorable
{
    public delegate void OptionsChangedEventHandler();

    public event OptionsChangedEventHandler OptionsChangedEvent;

    private const string GraphicsQualityKey = "GraphicsQuality";

    private GraphicsQuality _graphicsQuality = GraphicsQuality.High;

    public GraphicsQuality GraphicsQuality
    {
        get => _graphicsQuality;
        set
        {
            _graphicsQuality = value;
            OptionsChangedEvent?.Invoke();
        }
    }

    public DataContainer Serialize()
    {
        DataContainer data = new DataContainer();
        data.Set(GraphicsQualityKey, (int)_graphicsQuality);
        return data;
    }

    public void Deserialize(DataContainer data)
    {
        _graphicsQuality = (GraphicsQuality)data.Get(GraphicsQualityKey, (int)_graphicsQuality);
    }
}
