/// <summary>
/// Where on screen a requested banner sits, passed to requestBanner.
/// </summary>
public enum BannerPosition
{
    Top,
    Bottom,
    Center,
    BottomLeft,
    BottomRight,
    TopLeft,
    TopRight
}
