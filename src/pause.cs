/*
 * Handles the pause menu. start toggles between editing and run mode -1: it snapshots the build
 * with save.savestart before a run, and on stop it destroys the runtime objects and restores that
 * snapshot with loadstart. The save and exit buttons work only in placement mode 0. Returning to
 * the title uses a one-shot sceneLoaded handler that aims the title camera at the stage named
 * after the current mission.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class pause : MonoBehaviour
{

    save save;
    public player player;
    public Text startbuttontext;
    public Button savebutton;
    public Button exitbutton;
    void Start()
    {
        save = GameObject.Find("EventSystem").GetComponent<save>();

        // The handler is subscribed here and removed inside titlecameraset after the first load,
        // so it runs for the next scene load only.
        SceneManager.sceneLoaded += titlecameraset;

        config.SetActive(false);
    }
    void Update()
    {
        savebutton.interactable = player.mode == 0;
        exitbutton.interactable = player.mode == 0;

    }

    [TextArea(20, 200)]
    public string tmpdata = "";

    public misson misson;

    public createframe createframe;

    public InputField dataTextPreview;
    public void robotTextPreview()
    {

        // The preview is left unchanged while running.
        if (player.mode == -1)
            return;

        print("更新");
        dataTextPreview.text = save.allsave();
    }

    public void start()
    {
        Cursor.lockState = CursorLockMode.Locked;//マウスを中に。

        player.clearflag = false;

        print(player.mode);

        // Modes 0 to 2 start a run, and the camera mode chosen depends on which editing mode was
        // active.
        if (player.mode >= 0)//モードスタート(start)
        {
            startbuttontext.text = "stop";
            print("start");
            print("動作モードに移行");
            createframe.up = true;
            if (player.mode == 0 || player.mode == 1)
                player.cameramode = "player";
            else if (player.mode == 2)
                player.cameramode = "program";
            player.mode = -1;
            player.clearflag = false;


            print("今のモード" + player.mode);
            player.stop();

            // tmpdata keeps the pre-run snapshot until the stop branch passes it to loadstart.
            tmpdata = save.savestart();

            // Invoke delays conversion by half a second, so it runs after the rest of this method.
            GetComponent<conversionRobot>().Invoke("convart", 0.5f);
            player.missontime = 0;
            GameObject.Find("start").GetComponent<startblock>().start();

            variables.variable = new Dictionary<string, float>();

        }
        else if (player.mode == -1)//モードストップ(_-1)
        {
            print("stopします...");
            createframe.up = false;
            startbuttontext.text = "start";

            player.mode = 0;
            player.stop();

            // Runtime objects tagged robotblock, part and exection are removed before the saved
            // build is loaded back.
            GameObject[] allrobotblock = GameObject.FindGameObjectsWithTag("robotblock");
            foreach (GameObject obj in allrobotblock)
            {
                Destroy(obj);
            }
            GameObject[] parts = GameObject.FindGameObjectsWithTag("part");
            foreach (GameObject obj in parts)
            {
                Destroy(obj);
            }
            GameObject[] execs = GameObject.FindGameObjectsWithTag("exection");
            foreach (GameObject obj in execs)
            {
                Destroy(obj);
            }

            save.loadstart(tmpdata);//セーブしたデータを戻す。
            print("元に戻しました");

        }




    }

    public void gototitle()
    {

        SceneManager.LoadScene("title");

    }
    public GameObject config;
    public void configopen()
    {
        config.SetActive(true);
        config.GetComponent<config>().Invoke("setfield", 0.1f);
    }
    void titlecameraset(Scene next, LoadSceneMode mode)
    {

        if (SceneManager.GetActiveScene().name == "title")
        {
            titlecamera cam = Camera.main.GetComponent<titlecamera>();

            cam.target_y = 10;
            cam.y = cam.target_y;


            GameObject[] stages = GameObject.FindGameObjectsWithTag("stages");
            foreach (GameObject stage in stages)
            {
                // Stages are matched by GameObject name against the mission name, so the camera
                // starts centered on that stage.
                if (stage.name == misson.nowmission)
                {

                    cam.target = stage.transform.position.x;
                    cam.x = cam.target;

                }

            }
        }
        SceneManager.sceneLoaded -= titlecameraset;
    }
}
