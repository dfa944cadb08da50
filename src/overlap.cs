using UnityEngine;

public class overlap : MonoBehaviour
{

    public bool isoverlap;
    Renderer myrenderer;

    void Start()
    {
        myrenderer = GetComponent<Renderer>();
    }

    void Update()
    {
        if (isoverlap)
        {
            // Overlap shows as a translucent red tint, otherwise translucent white.
            myrenderer.material.color = (Color)new Color32(255, 150, 150, 150);
        }
        else
        {
            myrenderer.material.color = (Color)new Color32(255, 255, 255, 150);
        }
    }

    void OnCollisionEnter()
    {
        // A single flag, so leaving one of two overlapping contacts clears it while the other
        // still touches.
        isoverlap = true;
        print("enter" + name);
    }

    void OnCollisionExit()
    {
        isoverlap = false;
        print("exit");
    }
}
