/*
 * Bridges the game and a browser client over a WebSocket server on port 3000. Echo runs on the
 * socket's threads: it queues incoming text and, while a client is connected, a background loop
 * broadcasts queued outgoing text. connectScratch runs on the frame loop: it reports mode changes,
 * streams sensor values during play mode (player.mode -1), and applies at most one incoming
 * command per frame. The two sides share only Echo's static queues and connecting flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using WebSocketSharp;
using WebSocketSharp.Server;
using System.Threading.Tasks;
using System.Collections.Concurrent;

public class connectScratch : MonoBehaviour
{
    private WebSocketServer server;
    private WebSocket ws;
    public player player;
    public UnityEngine.UI.Text serverbuttontext;
    public GameObject openscratchbutton;
    public UnityEngine.UI.Text scratchconnectingtext;
    private int lastmode;
    public List<robotBlock> sensorrobotBlocks;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindWithTag("Player").GetComponent<player>();
        // The flag is static, so it is cleared here rather than kept from an earlier connection.
        Echo.connecting = false;
    }
    public void severswitch() {
        // Acts as a toggle: it starts a fresh server when none is listening and otherwise stops
        // the running one.
        if (server == null || !server.IsListening) {
            server = new WebSocketServer(3000);
            server.AddWebSocketService<Echo>("/");
            server.Start();
            serverbuttontext.text="Scratchを待っています";
        }
        else {
            // Clearing the flag first ends the send loop started in OnOpen.
            Echo.connecting = false;
            server.Stop();
            serverbuttontext.text="Scratchの接続を待つ";
        }
    }
    public void OpenScratchURL() {
        Application.OpenURL("https://scratch-editor.example/scratch-gui/?url=https://robot-extension.example/VirtualRobot_extension/VirtualRobot.js");
    }
    // Update is called once per frame
    public void Update()
    {
        openscratchbutton.SetActive(!Echo.connecting);
        // lastmode starts at 0, so the first frame already in play mode also builds the sensor
        // list.
        if (player.mode != lastmode)
        {
            print("モード更新");
            send("mode="+player.mode.ToString());
            if (player.mode ==-1)
            {
                // Rebuilt only when play mode begins, so blocks added later in play are not sent.
                sensorrobotBlocks = new List<robotBlock>();
                foreach (GameObject B in GameObject.FindGameObjectsWithTag("robotblock"))
                {
                    string name = B.name;

                    if (name == "distancesensor" || name == "colorsensor")
                    {
                        sensorrobotBlocks.Add(B.GetComponent<robotBlock>());
                    }
                }
            }
        }
        if (player.mode ==-1)
        {
            foreach (robotBlock B in sensorrobotBlocks)
            {
                foreach (string Key in B.blockdata.Keys) 
                {
                    if (Key!="name")
                    {
                        // Each non-name entry goes out as name.key=value; for example, a block
                        // named ds1 sends ds1.distance=3.5.
                        send(B.blockdata["name"] + "." + Key + "=" + B.blockdata[Key]);
                    }
                }
            }
        }
        lastmode = player.mode;
        // Only one message is taken per frame and the rest wait in the queue; any message taken
        // outside play mode is dropped.
        if (Echo.ReceiveMessagebox.TryDequeue(out string data))
        {
            print("受け取った" + data);
            if (player.mode == -1)
            {
                // For set:motor1.speed:50 the parts are set, motor1.speed and 50, so every block
                // whose name entry is motor1 gets speed 50; text after a third colon is ignored.
                string[] parts = data.Split(':');
                string target = parts[0];
                switch (target)
                {
                    case "set":
                        {
                            if (parts.Length < 3)
                            {
                                break;
                            }
                            string[] nameparts = parts[1].Split('.');
                            if (nameparts.Length < 2)
                            {
                                break;
                            }
                            foreach (GameObject B in GameObject.FindGameObjectsWithTag("robotblock"))
                            {
                                robotBlock block = B.GetComponent<robotBlock>();
                                if (block != null && nameparts[0] == block.blockdata["name"])
                                {
                                    print("set");
                                    string dataname = nameparts[1];
                                    block.blockdata[dataname] = parts[2];
                                    print(block.blockdata[dataname] + "が" + parts[2] + "に");
                                }
                            }
                            break;
                        }
                }
            }
        }
        if (Echo.connecting)
        {
            scratchconnectingtext.text = "接続中";
            serverbuttontext.text = "切断する";
        }
        else
        {
            // The button label is left as severswitch set it when no client is connected.
            scratchconnectingtext.text = "未接続";
        }
    }
    public void send(string text) {
        Echo.SendMessagebox.Enqueue(text);
    }
    private void OnDestroy()
    {
        if (server != null)
        {
            server.Stop();
        }
        server = null;
    }
}
public class Echo : WebSocketBehavior
{
    // Filled and emptied from the socket's threads and the frame loop at once.
    public static ConcurrentQueue<string> ReceiveMessagebox = new ConcurrentQueue<string>();
    public static ConcurrentQueue<string> SendMessagebox = new ConcurrentQueue<string>();
    public static bool connecting = false;
    protected override void OnMessage(MessageEventArgs e)


    {  
        Debug.Log("サーバー受け取り"+e.Data);
        ReceiveMessagebox.Enqueue(e.Data);
    }
    protected override void OnOpen()
    {
        connecting = true;
        Debug.Log("最初に呼ばれる");
        // The loop runs on a pool thread until connecting is cleared; TryDequeue hands each
        // message to only one loop, even if several connections each started one.
        Task.Run(() => queuesend());
    }
    public void queuesend()
    {
        while (connecting) 
        { 
            if (SendMessagebox.TryDequeue(out string data)) {
                Debug.Log("毎フレーム");
                Sessions.Broadcast(data);
            }
        }
    }
    /// <summary>
    /// Clearing the shared flag stops every running send loop.
    /// </summary>
    protected override void OnClose(CloseEventArgs e)
    {
        Debug.Log("close");
        
        connecting = false;

    }
}
