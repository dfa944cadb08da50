/*
 * Runs the title menu as a camera that moves between rows at y 0, 10 and 20, for the opening,
 * stage select and robot select, with each item 5 units apart in x. Start reads cleared stages
 * from PlayerPrefs to set the total time, clear rate and how far the stage row may scroll. Update
 * turns keys into targets, eases the camera and scrolls the row under it. Reaching y 30, or
 * pasting robot text, stores the robot data and loads the fps scene. GameSceneLoaded then hands
 * the stage name, file name and data to that scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class titlecamera : MonoBehaviour
{
    public float x,y;
    public float target,target_y;
    public string loaddata;
    public string filename;//新しく保存するとき用
    public string stagename;//ステージ用
    public Transform robots,stages;//表示ブロックの位置変更に使用
    public float cleardx;
    public float stagemaxselect;
    public bool isallclear;
    public float clearlate;
    public string selectstage;
    public float totaltime;
    public InputField textLoadField;

    void Start()
    {

        
        // The handler runs on the next scene load and passes along the stagename, filename and
        // loaddata held here.
        SceneManager.sceneLoaded += GameSceneLoaded;
        cleardx =0;
        //マウスの感度がなかったら
        if(!PlayerPrefs.HasKey("mouseSensitivity")){
            MonoBehaviour.print("マウス感度がなかったので設定したよ！");
            PlayerPrefs.SetFloat("mouseSensitivity",2f);
        }
        //ステージクリアした状況によって表示されるステージを変化させる
            
        

        
        bool allclear = true;//すべてクリアしてある場合はtrueになる
        int stagecount=0;
        int stagecount_clear = 0;
        foreach(Transform stageobject in stages){//設定されているすべてのステージの確認
            if(stageobject.tag=="stages"){
            stagecount+=1;//ステージの数を数える
            }
            // cleardx takes the x of each child up to and including the first uncleared stage,
            // because allclear turns false only after this assignment.
            if(allclear){
                cleardx = stageobject.transform.position.x;
            }
            MonoBehaviour.print(stageobject.name);
            if(stageobject.name=="free"||stageobject.tag!="stages"){continue;}
        //ステージをクリアしてあるかどうか確認する
            if(PlayerPrefs.HasKey(stageobject.name)){
                totaltime+=PlayerPrefs.GetFloat(stageobject.name);
                stagecount_clear++;
                
            }else{
                allclear=false;
            }
            
            MonoBehaviour.print("ステージ名"+stageobject.name);
        }   
        MonoBehaviour.print(cleardx.ToString()+"までクリア");
        // The divisor is one less than the number of stage-tagged children, so with 5 tagged and 2
        // cleared the rate is 2/4*100 = 50.
        clearlate = (float)stagecount_clear / (stagecount-1) * 100f;//クリア具合
        if(allclear){//１つでもクリアしてなかったらfalseになるので無かったら普通に選択範囲を設定
            MonoBehaviour.print("全クリアおめでとう"+cleardx.ToString());
            isallclear=true;
            
        }
        // The stage row allows 5 units per stage after the first: 5 tagged children give 20. A
        // full clear adds 10 more and moves the opening view to x 5.
        stagemaxselect = (stagecount-1)*5;
        if(isallclear){
            stagemaxselect+=10;
            cleardx=5;
        }
    }

    // Update is called once per frame
    void Update()
    {
        //左右の操作
        if(target==x&&target_y==y){//本来の位置にいない場合入力受け付けない
            if(Input.GetKey(KeyCode.A)||Input.GetKey(KeyCode.LeftArrow)){
                target-=5;
                if(target_y==10&&target>0){
                    // The door named allcleardoor is passed over by stepping a further 5 in the
                    // same direction. The child index is target/5.
                    if(stages.transform.GetChild(((int)target/5))?.gameObject.name=="allcleardoor"){target-=5;}
                }
                
            }
            if(Input.GetKey(KeyCode.D)||Input.GetKey(KeyCode.RightArrow)){
                target+=5;
                if(target_y==10&&target<stagemaxselect){
                    if(stages.transform.GetChild(((int)target/5))?.gameObject.name=="allcleardoor"){target+=5;}
                }
                
            }
            // Each row gets its own range: the opening allows only x 0, stages allow 0 to
            // stagemaxselect, and robots allow one slot per child.
            if(y==0){target = Mathf.Clamp(target,0,0);}//行動範囲を決めてる
            if(y==10){target = Mathf.Clamp(target,0,stagemaxselect);}
            if(y==20){target = Mathf.Clamp(target,0,(robots.childCount-1)*5);}
            //上下の操作
            bool rowchange = false;
            if(y==20){
                // When the cursor is on otherload and the load field holds both :robot and
                // :program, the field text becomes that table's robot data and the camera heads to
                // y 30.
                if(robots.transform.GetChild(((int)target/5))?.gameObject.name=="otherload"&&textLoadField.text.Contains(":robot")&&textLoadField.text.Contains(":program")){
                    MonoBehaviour.print("ロボット認識");
                    GameObject.Find("otherload").GetComponent<robottable>().robottext=textLoadField.text;
                    target_y+=10;
                }
            }
            // Because && binds tighter than ||, any key advances on the opening row, while other
            // rows need W, the up arrow or Return. A celebration selection blocks the rise but
            // still resets x.
            if(y==0&&Input.anyKey||Input.GetKey(KeyCode.W)||Input.GetKey(KeyCode.UpArrow)||Input.GetKeyDown(KeyCode.Return)){
                if(selectstage!="celebration"){
                    // Up on otherload does not rise, so loading there goes only through the field
                    // check above.
                    if(y==20 && robots.transform.GetChild(((int)target/5))?.gameObject.name=="otherload"){}else{//ステージとロボットの両方を見ないとコルーチンが発動してしまう
                    target_y+=10;
                    }
                    
                }
                rowchange=true;
            }
            if(Input.GetKey(KeyCode.S)||Input.GetKey(KeyCode.DownArrow)){target_y-=10;
                rowchange=true;}
            if(rowchange)
            {
                // After a row change, the cursor jumps to where that row already sits, so a row
                // keeps its selection. Snapping x makes input resume as soon as y arrives.
                if(target_y==0){target=0;}
                if(target_y==10){target = -stages.transform.position.x;}
                if(target_y==20){target = -robots.transform.position.x;}
                x=target;
                
            }
        }//上下の判定終了
        // y moves at up to 20 units per second and x at up to 15. The final step adds only the
        // remaining difference, so neither overshoots.
        y+=Mathf.Clamp(target_y-y,-20*Time.deltaTime,20*Time.deltaTime);//移動
        Vector3 pos = transform.position;
        pos.y = y+2;
        transform.position=pos;
        x+=Mathf.Clamp(target-x,-15*Time.deltaTime,15*Time.deltaTime);//横移動
        // The rows scroll only while y sits on a multiple of 10, that is, between vertical moves.
        if(y%10==0){//縦位置が10の倍数のとき
            if(target_y==0){//オープニング
                // On the opening, the stage row is scrolled to the furthest cleared stage.
                setx(stages,cleardx);

            }
            if(target_y==10){//ステージ選択
                setx(stages,x);
                // The selected stage is child x/5, so x 15 picks child 3.
                selectstage = stages.transform.GetChild(((int)x/5)).gameObject.name;
            }
            
            if(target_y==20){//ロボット選択
                setx(robots,x);
                if(y==20 && robots.transform.GetChild(((int)target/5))?.gameObject.name=="otherload" ){}else{//robototherにカーソルがある場合
                    if(Input.GetKey(KeyCode.LeftControl)&&Input.GetKeyDown(KeyCode.C)){//c押したら
                        // Ctrl+C copies the highlighted robot's text to the clipboard. Ctrl+V with
                        // clipboard text starting with ':' starts a game with that text under a
                        // new GUID file name.
                        GUIUtility.systemCopyBuffer = robots.transform.GetChild(((int)target/5))?.gameObject.GetComponent<robottable>().robottext;
                        MonoBehaviour.print("クリップボードにコピー");
                    }
                    if(Input.GetKey(KeyCode.LeftControl)&&Input.GetKeyDown(KeyCode.V)&&!string.IsNullOrEmpty(GUIUtility.systemCopyBuffer)&&GUIUtility.systemCopyBuffer[0]==':'){
                        loaddata = GUIUtility.systemCopyBuffer;//読み込みデータの設定
                        filename = System.Guid.NewGuid().ToString();
                        gamestart();
                    }
                }
                // A stage row sitting at x 0 skips robot choice by moving straight on to y 30.
                if(stages.position.x==0){//tutorialの時はロボット選択を飛ばす
                    target_y+=10;
                }
            }
            // At y 30 the highlighted robot's text is loaded. With the robot row at x 0 it gets a
            // fresh GUID name; otherwise it keeps the table's name, which robotselect took from
            // its file.
            if(y==30){//ステージにロボットを持ち込むことが出来ないのでここに呼ぶ処理を記述
            GameObject obj = robots.transform.GetChild(((int)target/5))?.gameObject;
                loaddata=obj.GetComponent<robottable>().robottext;
                if(robots.position.x==0){
                    filename = System.Guid.NewGuid().ToString();
                }else{
                    filename = obj.name;
                }
                gamestart();
            }
        }

        

        
        
    }

    /// <summary>
    /// The selection is copied into stagename because GameSceneLoaded reads stagename after the
    /// scene loads.
    /// </summary>
    public void gamestart(){
        MonoBehaviour.print("stageは"+selectstage);
            stagename=selectstage;
            SceneManager.LoadScene("fps");
    }

    /// <summary>
    /// Rows move opposite to the cursor: x 10 puts the row at -10, so child 2 sits under the
    /// camera.
    /// </summary>
    void setx(Transform obj,float x){
        Vector3 pos = obj.position;
        pos.x = -x;
        obj.position=pos;
    }
    /// <summary>
    /// Mission and data are applied only when the fps scene is active, but the handler unsubscribes
    /// after any scene load.
    /// </summary>
    private void GameSceneLoaded(Scene next,LoadSceneMode mode){
        //データの読み込み
        //読み込み先はmisson
        if(SceneManager.GetActiveScene().name=="fps"){
            //ミッションの実行
            GameObject.Find("misson").GetComponent<misson>().missonchange(stagename);//ステージをロードする
            //データの読み込み
            save save = GameObject.Find("EventSystem").GetComponent<save>();
            save.filename = filename;
            save.allload(loaddata);
            MonoBehaviour.print("gamesceenlooded");
            
            MonoBehaviour.print(stagename); 
        }
        SceneManager.sceneLoaded -= GameSceneLoaded;
    }
}
