/// <summary>
/// Value of GameManager.WorldOrientation: Flipped while the world is flipped, otherwise Normal.
/// </summary>
public enum Orientation {
	Normal,
	Flipped
}
