/*
 * Lists image orientations with fixed values from 0 to 8, where Unknown is 0.
 */
namespace Core.Services
{
    public enum ImageOrientation
    {
        Unknown = 0,
        UpNormal = 1,
        UpMirrored = 2,
        Bottom = 3,
        BottomMirrored = 4,
        Left = 5,
        Right = 6,
        RightMirrored = 7,
        LeftMirrored = 8
    }
}
