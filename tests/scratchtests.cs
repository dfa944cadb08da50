/*
 * Drives the Scratch link end to end: a stage with a distance sensor D and a motor A is entered,
 * the server is toggled from the pause menu, and a real WebSocket client on localhost port 3000
 * connects. The test then checks three things. Starting the run pushes the mode and sensor values
 * to the client. A text command from the client changes a part's data. Closing the client's output
 * returns the on-screen state to not connected. The helper until interleaves wall-clock sleeps
 * with game frames, so both the socket threads and the game loop make progress.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>The Scratch link, with a real WebSocket client on this machine.</summary>
public class scratchtests
{
    /// <summary>
    /// Polls up to 200 times, sleeping 20 ms and advancing one frame each time, so a condition gets
    /// roughly four seconds. The final assert fails the test if it never became true.
    /// </summary>
    static void until(Func<bool> done)
    {
        for (int i = 0; i < 200 && !done(); i++)
        {
            Thread.Sleep(20);
            game.run("frames 1");
        }
        Assert.True(done());
    }

    [Fact]
    public async Task scratch_sees_the_mode_and_sensors_and_sets_a_part()
    {
        game.enter(game.part("distancesensor", 0, 0, -1, Quaternion.identity, "name:D,distance:0"), game.part("motor", 2, 0, -1, Quaternion.identity, "name:A,power:0,reverse:0"));
        // a second press before any client stops the waiting server, a third starts it again
        game.run("press Escape", "frames 2", "click serverbutton", "click serverbutton");
        Assert.Contains("text serverbuttontext: Scratchの接続を待つ", game.show());
        game.run("click openscratchbutton", "click serverbutton");
        Assert.Contains("OpenURL https://scratch-editor.example/scratch-gui/", game.log());
        Assert.Contains("text serverbuttontext: Scratchを待っています", game.show());

        using var client = new ClientWebSocket();
        await client.ConnectAsync(new Uri("ws://localhost:3000/"), CancellationToken.None);
        var got = new ConcurrentQueue<string>();
        // Receives on a background task for as long as the socket is open. The bytes of each
        // receive call become one queue entry, so a message longer than 4096 bytes would arrive as
        // several entries.
        _ = Task.Run(async () =>
        {
            var buffer = new byte[4096];
            while (client.State == WebSocketState.Open)
            {
                WebSocketReceiveResult r = await client.ReceiveAsync(buffer, CancellationToken.None);
                got.Enqueue(Encoding.UTF8.GetString(buffer, 0, r.Count));
            }
        });
        until(() => game.show().Contains("text scratchconnectingtext: 接続中"));
        Assert.Contains("text serverbuttontext: 切断する", game.show());
        Assert.Null(host.find("openscratchbutton"));

        game.run("click startbutton");
        // ConcurrentQueue.Contains compares whole entries, so mode=-1 and D.distance=20 must each
        // arrive as a separate message with no other text.
        until(() => got.Contains("mode=-1") && got.Contains("D.distance=20"));
        await client.SendAsync(Encoding.UTF8.GetBytes("set:A.power:77"), WebSocketMessageType.Text, true, CancellationToken.None);
        until(() => GameObject.Find("motor").GetComponent<robotBlock>().blockdata["power"] == "77");

        await client.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
        // The Text reference is taken once and its text is read on every poll, so later updates by
        // connectScratch are seen.
        UnityEngine.UI.Text state = GameObject.Find("EventSystem").GetComponent<connectScratch>().scratchconnectingtext;
        until(() => state.text == "未接続");
    }
}
