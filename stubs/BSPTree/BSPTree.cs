// Stands in for the BSPTree script (Unity wiki, global namespace): a search tree over a mesh collider's triangles; nothing here queries it.
using UnityEngine;

public class BSPTree : MonoBehaviour { }
