using System.Collections.Generic;

/// <summary>
/// The nodes of a route, start first, as a path search fills it.
/// </summary>
public class AIPath : List<AINode> {
}
