/*
 * Holds a build's version parts (a prefix string, major, minor and sub numbers, and a suffix
 * string) as inspector-serialized fields behind read/write properties; the class formats and
 * compares none of them itself.
 */
using UnityEngine;

public class BuildVersionInfo : MonoBehaviour {
	[SerializeField]
	private string _preString;
	[SerializeField]
	private int _major;
	[SerializeField]
	private int _minor;
	[SerializeField]
	private int _sub;
	[SerializeField]
	private string _postString;

	public string preString { 
		get { return _preString; } 
		set { _preString = value; }
	}
	public int major { 
		get { return _major; } 
		set { _major = value; }
	}
	public int minor { 
		get { return _minor; } 
		set { _minor = value; }
	}
	public int sub { 
		get { return _sub; } 
		set { _sub = value; }
	}
	public string postString { 
		get { return _postString; } 
		set { _postString = value; }
	}
	
	void Start () {
	}
	
	void Update () {
	}
}
