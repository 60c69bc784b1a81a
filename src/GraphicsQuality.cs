/// <summary>
/// Each value is the QualitySettings level it selects.
/// </summary>
public enum GraphicsQuality {
	Low,
	Medium,
	High,
}
