using UnityEngine;

public delegate void UIElementHandler (UIElement element);
