/*
 * On enable, sets the assigned camera's depth texture mode to Depth alone, replacing any other
 * flags.
 */
using UnityEngine;

public class testFX_CameraDepthTextureRender : MonoBehaviour
{
    [Header("Камера для которой нужно получить текстуру глубины")] public Camera _camera;

    private void OnEnable()
    {
        _camera.depthTextureMode = DepthTextureMode.Depth;
    }

}
