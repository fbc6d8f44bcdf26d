/*
 * Holds the character for one collectible letter; GetLetter returns the first character and throws
 * when the string is null or empty.
 */
using UnityEngine;

public class KickstarterLetter : MonoBehaviour
{
    [SerializeField]
    private string _letter = string.Empty;

    public char GetLetter ()
    {
        if (string.IsNullOrEmpty(_letter))
        {
            throw new MissingReferenceException("No string was allocated to this letter!");
        }

        return _letter[0];
    }
}
