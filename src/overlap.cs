using UnityEngine;

public class overlap : MonoBehaviour
{

    public bool isoverlap;
    int overlaps;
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
            myrenderer.material.color = new Color32(255, 150, 150, 150);
        }
        else
        {
            myrenderer.material.color = new Color32(255, 255, 255, 150);
        }
    }

    void OnCollisionEnter()
    {
        // Each contact is counted, so leaving one of two keeps the flag while the other touches.
        overlaps++;
        isoverlap = true;
        print("enter" + name);
    }

    void OnCollisionExit()
    {
        overlaps--;
        isoverlap = overlaps > 0;
        print("exit");
    }
}
