using UnityEngine;

public delegate void UIElementHandler (UIElement element);

/// <summary>
/// A widget of the screen's interface.
/// </summary>
public class UIElement : MonoBehaviour
{
}
