/*
 * Tracks the active mission. missonchange loads its prefab from Resources under missons/, Update
 * shows the elapsed time while player.mode is -1, and clear records the finish. Best times are
 * stored in PlayerPrefs under the mission name, so missontextupdate and clear share that key. The
 * clear effect lives only until the player leaves mode -1.
 */
using UnityEngine;
using UnityEngine.UI;

public class misson : MonoBehaviour
{
    public string nowmission;
    public GameObject missionobj;

    public player player;
    public Text pausetext;
    public Text missiontime;

    public GameObject cleareffect;
    GameObject effect;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        missiontime.gameObject.SetActive(player.mode == -1);
        if (player.mode == -1)
        {

            // Once clearflag is set, clear has written the final time, so the text stops updating
            // and keeps the congratulation lines.
            if (player.clearflag == false)
            {
                missiontime.text = "経過時間:" + player.missontime.ToString("f3");
            }

        }
        else
        {
            if (effect != null)
            {
                Destroy(effect);
                effect = null;
            }
        }

    }
    public void missontextupdate()
    {

        pausetext.text = "ミッション名:" + nowmission + "\n";



        if (PlayerPrefs.HasKey(nowmission))
        {

            pausetext.text += "Highscore:" + PlayerPrefs.GetFloat(nowmission).ToString("f3") + "s";
        }
        else
        {
            pausetext.text += "未クリア";
        }
    }

    public void missonchange(string missonname)
    {
        if (missionobj != null)
        {
            Destroy(missionobj);
        }
        print("ミッションは" + missonname);
        nowmission = missonname;

        //ミッション設置
        GameObject missionprefab = (GameObject)Resources.Load("missons/" + missonname);
        // If no prefab exists at that path, no mission object is placed.
        if (missionprefab != null)
            missionobj = Instantiate(missionprefab, new Vector3(0, 0, 0), Quaternion.identity);
    }

    public void clear(Vector3 effectpos)
    {
        // The clearflag check lets clear act once per run even if GOAL calls it again.
        if (player.mode == -1 && player.clearflag == false)
        {

            print("clear");

            player.clearflag = true;
            print("クリア済み「");
            missiontime.text = "経過時間:" + player.missontime.ToString("f3");

            effect = Instantiate(cleareffect, effectpos, Quaternion.identity);
            effect.transform.Rotate(-90, 0, 0);

            if (PlayerPrefs.HasKey(nowmission) == false)
            {
                missiontime.text += "\n初クリアおめでとう!,escでメニュー";
                PlayerPrefs.SetFloat(nowmission, player.missontime);
            }
            else
            {
                missiontime.text += "\nクリアおめでとう!,escでメニュー";

                // A lower time wins: for example, a stored 12.500 and a new 10.250 save 10.250 and
                // report a 2.250 second improvement.
                if (player.missontime < PlayerPrefs.GetFloat(nowmission))
                {
                    string floatdif = (PlayerPrefs.GetFloat(nowmission) - player.missontime).ToString("f3");
                    missiontime.text += "\nハイスコアを" + floatdif + "秒更新";
                    print("更新");
                    PlayerPrefs.SetFloat(nowmission, player.missontime);
                }


            }
        }
    }
}
