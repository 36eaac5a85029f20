// The game's kinds of haptic feedback.
namespace AlneNo.Vibrations
{
    public enum HapticTypes
    {
        Failure,
        LightImpact,
        MediumImpact
    }
}
