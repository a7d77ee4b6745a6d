/// <summary>
/// The side a panel slides in from; none shakes it in place instead.
/// </summary>
public enum SlideAnimation {
	none,
	top,
	down,
	left,
	right
}
