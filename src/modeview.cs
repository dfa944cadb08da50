/*
 * Each frame it rewrites the attached Text with instructions for player.mode (-1 run, 0 place, 1
 * settings, 2 program) and hides the explanations objects only in mode 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class modeview : MonoBehaviour
{
    Text modetext;
    public player player;
    public GameObject[] explanations;
    // Use this for initialization
    void Start()
    {

        modetext = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        //モードによって画面の変更
        if (player.mode == -1)
        {
            modetext.text = "ロボットが動くモード\n戻るにはesc→stop";
        }
        else if (player.mode == 0)
        {
            modetext.text = "設置モード\nマウスホイールでブロック変更\n右クリックで設置\n左クリックで破壊\n中クリックでブロックの設定";
        }
        else if (player.mode == 1)
        {
            modetext.text = "設定モード\nモーターなどのブロックをクリックすると左上にブロックの設定画面が出ます";
        }
        else if (player.mode == 2)
        {
            modetext.text = "プログラムモード\nドラッグで移動,右クリック&ドラッグでそれだけ移動";
        }

        // Mode values outside -1 to 2 keep whatever text was last set, and the explanations stay
        // visible for them.
        foreach (GameObject explanation in explanations)
        {
            explanation.SetActive(player.mode != 2);
        }
    }
}
