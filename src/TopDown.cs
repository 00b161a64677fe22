/*
 * Renders a camera into a texture of screen width and a set height, shown in a RawImage.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopDown : MonoBehaviour
{
    public Camera cam;
    public RawImage display;
    RenderTexture rt;
    public int height;
    // Use this for initialization
    void Start()
    {
        rt = new RenderTexture(Screen.width, height, 0);
        rt.Create();
        cam.targetTexture = rt;
        display.texture = rt;
    }

    // Update is called once per frame
    void Update()
    {
        // Each frame the texture is destroyed and rebuilt, so its width follows the current screen
        // width, and both camera and image get the new one.
        Destroy(rt);
        rt = new RenderTexture(Screen.width, height, 0);
        rt.Create();
        cam.targetTexture = rt;
        display.texture = rt;
    }
}
