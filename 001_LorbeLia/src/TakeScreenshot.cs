/*
 * Declares a supersize factor, a mask name and a counter, without methods.
 */
using UnityEngine;

public class TakeScreenshot : MonoBehaviour
{
    [SerializeField] private int superSize;

    private int screenshotCount;

    [SerializeField]
    private string maskToHide;

}
