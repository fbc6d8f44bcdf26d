/// <summary>
/// Saved content read back, one Group per IContentLoader. Only the types are named by the game.
/// </summary>
public class ContentReader
{
	public class Group
	{
	}
}
