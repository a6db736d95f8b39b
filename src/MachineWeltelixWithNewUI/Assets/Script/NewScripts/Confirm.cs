/*
 * Wraps a UILabel as a hint string; with no label assigned, reads return null and writes are
 * ignored.
 */
using UnityEngine;

public class Confirm : MonoBehaviour
{
    public UILabel hintLabel;

    public string hint
    {
        get
        {
            if (hintLabel == null)
            {
                return null;
            }

            return hintLabel.text;
        }

        set
        {
            if (hintLabel == null)
            {
                return;
            }

            hintLabel.text = value;
        }
    }
}
