/*
 * Runs a step-by-step tutorial. say sets a new message, and FixedUpdate types it one character
 * every 5 fixed steps while flipping the robot image, then counts down wait. Update moves to the
 * next step only once the message is fully shown and wait has dropped below zero. Each step's
 * check looks at the player's mode and item, placed blocks, or the program blocks hanging from
 * start. The last step reports a clear to the mission at the origin.
 */
using UnityEngine;
using UnityEngine.UI;

public class tutorial : MonoBehaviour
{
    public Text textobj;//text
    public string text;//実際のtext
    /// <summary>
    /// Fixed-step counter that sets both the image flips and the typing pace.
    /// </summary>
    private int count;
    public int step;//工程表
    public float wait;
    private player player;
    public RawImage robotimage;
    public Texture2D[] robotimages;

    // Start is called before the first frame update
    void Start()
    {
        // The Player-tagged object supplies the item selector, mode and program camera that later
        // steps read.
        player = GameObject.FindWithTag("Player").GetComponent<player>();
        step=0;
        say("こんにちは!\n VirtualRobotへようこそ!");
        //player移動
        player.programcamera.transform.position+=new Vector3(-3,0,0);
    }

    // Update is called once per frame
    void Update()
    {
        // Keeps the item selection on the first two entries for the whole tutorial.
        player.itemselect.target = Mathf.Clamp(player.itemselect.target,0,1);
        // textobj only grows in FixedUpdate, so equal length means typing has finished. wait must
        // then run out before any step is checked.
        if(textobj.text.Length == text.Length&&wait<0){
            // Steps without a condition advance as soon as the previous message has been shown and
            // waited out. Conditional steps recheck every frame; step 1, for example, needs both
            // mouse axes non-zero in the same frame.
            if(step == 0){say("マウスを移動させて視点を動かしてみてください");step++;}else
            if(step == 1){if(Input.GetAxis("Mouse X") !=0f && Input.GetAxis("Mouse Y")!=0f){say("WASD,シフト、スペースキーで移動です");step++;}}else
            if(step == 2){if(Input.GetAxis("Horizontal") !=0f || Input.GetAxis("Vertical")!=0f){say("マウスのホイールを回して使うブロックを選択できます\ncubeからmotorにしてみてください");step++;}}else
            if(step == 3){if(player.itemselect.itemname=="motor"){say("motorは力を加えて回すことが出来ます");step++;}}else
            if(step == 4){say("試しに置いてみましょう");step++;}else
            if(step == 5){say("目の前にあるブロックに向かって右クリックで設置できます");step++;}else
            if(step == 6){if(GameObject.Find("motor")!=null&&GameObject.Find("motor").tag=="robotblock"){say("モーターをクロスヘアに合わせて中クリックかEキーを押してください");step++;}}else
            if(step == 7){if(GameObject.FindWithTag("blockdata")!=null){say("左にname,powerなど設置したブロックの設定が出てきました\npowerを変更してみましょう(大体100前後)");step++;}}else
            // Step 8 waits while the settings rows are closed.
            if(step == 8 && GameObject.FindGameObjectsWithTag("blockdata").Length > 1){
                MonoBehaviour.print(GameObject.FindGameObjectsWithTag("blockdata")[1].transform.GetChild(1));
                // The second blockdata object's second child holds an InputField, and the step
                // advances once its text is anything other than "0".
                if(GameObject.FindGameObjectsWithTag("blockdata")[1].transform.GetChild(1).GetComponent<InputField>().text!="0"){say("適用ボタンを押すことで選択したブロックに設定が適用されます");step++;}}else
            if(step == 9){if(GameObject.FindWithTag("blockdata")==null){say("モーターのパワーを変更する設定が出来ました");step++;}}else
            if(step == 10){say("escキーを押して右下にあるスタートを押してください");step++;}else
            if(step == 11){if(player.mode==-1){say("モーターが動いていたら成功です\nもう一度escキーを押してストップを押すと編集モードに戻ります");step++;}}else
            if(step == 12){if(player.mode!=-1){say("編集モードに戻りました");step++;}}else
            if(step == 13){say("このゲームではプログラミングをすることが出来ます");step++;}else
            if(step == 14){say("Qキーを押してください");step++;}else
            if(step == 15){if(player.mode==2){say("プログラミングモードです");step++;}}else
            if(step == 16){say("左上のA=[]ブロックをスタートの下までドラックしてください");step++;}else
            if(step == 17){if(GameObject.Find("start").GetComponent<programblock>().next!=null){say("ブロックの設定はブロックの名前.パラメーターの名前で代入、取得できます\n先ほど設置したモーターの名前はAでした");step++;}}else
            if(step == 18){say("左辺にA.powerを入力してください");step++;}else
            if(step == 19){if(GameObject.Find("start").GetComponent<programblock>().next.GetComponent<programblock>().customobject[0].GetComponent<InputField>().text=="A.power"){say("右辺に先ほどと違うマイナスの値を入れてください");step++;}}else
            if(step == 20){say("スタートした時にモーターのパワーを変更するプログラムが出来ました\nこれだけだと前と違いが判らないので");step++;}else
            if(step == 21){string wtext = GameObject.Find("start").GetComponent<programblock>().next.GetComponent<programblock>().customobject[2].GetComponent<InputField>().text
            ;if(wtext!="0"){say("上から2番目にあるwaitブロックをstartとA="+wtext+"に挟んでください");step++;}}else
            if(step == 22){if(GameObject.Find("start").GetComponent<programblock>().next.name == "wait"){say("Qキーを押して編集モードに戻ってください");step++;}}else
            if(step == 23){if(player.mode==0){say("escからスタートを押してどう動くか見てみましょう");step++;}}else
            if(step == 24){if(player.mode==-1){say("途中でスピードが変わっていれば成功です");step++;}}else
            if(step == 25){say("以上でチュートリアルは終了です");step++;}else
            if(step == 26){say("esc→ストップ→セーブしてタイトルに戻るでタイトルに戻ることが出来ます\n");GameObject.Find("misson").GetComponent<misson>().clear(new Vector3(0,0,0));step++;}
        }
        


    }
    void FixedUpdate(){
        count++;//画像切り替えの為のカウント
        if(textobj.text.Length < text.Length){
            // While typing, the image flips between the first two textures every fixed step, so
            // robotimages needs at least two.
            robotimage.texture = robotimages[count%2];
            // A 10-character message takes 50 fixed steps, which is 1 second at a 0.02 s fixed
            // step.
            if(count % 5 == 0){//文字が表示される一定間隔
                textobj.text += text[textobj.text.Length];
            }
        }else{
            // Inside FixedUpdate, Time.deltaTime is the fixed step, so wait counts down in seconds
            // once typing ends.
            wait-=Time.deltaTime;
        }
    }

    public void say(string speak){
        // Clearing textobj restarts typing in FixedUpdate, and after typing the reader gets one
        // more second.
        wait = 1f;//説明後スタブロック
        textobj.text = "";//ボードを空白に
        text = speak;//speakを説明文にする
    }
}
