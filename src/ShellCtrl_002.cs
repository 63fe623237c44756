/*
 * Builds layered shells at Start by cloning Target LayerCount times, each clone with its own
 * material from the given shader. Each layer receives a growing offset, a growing layer fraction,
 * the shared noise map and colours, and an offset vector scaled by the square of that fraction.
 */
using UnityEngine;

public class ShellCtrl_002 : MonoBehaviour {

    public Texture NoiseMap;
    public int LayerCount;
    public float LayerLength;

    public GameObject Target;
    public Shader shader;

    public Color FurColor = Color.blue;
    public Vector3 FurOffset = new Vector3(0.0f, -0.3f, 0.0f);
    public Color FurRootColor = Color.white;

    void Start()
    {
        CreateLayer();
    }

    private void CreateLayer()
    {
        // With LayerCount 4 and LayerLength 0.2, the interval is 0.05 and the fraction step is
        // 0.25. Layer 2 then gets _LayerOffset 0.1, _LayerA 0.5 and FurOffset times 0.25. When
        // LayerCount is 0, no layers are made.
        float shellInterval = LayerLength * 1.0f / LayerCount;
        float shelllength = 1.0f / LayerCount;

        for (int i = 0; i < LayerCount; i++)
        {
            GameObject shell = Instantiate(Target, Target.transform.position, Target.transform.rotation);
            Material mat = new Material(shader);
            mat.SetFloat("_LayerOffset", i * shellInterval);
            mat.SetFloat("_LayerA", i * shelllength);

            mat.SetTexture("_NoiseMap", NoiseMap);
            mat.SetColor("_FurColor", FurColor);
            mat.SetVector("_FurOffset", FurOffset * Mathf.Pow((i * shelllength), 2 ));
            mat.SetColor("_FurRootColor", FurRootColor);


            // Each outer layer gets a higher render queue, 3200 plus its index, so layers draw
            // from inside to outside.
            mat.renderQueue = 3200 + i;
            shell.GetComponent<Renderer>().sharedMaterial = mat;
        }
    }
}
