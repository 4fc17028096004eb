/*
 * A MonoBehaviour whose Start method is empty, so attaching it adds no behaviour.
 */
using UnityEngine;

public class Heyzap : MonoBehaviour
{
    void Start ()
    {
    }
}
