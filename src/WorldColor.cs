/// <summary>
/// Value of GameManager.WorldColor: White while flipped, otherwise Black; picks the marker pool.
/// </summary>
public enum WorldColor {
	Black,
	White
}
