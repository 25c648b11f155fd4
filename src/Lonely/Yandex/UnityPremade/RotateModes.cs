/*
 * Two enums: update timing for a rotation and its direction.
 */
namespace Lonely.Yandex.UnityPremade
{
    public enum RotateFrequencyMode
    {
        FRAME_UPDATE,
        LATE_FRAME_UPDATE
    }

    public enum RotateDirectionMode
    {
        REGULAR,
        INVERTED
    }
}
