/*
 * Checks what a start of the game leaves behind. A first start with no save must print the index
 * scene and write 150 jinbi, 2 huoju and version 1.0.1, and GameSound must exist. A save of
 * version 1.0.0 must be reset to 150, while a 1.0.1 save holding 999 must survive a restart.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void J1_FirstStartWritesTheDefaultSaveAndLoadsIndex()
    {
        using (var run = new GameRun())
        {
            string printed = run.Run("frames 3");
            Assert.Contains("scene index", printed);
            Assert.Equal("150", run.Save("jinbi"));
            Assert.Equal("2", run.Save("huoju"));
            Assert.Equal("1.0.1", run.Save("version"));
            Assert.True(run.Get("GameSound"));
        }
    }

    [Fact]
    public void J1_ASaveOfAnotherVersionIsReplacedAndA101SaveIsKept()
    {
        using (var run = new GameRun("<userinfo><jinbi>999</jinbi><version>1.0.0</version></userinfo>"))
        {
            run.Run("frames 2");
            Assert.Equal("150", run.Save("jinbi"));
        }
        string kept;
        using (var run = new GameRun())
        {
            run.Run("frames 1");
            run.Set("jinbi", 999);
            // The file is read while the second run is still open and after jinbi was set to 999,
            // so the third run starts from a 1.0.1 save holding 999.
            kept = File.ReadAllText(Path.Combine(Application.persistentDataPath, "userinfo.xml"));
        }
        using (var run = new GameRun(kept))
        {
            run.Run("frames 2");
            Assert.Equal("999", run.Save("jinbi"));
        }
    }
}
