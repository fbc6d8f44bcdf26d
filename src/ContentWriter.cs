/// <summary>
/// What an IContentSaver writes its content into. Only its type is named by the game.
/// </summary>
public class ContentWriter
{
}
