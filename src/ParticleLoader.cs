/*
 * Points a particle system at a shared atlas material and configures it to show one tile.
 * SetTextureSheet picks the frame, SetStartColor tints the start color by the tile's color, and
 * SetDepth raises the material's render queue. Load runs these in that order on Start, but only
 * when a ParticleSystemRenderer exists and both an atlas and a tile config are found.
 */
using System;
using Common;
using UnityEngine;
using UnityEngine.UI;

public class ParticleLoader : MonoBehaviour
{
    public string TextureName;
    public string ShaderName;
    public int RenderQueue;

    public static void Initialize()
    {
    }

    void Start()
    {
        Load();
    }

    // interface for workaround
    void Load()
    {
        ParticleSystemRenderer renderer = GetComponent<ParticleSystemRenderer>();
        if (!renderer)
        {
            return;
        }

        ParticleAtlases.Atlas atlas = null;
        ParticleAtlases.TextureItem targetTextureConfig = null;
        if (atlas != null && targetTextureConfig != null)
        {
            ParticleSystem ps = GetComponent<ParticleSystem>();
            // The material is assigned first because SetStartColor and SetDepth both modify
            // renderer.sharedMaterial.
            renderer.sharedMaterial = atlas.Material;
            SetTextureSheet(ps, targetTextureConfig);
            SetStartColor(ps, renderer, targetTextureConfig.Color);
            SetDepth(renderer, targetTextureConfig);
        }
    }

    void SetTextureSheet(ParticleSystem ps, ParticleAtlases.TextureItem targetTextureConfig)
    {
        ParticleSystem.TextureSheetAnimationModule setting = ps.textureSheetAnimation;
        // Turns the tile index into a fraction of the whole sheet. Index 5 on a 4x2 sheet gives
        // 5/4/2 = 0.625, and 0.625 × 8 tiles selects tile 5.
        float index = targetTextureConfig.Index / (float)targetTextureConfig.NumTilesX / targetTextureConfig.NumTilesY;
        setting.enabled = true;
        setting.numTilesX = targetTextureConfig.NumTilesX;
        setting.numTilesY = targetTextureConfig.NumTilesY;
        setting.animation = ParticleSystemAnimationType.WholeSheet;
        setting.startFrame = new ParticleSystem.MinMaxCurve(0);
        setting.frameOverTime = new ParticleSystem.MinMaxCurve(index);
        // One cycle with a constant frame curve keeps every particle on the same tile for its
        // whole life.
        setting.cycleCount = 1;
    }

    // workaround code
    void SetStartColor(ParticleSystem ps, ParticleSystemRenderer renderer, Color matColor)
    {
        ParticleSystem.MainModule main = ps.main;

        // Color and TwoGradients modes are rebuilt from the single color value, and TwoColors
        // tints both ends. Gradient and random-color modes are left unchanged.
        switch (main.startColor.mode)
        {
            case ParticleSystemGradientMode.Color:
            case ParticleSystemGradientMode.TwoGradients:
                {
                    // Color multiplication is per channel, so a white tile color leaves the start
                    // color as it was.
                    Color color = main.startColor.color * matColor;
                    main.startColor = new ParticleSystem.MinMaxGradient(color);
                    break;
                }
            case ParticleSystemGradientMode.TwoColors:
                    {
                        Color color1 = main.startColor.colorMin * matColor;
                        Color color2 = main.startColor.colorMax * matColor;
                        main.startColor = new ParticleSystem.MinMaxGradient(color1, color2);
                        break;
                    }
            case ParticleSystemGradientMode.Gradient:
                break;
            case ParticleSystemGradientMode.RandomColor:
                break;
            default:
                Debug.LogError("Unknown mode: " + main.startColor.mode);
                break;
        }

        // was 0.5 before, but still white so use 0.5 alpha in material instead now
        renderer.sharedMaterial.SetColor("_TintColor", Color.white);
    }

    // workaround code
    void SetDepth(ParticleSystemRenderer renderer, ParticleAtlases.TextureItem targetTextureConfig)
    {
        // Prevent FX outside of the game scene. (But a forced draw FX (Always RenderQueue) gets rendered on top of BGUI)
        // Now we want them to be visible so set overdraw on to let them have a queue higher than BGUI.
        int depth = targetTextureConfig.Depth;
        // A depth of zero or less means no change, and the queue is only raised: depth 3100 on a
        // queue of 3000 gives 3100, while depth 2000 leaves it at 3000.
        if (depth > 0)
        {
            if (renderer.sharedMaterial.renderQueue < depth)
            {
                renderer.sharedMaterial.renderQueue = depth;
            }
        }
    }

    void SetRenderOrder(ParticleSystemRenderer renderer)
    {
        // Zero keeps the material's queue. Using renderer.material gives this renderer its own
        // material instance, so other users of the shared material are unaffected.
        if (RenderQueue != 0)
        {
            //从上面SetDepth函数看 就是能控制UI层级和渲染顺序
            renderer.material.renderQueue = RenderQueue;
        }
    }
}
