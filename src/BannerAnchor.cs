/// <summary>
/// Where an in-house ad banner is placed on the screen.
/// </summary>
public enum BannerAnchor {
	BottomLeft,
	BottomCenter,
	BottomRight,
	TopLeft,
	TopCenter,
	TopRight
}
