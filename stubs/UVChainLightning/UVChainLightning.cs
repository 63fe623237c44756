// Stands in for the UVChainLightning effect script (global namespace): a lightning line between two points; it keeps its ends and draws nothing.
using UnityEngine;

public class UVChainLightning : MonoBehaviour
{
    public Transform start;
    public Transform target;
}
