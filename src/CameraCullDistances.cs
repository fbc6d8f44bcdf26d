/*
 * At Start, copies the camera's per-layer cull distances, writes each named layer's far distance
 * into its slot, and assigns the array back. Entries that are null, have an empty name, or name a
 * layer that resolves outside 0 to 31 are skipped.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Camera))]
public class CameraCullDistances : MonoBehaviour
{
	private Camera _camera;
	public List<Layer> _Layers = new List<Layer>();

	[System.Serializable]
	public class Layer
	{
		public string _LayerName;
		public float _FarDistance = 100.0f;
	}

	private void Awake()
	{
		_camera = camera;
	}

	private void Start()
	{
		float[] distances = _camera.layerCullDistances.Clone() as float[];
		print("Distance Length:" + distances.Length);
		int layerIndex = 0;
		foreach(Layer layer in _Layers)
		{
			if(layer == null || string.IsNullOrEmpty(layer._LayerName))
			{
				continue;
			}
			layerIndex = LayerMask.NameToLayer(layer._LayerName);
			if(layerIndex < 0 || layerIndex >= 32)
			{ continue; }
			distances[layerIndex] = layer._FarDistance;
		}
		// The edited copy has no effect until it is assigned back.
		_camera.layerCullDistances = distances;
	}
}
