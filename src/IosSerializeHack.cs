/*
 * Unity component whose Awake runs on load but does nothing.
 */
using UnityEngine;

public class IosSerializeHack : MonoBehaviour
{
    private void Awake()
    {
    }
}
