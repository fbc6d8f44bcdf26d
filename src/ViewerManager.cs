using UnityEngine;

public delegate void ViewerHandler(TrophyViewer viewer);
