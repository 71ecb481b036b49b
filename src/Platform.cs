/// <summary>
/// Four target platforms, valued 0 (Android) to 3 (WEB).
/// </summary>
public enum Platform
{
	Android,
	iOS,
	PC,
	WEB
}
