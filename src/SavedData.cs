using UnityEngine;
using System.Collections.Generic;
using System;


/// <summary>
/// Saved data storage.
/// </summary>
public class SavedData
{
    private string _header;
    private Dictionary<string, string> _values = new Dictionary<string, string>();

    public SavedData(string header)
    {
        _header = header;
    }

    public string header
    {
        get { return _header; }
    }


    ~SavedData()
    {
        _header = null;
        _values.Clear();
        _values = null;
    }


    public string this[string name]
    {
        get { return _values[name]; }
    }


    /// <summary>
    /// Sets a value for a specified key.
    /// </summary>
    private void Set(string name, string value)
    {
        // Adds or overwrites, so a repeated key keeps the last value.
        if(!_values.ContainsKey(name))
            _values.Add(name, value);
        else
            _values[name] = value;
    }


    public void SetInt(string name, int value)
    {
        Set(name, value.ToString());
    }

    public int GetInt(string name)
    {
        return GetInt(name, 0);
    }

    public int GetInt(string name, int defaultValue)
    {
        if(!_values.ContainsKey(name))
            return defaultValue;

        // Throws if the stored text is not an integer.
        return System.Convert.ToInt32(_values[name]);
    }

    public void SetFloat(string name, float value)
    {
        // Formats with the current culture; the matching ToSingle parse reads it back only under
        // the same culture.
        Set(name, value.ToString());
    }

    public float GetFloat(string name)
    {
        return GetFloat(name, 0.0f);
    }

    public float GetFloat(string name, float defaultValue)
    {
        if(!_values.ContainsKey(name))
            return defaultValue;

        return System.Convert.ToSingle(_values[name]);
    }


    /// <summary>
    /// Load the specified saved data from a string. Uses ;(semi-colon) fields and =(equals) fields.
    /// </summary>
    /// <param name="data">Data.</param>
    public static SavedData LoadFrom(string data, string header)
    {
        // Strips the header by length without checking that data starts with it, and throws if
        // data is shorter than the header.
        string[] fields = data.Substring(header.Length, data.Length - header.Length).Split(';');
        SavedData savedData = new SavedData(header);

        char[] sep = new char[1] { '=' };
        Debug.Log("Load From: " + data);
        for(int i = 0; i < fields.Length; ++i)
        {
            // Splits on every '=', so anything after a second '=' in a field is dropped; fields
            // with no '=' are skipped.
            string[] value = fields[i].Split(sep);
            if(value.Length < 2)
                continue;
            savedData.Set(value[0], value[1]);
        }

        return savedData;
    }

    /// <summary>
    /// Returns a <see cref="System.String"/> that represents the current <see cref="SavedData"/>.
    /// </summary>
    /// <returns>A <see cref="System.String"/> that represents the current <see cref="SavedData"/>.</returns>
    public override string ToString()
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();

        // Output looks like header "a=1;b=2", with the header directly followed by the first field
        // and no trailing semicolon.
        builder.Append(_header);
        foreach(string key in _values.Keys)
        {
            builder.AppendFormat("{0}={1};", key, _values[key]);
        }
        //Remove last ;
        if(_values.Count > 0)
            builder.Length--;
        return builder.ToString();
    }
}
