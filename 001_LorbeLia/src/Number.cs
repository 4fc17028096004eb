/*
 * Shows a single digit by activating only the list entry at that index and deactivating all the
 * others.
 */
using UnityEngine;
using System.Collections.Generic;

public class Number : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> numbers;

    public void Show(int integer)
    {
        // Values outside 0 to 9 are clamped, so 12 shows entry 9 and -3 shows entry 0.
        integer = Mathf.Clamp(integer, 0, 9);
        for (int current = 0; current < numbers.Count; current++)
        {
            GameObject number = numbers[current];
            number.SetActive(current == integer);
        }
    }
}
