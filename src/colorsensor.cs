/*
 * Turns a one-pixel camera view into colour readings for a robot block. Start points the child
 * camera at a 1x1 render texture. Each frame the camera is rendered, the pixel is copied into a
 * temporary texture, and its channels are written into blockdata as whole percentages.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Security.Cryptography;

public class colorsensor : MonoBehaviour
{
    public robotBlock robotBlock;
    public RenderTexture renderTexture;
    public Color color;
    public Camera sensorcamera;
    // Start is called before the first frame update
    void Start()
    {
        robotBlock = GetComponent<robotBlock>();
        sensorcamera = transform.GetChild(0).gameObject.GetComponent<Camera>();
        renderTexture = new RenderTexture(1, 1, 0, RenderTextureFormat.ARGB32);
        renderTexture.Create();
        sensorcamera.targetTexture = renderTexture;
    }
    // Update is called once per frame
    void Update()
    {
        Texture2D texture2D = CreateTexture2D(renderTexture);
        color = texture2D.GetPixel(1, 1);
        // A texture is made each frame, so each is destroyed once read.
        Destroy(texture2D);
        // Brightness is the mean of the three channels: colour (0.2, 0.5, 0.8) gives 50, and r
        // becomes 20.
        robotBlock.blockdata["brightness"] = Mathf.Round((color.r + color.g + color.b) / 3 * 100).ToString();
        robotBlock.blockdata["r"] = Mathf.Round(color.r * 100).ToString();
        robotBlock.blockdata["g"] = Mathf.Round(color.g * 100).ToString();
        robotBlock.blockdata["b"] = Mathf.Round(color.b * 100).ToString();
    }
    private Texture2D CreateTexture2D(RenderTexture rt)
    {
        var texture2D = new Texture2D(rt.width, rt.height, TextureFormat.ARGB32, false);
        sensorcamera.targetTexture = rt;
        sensorcamera.Render();
        // ReadPixels copies from the active render texture, so rt must be made active before it.
        RenderTexture.active = rt;
        texture2D.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
        texture2D.Apply();
        sensorcamera.targetTexture = null;
        RenderTexture.active = null;

        return texture2D;
    }
}
