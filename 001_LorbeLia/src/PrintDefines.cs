/*
 * In Start, builds a StringBuilder holding two platform define names.
 */
using System.Text;
using UnityEngine;

public class PrintDefines : MonoBehaviour
{
    void Start()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("UNITY_ANDROID ");
        sb.Append("SPLIT_BINARY ");
    }
}
