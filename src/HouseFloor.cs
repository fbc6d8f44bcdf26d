/*
 * One storey, modeled as a vertical band of heights plus its rooms; House calls IsAtFloor to turn
 * a position into a floor number.
 */
using UnityEngine;

public class HouseFloor : MonoBehaviour
{
    [SerializeField]
    private int _floorNumber;

    [SerializeField]
    private float _floorHeight = 2f;
    [SerializeField]
    private float _groundHeight;

    [SerializeField]
    private HouseRoom[] _rooms;

    public HouseRoom[] rooms
    {
        get { return _rooms; }
    }

    public HouseRoom GetRandomRoom ()
    {
        // Range excludes the upper bound, so every room index can be picked; the array needs at
        // least one room.
        return _rooms[Random.Range(0, _rooms.Length)];
    }

    public bool IsAtFloor (Vector3 position)
    {
        // Both ends are inclusive; with ground 0 and height 2, y from 0 to 2 matches.
        return position.y >= _groundHeight && position.y <= _groundHeight + _floorHeight;
    }

    private void OnDrawGizmos ()
    {
        Vector3 c = new Vector3 (0f, _groundHeight + _floorHeight * 0.5f, 0f);

        Gizmos.DrawWireCube(c, new Vector3(1f, _floorHeight, 1f));
    }
}
