/*
 * Interfaces for saving and loading named content values: a saver writes through a ContentWriter
 * and reports whether it has data to save, a loader is handed a ContentReader.Group, and a reader
 * returns typed values by name.
 */
using UnityEngine;

#region IContentLoader
public interface IContentLoader{
	void Load( ContentReader.Group grp );
}
#endregion

#region IContentSaver
public interface IContentSaver
{
	bool willSaveData { get; } 
	void Save( ContentWriter writer );
}
#endregion

#region IContentReader
/// <summary>
/// Each read takes a key name and a fallback of the same type; ReadFilepath takes only the name.
/// </summary>
public interface IContentReader {
	/**
	 * Read Values
	 * */
	bool   ReadBoolean	( string name, bool defaultValue );
	float  ReadFloat  	( string name, float defaultValue );
	int    ReadInt	 	( string name, int defaultValue );
	string ReadString 	( string name, string defaultValue );
	Color  ReadColor  	( string name, Color defaultValue );
	Vector2 ReadVec2  	( string name, Vector2 defaultValue );
	Vector3 ReadVec3  	( string name, Vector3 defaultValue );
	Quaternion ReadQuaternion ( string name, Quaternion defaultValue );
	Rect ReadRect( string name, Rect defaultValue );
	string ReadFilepath( string name );
}
#endregion

#region IContentData
/// <summary>
/// Content data joins saving and loading and adds a guid string.
/// </summary>
public interface IContentData : IContentSaver, IContentLoader {
	string guid { get; }
}
#endregion
