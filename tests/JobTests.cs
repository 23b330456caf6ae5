using UnityEngine;
using Xunit;

public class JobTests : Scene
{
    [Fact]
    public void MenuDrive()
    {
        Engine.BuildOrder = new[] { "Menu", "ManekenChoose", "garage" };
        string loaded = null;
        Engine.SceneLoaded = name => loaded = name;
        Add<SceneLoader>("SceneLoader");
        var menu = Add<Menu>("Menu");
        Engine.Frame();

        menu.DriveButton();

        Assert.Equal("ManekenChoose", loaded);
    }
}
