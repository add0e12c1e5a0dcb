/*
 * Post-processes the camera image through the Hidden/Scan shader, in edit mode too. Each frame it
 * passes intensity, color, size and a growing distance to that shader.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class ScanTest : MonoBehaviour
{
    [Range(0f, 1f)] public float intensity;

    private Material material;

    [Range(0f, 350f)] public float distance = 1f;

    public Color ScanColor = new Color(1f, 0f, 0f, 1f);

    [Range(0f, 1f)] public float size;

    public ScanTest()
    {
    }

    private void Awake()
    {
        this.material = new Material(Shader.Find("Hidden/Scan"));
    }

    private void OnDestroy()
    {
        DestroyImmediate(this.material);
    }

    private void OnRenderImage(RenderTexture source, RenderTexture dest)
    {
        // Distance grows by 100 per second and wraps to 1 after passing 335, so the scan repeats
        // about every 3.3 seconds.
        if ((double) this.distance > 335.0)
            this.distance = 1f;
        this.distance = this.distance + Time.deltaTime * 100f;
        this.material.SetFloat("_Intensity", this.intensity);
        this.material.SetFloat("_Distance", this.distance);
        this.material.SetColor("_ScanColor", this.ScanColor);
        this.material.SetFloat("_Size", this.size);
        Graphics.Blit(source, dest, this.material);
    }
}
