/*
 * The single axes X, Y and Z, and the pairs XY, YZ and XZ.
 */
using UnityEngine;

public enum TrackAxis
{
    X,
    Y,
    Z,
    XY,
    YZ,
    XZ
}
