/*
 * Changes a teddy bear's look by recolouring two of its renderer's materials and swapping an
 * attached kit object. The security and thief methods recolour and attach their kit; the polar
 * method only recolours. Each one then records the new state and raises OnChanged with the kit the
 * bear had before.
 */
using UnityEngine;

public delegate void TeddyHandler(TeddyBear sender, TeddyBear.Kit kit);

public class TeddyBear : MonoBehaviour {

	public enum Kit {
		Normal, PolarBear,
		SecurityBear, ThiefBear,
	}

	[SerializeField] private Renderer _renderer = default(Renderer);
	[SerializeField] private GameObject _securityKitPrefab = default(GameObject);
	[SerializeField] private GameObject _thiefKitPrefab = default(GameObject);

	[SerializeField] private Color _polarColor = Color.white;
	[SerializeField] private Color _polarBellyColor = new Color (0.372f, 0.9f, 0.9f);
	[SerializeField] public Color _thiefColor = Color.green;
	[SerializeField] private Color _thiefBellyColor = Color.green;
	[SerializeField] private Color _securityColor = Color.white;
	[SerializeField] private Color _securityBellyColor = Color.grey;

	[SerializeField] private int _mainMaterialIndex = 2;
	[SerializeField] private int _bellyMaterialIndex = 3;

	private GameObject _kitInstance = null;

	private Kit _state = default(Kit);

	#region Events handling
	public event TeddyHandler OnChanged;
	#endregion

	public bool isPolarBear { get { return _state == Kit.PolarBear; } }
	public bool isSecurityBear { get { return _state == Kit.SecurityBear; } }
	public bool isThiefBear { get { return _state == Kit.ThiefBear; } }

	void SetBearColor(Color main, Color belly) {
		// Renderer.materials hands back this renderer's own material array, so it is edited and
		// then assigned back. With the default indices 2 and 3, the renderer needs at least four
		// materials.
		Material[] materials = _renderer.materials;
		materials[_mainMaterialIndex].color = main;
		materials[_bellyMaterialIndex].color = belly;
		_renderer.materials = materials;
	}

	/// <summary>
	/// Any earlier kit is destroyed first, so at most one is attached; a null prefab only removes
	/// the old one. The new kit sits at the bear's origin with no local rotation.
	/// </summary>
	void AttachKit(GameObject prefab) {
		if( _kitInstance ) {
			Destroy(_kitInstance);
			_kitInstance = null;
		}
		if( !prefab ) {
			return;
		}
		_kitInstance = Instantiate(prefab) as GameObject;
		Transform trans = _kitInstance.transform;
		trans.parent = this.transform;
		trans.localPosition = Vector3.zero;
		trans.localRotation = Quaternion.identity;
	}

	public void DoSecurityBear() {
		SetBearColor(_securityColor, _securityBellyColor);
		AttachKit(_securityKitPrefab);
		Kit old = _state;
		_state = Kit.SecurityBear;
		if( OnChanged != null ) {
			OnChanged(this, old);
		}
	}

	public void DoThiefBear() {
		SetBearColor(_thiefColor, _thiefBellyColor);
		AttachKit(_thiefKitPrefab);
		Kit old = _state;
		_state = Kit.ThiefBear;
		if( OnChanged != null ) {
			OnChanged(this, old);
		}

	}

	public void DoPolarBear() {
		// No kit is attached or removed here, so a kit from an earlier change stays on.
		SetBearColor(_polarColor, _polarBellyColor);
		Kit old = _state;
		_state = Kit.PolarBear;
		if( OnChanged != null ) {
			OnChanged(this, old);
		}
	}
}
