using UnityEngine;

public class UVAnimation : MonoBehaviour {
    /// <summary>
    /// Index into the renderer's material array; Awake throws if it is out of range.
    /// </summary>
    public int emojiMaterialIndex = 1;
    Material material;
	// Use this for initialization
	void Awake () 
	{
        // materials returns per-renderer instances, so the offset does not affect other renderers
        // sharing the material.
        material = gameObject.GetComponent<SkinnedMeshRenderer>().materials[emojiMaterialIndex];
	}

    public Vector2 offset;
	// Update is called once per frame
	void Update () 
	{
        // Reapplied every frame, so offset can be changed from animation or other scripts.
        material.mainTextureOffset = offset;
	}
}
