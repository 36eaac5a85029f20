namespace AlneNo.Vibrations
{
    /// <summary>
    /// Kinds of haptic feedback.
    /// </summary>
    public enum HapticTypes
    {
        Failure,
        LightImpact,
        MediumImpact
    }
}
