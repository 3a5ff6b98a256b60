/*
 * Formats numbers for display, showing values of 10000 or more as whole ten-thousands followed by
 * A, e.g. 25000 becomes 2A.
 */
using UnityEngine;
using TMPro;
public class NumbersDisplayer : MonoBehaviour
{
    public static NumbersDisplayer Instance { get; private set; }


    private void Awake() => Instance = this;

    public string DisplayNumber(int number)
    {
        if (number >= 10000)
        {
            return (number / 10000).ToString() + "A";
        }

        return number.ToString();
    }
}
