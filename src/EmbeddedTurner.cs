using UnityEngine;

/// <summary>
/// The turn motor that FPSController embeds: each Update it turns the character about the up axis
/// by inputTurn degrees, which the input component sets every frame.
/// </summary>
[System.Serializable]
public class EmbeddedTurner
{
	private Transform _transform;
	private float _inputTurn;

	public float inputTurn
	{
		get { return _inputTurn; }
		set { _inputTurn = value; }
	}

	public void Initialize(GameObject go)
	{
		_transform = go.transform;
	}

	public void Update()
	{
		if(_transform && _inputTurn != 0.0f)
			_transform.Rotate(0.0f, _inputTurn, 0.0f);
	}
}
