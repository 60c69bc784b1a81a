/*
 * Checks that DataContainer values survive FileSaver's write and read. Also checks that the
 * program creates, reads and rewrites game.dat and options.dat in its save folder.
 * Session.RunProgram runs a whole program in the given folder from script steps and returns its
 * output, which is searched for "[quality]" and "[error]" lines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

public class SaveTests
{
    private static bool Saved(string folder) => File.Exists(Path.Combine(folder, "game.dat")) && File.Exists(Path.Combine(folder, "options.dat"));

    [Fact]
    public void DataContainerRoundTripsThroughAFile()
    {
        string path = Path.Combine(Session.SaveFolder, "data.dat");
        // Primitives, nested lists and dictionaries, and Options objects (single, in a list and by
        // key) are written and then read back with the matching getters.
        var data = new DataContainer(new Dictionary<string, object> { ["ints"] = new List<object> { 1, 2, 3 }, ["names"] = new Dictionary<string, object> { ["a"] = "x" } });
        data.Set("flag", true);
        data.Set("count", 7);
        data.Set("name", "tile");
        data.Set("none", (string)null);
        data.Set("options", new Options { GraphicsQuality = GraphicsQuality.Low });
        data.Set("list", new List<Options> { new Options { GraphicsQuality = GraphicsQuality.Medium } });
        data.Set("byName", new Dictionary<string, Options> { ["saved"] = new Options { GraphicsQuality = GraphicsQuality.Low } });
        FileSaver.SaveFile(path, data);

        DataContainer read = FileSaver.LoadFile(path);
        Assert.True(read.Get<bool>("flag"));
        Assert.Equal(7, read.Get<int>("count"));
        Assert.Equal("tile", read.Get<string>("name"));
        Assert.Equal(new[] { 1, 2, 3 }, read.GetList<int>("ints"));
        Assert.Equal("x", read.GetDictionary<string>("names")["a"]);
        Assert.Equal(GraphicsQuality.Low, read.GetStorable<Options>("options").GraphicsQuality);
        Assert.Equal(GraphicsQuality.Medium, read.GetStorableList<Options>("list")[0].GraphicsQuality);
        Assert.Equal(GraphicsQuality.Low, read.GetStorableDictionary<Options>("byName")["saved"].GraphicsQuality);

        // Reading a stored string as an int gives 0 and logs an error. A missing key or a stored
        // null gives the default passed in, and reading a storable from a plain value gives null.
        var log = new StringWriter();
        Console.SetOut(log);
        Assert.Equal(0, read.Get<int>("name"));
        Assert.Contains("[error] Found value with key name", log.ToString());
        Assert.Equal(5, read.Get("missing", 5));
        Assert.Equal(3, read.Get("none", 3));
        Assert.Null(read.GetStorable<Options>("count"));
        // Asking for a list or dictionary that is not there gives an empty one and also adds its
        // key.
        Assert.Empty(read.GetList<int>("newList"));
        Assert.Empty(read.GetDictionary<int>("newDictionary"));
        Assert.True(read.ContainsKey("newList") && read.ContainsKey("newDictionary"));
        // Loading a file that does not exist gives an empty container rather than failing.
        Assert.False(FileSaver.LoadFile(Path.Combine(Session.SaveFolder, "none.dat")).ContainsKey("flag"));
    }

    [Fact]
    public void StartupReadsTheSavesAndAppliesTheQuality()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        // On a fresh folder, the program applies quality level 2 with no errors, and quitting
        // writes game.dat with an empty GameState.
        string first = Session.RunProgram(folder, "click OnClickQuit");
        Assert.Contains("[quality] 2", first);
        Assert.DoesNotContain("[error]", first);
        Assert.Equal("{\"GameState\":{}}", File.ReadAllText(Path.Combine(folder, "game.dat")));
        // Quality 0 written to options.dat is applied at the next start and written back
        // unchanged.
        File.WriteAllText(Path.Combine(folder, "options.dat"), "{\"Options\":{\"GraphicsQuality\":0}}");
        Assert.Contains("[quality] 0", Session.RunProgram(folder, "click OnClickQuit"));
        Assert.Contains("\"GraphicsQuality\":0", File.ReadAllText(Path.Combine(folder, "options.dat")));
    }

    [Fact]
    public void LeavingTheGameSaves()
    {
        var session = new Session();
        File.Delete(Path.Combine(Session.SaveFolder, "game.dat"));
        File.Delete(Path.Combine(Session.SaveFolder, "options.dat"));
        // Pausing is expected to write both save files.
        session.Run("pause");
        Assert.True(Saved(Session.SaveFolder));
    }

    [Fact]
    public void AutosaveRunsEvery120RealSecondsAlsoWhileTimeIsFrozen()
    {
        string before = Directory.CreateTempSubdirectory().FullName, after = Directory.CreateTempSubdirectory().FullName;
        // 117 s on the menu plus 2.5 s in play is 119.5 s, short of 120, so nothing is saved. With
        // 3.5 s it is 120.5 s and both files exist, while the countdown still shows 1, so the
        // round has not started.
        Session.RunProgram(before, "wait 117", "click OnClickPlay", "wait 2.5");
        Assert.False(Saved(before));
        Assert.Contains("HUD/Countdown: text \"1\"", Session.RunProgram(after, "wait 117", "click OnClickPlay", "wait 3.5", "look"));
        Assert.True(Saved(after));
    }
}
