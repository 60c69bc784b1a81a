/*
 * An empty MonoBehaviour that Game places on a persistent GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSCounter : MonoBehaviour
{
}
