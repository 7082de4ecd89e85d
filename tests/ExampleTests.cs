/*
 * Runs Program.Main end to end on a command script read from Console.In, capturing Console.Out,
 * and restores both in finally because the console is shared by the whole process.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

public class ExampleTests
{
    [Fact]
    public void PlayersWalkThroughTheLevelThenTheButtonsReachTheirScenes()
    {
        Play.Fresh();
        TextReader input = Console.In;
        TextWriter output = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetIn(new StringReader("- 10\nD,RightArrow 650\n- 10\nLoadNextLevel\nLoadLevelNumber 0\nLoadMenu\nLoadCredits\nCloseGame\n- 5\n"));
        Console.SetOut(printed);
        try
        {
            Program.Main();
        }
        finally
        {
            Console.SetIn(input);
            Console.SetOut(output);
        }
        // Only lines starting with "t=" are status lines. The expected eight show the level done
        // after the walk (no orbs, exit open, panel up, appear then end sounded), then the scenes
        // the buttons reach, still Credits at the last.
        string[] status = printed.ToString().Split('\n').Where(l => l.StartsWith("t=")).ToArray();
        Assert.Equal(8, status.Length);
        Assert.Contains("orbs=0 exit=open finished=True panel=True", status[1]);
        Assert.Contains("sounded=appear;end;", status[1]);
        Assert.Contains("scene=Level2 ", status[3]);
        Assert.Contains("scene=Level1 ", status[4]);
        Assert.Contains("scene=Menu ", status[5]);
        Assert.Contains("scene=Credits ", status[6]);
        Assert.Contains("scene=Credits ", status[7]);
    }
}
