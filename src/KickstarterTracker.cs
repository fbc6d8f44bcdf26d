/*
 * Records which positions of the word have been found. Each pickup marks the first position still
 * unfound that holds that character, so a repeated letter must be collected once for each time it
 * appears. The comparison is case-sensitive, and characters not in the word are ignored.
 */
using UnityEngine;

public class KickstarterTracker : MonoBehaviour
{
    /// <summary>
    /// This count must equal the word's length, because the indexes returned by IndexOf index
    /// _letters directly.
    /// </summary>
    public const int KICKSTARTER_COUNT = 11;
    public const string KICKSTARTER = "KICKSTARTER";

    private bool[] _letters = new bool[KICKSTARTER_COUNT];

    public bool allFound
    {
        get
        {
            for (int i = 0; i < _letters.Length; ++i)
            {
                if (!_letters[i])
                {
                    return false;
                }
            }

            return true;
        }
    }

    private void UpdateLetter(char letter)
    {
        string str = new string(letter, 1);

        if (KICKSTARTER.Contains(str))
        {
            int startIndex = 0;

            int index = KICKSTARTER.IndexOf(str, startIndex);
            // In the word, K appears at positions 0 and 3: the first K marks 0, the second marks
            // 3, and a third changes nothing.
            while (index != -1)
            {
                if (!_letters[index])
                {
                    _letters[index] = true;
                    Debug.Log("Found Letter: " + letter);
                    break;
                }

                startIndex = index + 1;
                index = KICKSTARTER.IndexOf(str, startIndex);
            }
        }
    }

    public void Pickup (KickstarterLetter letter)
    {
        UpdateLetter(letter.GetLetter());
    }
}
