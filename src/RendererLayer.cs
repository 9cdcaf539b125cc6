/*
 * An empty component that declares no fields and no methods.
 */
using UnityEngine;

public class RendererLayer : MonoBehaviour
{
}
