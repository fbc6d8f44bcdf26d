/// <summary>
/// The data an AI state works on for one controller (see AISystem.Store).
/// </summary>
public interface IAIData {
}
