/// <summary>
/// Enum that names three web distribution targets.
/// </summary>
public enum WebDistribution {
	Newgrounds,
	Kongregate,
	GameJolt
}
