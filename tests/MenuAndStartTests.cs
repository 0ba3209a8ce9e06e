/*
 * Checks the main menu's arrow movement, its credits screen and the level load, then the level
 * start behaviour that hides leaf meshes and the cursor. Each test builds its objects by hand and
 * drives them with Host.Frame and Press, reading the results from the menu state, the audio
 * sources, the drawn textures and the log.
 */
using UnityEngine;
using Xunit;

public class MenuAndStartTests : SceneTest
{
    [Fact]
    public void MainMenuMovesTheArrowShowsCreditsAndLoadsTheLevel()
    {
        var root = new GameObject("Main Menu");
        var music = Child(root, "Music").AddComponent<AudioSource>();
        var sfx = Child(root, "SFX").AddComponent<AudioSource>();
        var menu = root.AddComponent<MainMenu>();
        menu.menuOptions = new bool[2];
        (menu.arrow, menu.menuBack, menu.creditsBack) = (Texture("arrow"), Texture("menu"), Texture("credits"));
        (menu.backgroundMusic, menu.switchSound, menu.selectSound) = (Clip("music", 100), Clip("switch"), Clip("select"));
        menu.arrowBaseHeight = 400;
        menu.arrowSpaceOffset = 150;
        // The cooldown is why holding "s" for three frames does not move the arrow yet, while six
        // frames do.
        menu.selectionCooldown = 0.1f;

        Input.SetButton("s", true);
        Host.Frame(3);
        Assert.True(music.isPlaying && music.loop);
        Assert.Equal(new[] { true, false }, menu.menuOptions);   // still cooling down
        Host.Frame(3);
        Input.SetButton("s", false);
        Assert.Equal(new[] { false, true }, menu.menuOptions);
        Assert.Equal("switch", sfx.clip.name);
        // 400 base height plus one 150 offset puts the arrow at 550.
        Assert.Equal(550, Host.Draws[1].rect.y);   // arrow one offset down

        // Six idle frames let the cooldown pass before the next move.
        Host.Frame(6);
        Press("w");
        Assert.Equal(new[] { true, false }, menu.menuOptions);

        Host.Frame(6);
        Press("s");
        Press("select");
        Host.Frame();
        Assert.Equal(new[] { "credits" }, Drawn());
        // Jump leaves the credits screen and the menu and arrow are drawn again.
        Press("jump");
        Host.Frame();
        Assert.Equal(new[] { "menu", "arrow" }, Drawn());
        Assert.Equal("", Application.loadedLevelName);

        Host.Frame(6);
        Press("w");
        Press("select");
        // Choosing the first option loads "Environment7" and stops the menu music.
        Assert.Equal("Environment7", Application.loadedLevelName);
        Assert.False(music.isPlaying);
    }

    [Fact]
    public void LevelStartHidesLeafMeshesAndTheCursorAndLogsAMissingObject()
    {
        var cave = new GameObject("LVL2-Cave");
        var caveMesh = cave.AddComponent<MeshRenderer>();
        var wall = Child(cave, "Wall");
        var wallMesh = wall.AddComponent<MeshRenderer>();
        var rock = Child(wall, "Rock").AddComponent<MeshRenderer>();
        var floor = Child(cave, "Floor").AddComponent<MeshRenderer>();
        new GameObject("Level").AddComponent<StartupBehavior>();

        Host.Frame();

        Assert.False(rock.enabled);
        Assert.False(floor.enabled);
        // Only renderers on objects without children are disabled: the rock and the floor, not the
        // wall or the cave.
        Assert.True(wallMesh.enabled && caveMesh.enabled);
        Assert.False(Screen.showCursor);
        // StartupBehavior also looks for an object this test does not build and logs the failure.
        Assert.Contains("Error: trying to make a nonexistant object invisible", Host.Logs);
    }
}
