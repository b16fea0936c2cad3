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
        using (var run = new GameRun("<userinfo><jinbi>999</jinbi><sound>1</sound><version>1.0.1</version></userinfo>"))
        {
            run.Run("frames 2");
            Assert.Equal("999", run.Save("jinbi"));
        }
    }
}
