using Xunit;

/// <summary>The host's part: the start path of the typed commands, from the title into the tutorial.</summary>
public class hosttests
{
    [Fact]
    public void the_title_leads_into_the_tutorial_and_its_program_view()
    {
        game.start();
        string first = game.run("press Space", "frames 40", "press W", "frames 120", "show");
        string second = game.run("frames 300", "show");
        string third = game.run("press Q", "frames 5", "show");
        Assert.StartsWith("scene fps\ncamera neck 0 3 -6\n", first);
        Assert.Contains("text tutorialtext: こんにちは!", first);
        Assert.Contains("text tutorialtext: マウスを移動させて視点を動かしてみてください\n", second);
        Assert.Contains("object programblock start -3 1 47 screen ", first);
        Assert.Contains("object robotblock fixedcube 0 0 0", first);
        // programblocksave logs the start block that the new robot's text brought
        Assert.Contains("{\"blocktype\":\"start\",\"position\":{\"x\":-3,\"y\":1,\"z\":47}}", game.log());
        Assert.Contains("camera programcamera -3 10.5 50", third);
        foreach (string block in new[] { "set", "wait", "if", "elseif", "while", "loop", "swich", "case" })
            Assert.Matches("object newprogramblock " + block + " [-0-9. ]+ screen \\d+ \\d+\n", third);
    }
}
