namespace LibNoise
{
    /// <summary>
    /// Defines the various noise quality settings when generating noise with
    /// a @link NoiseGenerator NoiseGenerator@endlink.
    /// </summary>
    /// <remarks>
    /// Noise quality determines how smooth and "nice" the noise appears to
    /// be.  Higher settings create noise that appears smoother but are much
    /// more expensive.
    /// </remarks>
    public enum QualityMode
    {
        /// <summary>
        /// Low quality noise.
        /// </summary>
        Low,
        /// <summary>
        /// Medium quality noise.
        /// </summary>
        Medium,
        /// <summary>
        /// High quality noise.
        /// </summary>
        High
    }
}
