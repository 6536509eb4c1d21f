using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using Xunit;

/// <summary>
/// One test a feature, through the scenes as the example builds them, then the rules they rest on.
/// The engine stand-in is static, so the tests stay in this one class and run in turn.
/// </summary>
public class GameTests
{
    #region Helpers
    /// <summary>
    /// Every test restarts from the menu, because the scenes and Input are static and shared.
    /// </summary>
    private static void StartLevel0()
    {
        Scenes.Start();
        MenuManager.Instance.BTN_PlayGame();
        Engine.RunFrame();
    }

    private static void Move(float _x, float _y)
    {
        Input.SetAxisRaw("Horizontal", _x);
        Input.SetAxisRaw("Vertical", _y);
        Engine.RunFrame();
    }

    private static string Animation(CharacterHandler _character) => _character.GetComponent<Animator>().currentState;
    private static string Footstep(CharacterHandler _character) => _character.GetComponent<AudioSource>().lastPlayedClip.name;
    private static Vector3 MarkerOver(int _characterIndex) => Scenes.Characters[_characterIndex].transform.position + new Vector3(0, 1, 0);
    private static string Scene() => SceneManager.GetActiveScene().name;
    #endregion

    #region Features
    [Fact]
    public void MenuOpensPanelsQuitsAndPlaysLevel0()
    {
        Scenes.Start();
        Assert.Equal(new[] { true, false }, Scenes.Panels.Select(_panel => _panel.activeSelf));
        MenuManager.Instance.BTN_OpenPanel(1);
        Assert.Equal(new[] { false, true }, Scenes.Panels.Select(_panel => _panel.activeSelf));
        // The quit request is only recorded. The button after it still loads Level0.
        MenuManager.Instance.BTN_QuitApp();
        Assert.True(Application.quitRequested);
        MenuManager.Instance.BTN_PlayGame();
        Assert.Equal("Level0", Scene());
    }

    [Fact]
    public void MoveSetsVelocityAnimationAndFlipAndNoInputStops()
    {
        StartLevel0();
        CharacterHandler character = Scenes.Characters[0];
        Move(-1, 0);
        // -1 times move speed 4.
        Assert.Equal(new Vector2(-4, 0), character.Rigidbody2D.linearVelocity);
        Assert.Equal("WalkSide", Animation(character));
        Assert.True(character.SpriteRenderer.flipX);
        Move(0, 0);
        Assert.Equal(Vector2.zero, character.Rigidbody2D.linearVelocity);
        Assert.Equal("Idle", Animation(character));
    }

    [Fact]
    public void SwitchStopsTheOutgoingCharacterAndMovesTheMarker()
    {
        StartLevel0();
        Input.SetAxisRaw("Horizontal", 1);
        // Tab is pressed while moving right, so the same frame must both stop CharacterA and move
        // the marker.
        Input.PressKey(KeyCode.Tab);
        Engine.RunFrame();
        Assert.Equal(Vector2.zero, Scenes.Characters[0].Rigidbody2D.linearVelocity);
        Assert.Equal(MarkerOver(1), Scenes.Marker.transform.position);
        Engine.RunFrame();
        Assert.Equal(new Vector2(4, 0), Scenes.Characters[1].Rigidbody2D.linearVelocity);
    }

    [Fact]
    public void PlateOpensTheDoorWhileACharacterStandsOnIt()
    {
        StartLevel0();
        Scenes.Enter(Scenes.Characters[0].gameObject, Scenes.Plate);
        Assert.Equal("Door_Open", Scenes.Door.GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(Scenes.Door.GetComponent<Collider2D>().isTrigger);
        Assert.Equal("Plate_Pressed", Scenes.Plate.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("Plate_Click", Scenes.Plate.GetComponent<AudioSource>().lastPlayedClip.name);
        // With two characters on the plate, one leaving must not close the door. Only the last
        // exit does.
        Scenes.Enter(Scenes.Characters[1].gameObject, Scenes.Plate);
        Scenes.Exit(Scenes.Characters[0].gameObject, Scenes.Plate);
        Assert.True(Scenes.Door.GetComponent<Collider2D>().isTrigger);
        Assert.Equal("Plate_Pressed", Scenes.Plate.GetComponent<SpriteRenderer>().sprite.name);
        Scenes.Exit(Scenes.Characters[1].gameObject, Scenes.Plate);
        Assert.Equal("Door_Closed", Scenes.Door.GetComponent<SpriteRenderer>().sprite.name);
        Assert.False(Scenes.Door.GetComponent<Collider2D>().isTrigger);
        Assert.Equal("Plate_Up", Scenes.Plate.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void FinishDoorFinishesTheCharacterAndPassesControlOn()
    {
        StartLevel0();
        CharacterHandler character = Scenes.Characters[0];
        // Moving first shows that finishing zeroes a velocity that was not already zero.
        Move(1, 0);
        Scenes.Enter(character.gameObject, Scenes.FinishDoor);
        Assert.True(character.IsFinished);
        Assert.Equal("Idle", Animation(character));
        Assert.Equal(Vector2.zero, character.Rigidbody2D.linearVelocity);
        // The marker moves to CharacterB only on the next frame.
        Engine.RunFrame();
        Assert.Equal(MarkerOver(1), Scenes.Marker.transform.position);
    }

    [Fact]
    public void LevelSucceedsOnceEveryCharacterIsFinished()
    {
        StartLevel0();
        Scenes.Enter(Scenes.Characters[0].gameObject, Scenes.FinishDoor);
        // One finished character out of two keeps the level running.
        Engine.RunFrame();
        Assert.Equal("Level0", Scene());
        Scenes.Enter(Scenes.Characters[1].gameObject, Scenes.FinishDoor);
        Engine.RunFrame();
        Assert.Equal("MainMenu", Scene());
    }

    [Fact]
    public void DieZoneReloadsTheLevel()
    {
        StartLevel0();
        CharacterHandler character = Scenes.Characters[0];
        Scenes.Enter(character.gameObject, Scenes.DieZone);
        // The reload is already done before any further frame.
        Assert.Equal("Level0", Scene());
        Assert.NotSame(character, Scenes.Characters[0]);
    }

    [Fact]
    public void FootstepPlaysTheClipOfTheTileUnderTheLeg()
    {
        StartLevel0();
        // Called directly as the walk animation's event would.
        Scenes.Characters[0].gameObject.SendMessage("SendRayToGround");
        Scenes.Characters[1].gameObject.SendMessage("SendRayToGround");
        Assert.Equal("Step_Stone", Footstep(Scenes.Characters[0]));
        Assert.Equal("Step_Wood", Footstep(Scenes.Characters[1]));
    }

    [Fact]
    public void MaskEasesTowardsTheMirroredMouse()
    {
        StartLevel0();
        Input.mousePosition = new Vector3(1500, 540, 0);
        Engine.RunFrame();
        // Mirrored to screen x 420, world x -5; one frame moves 5 x 0.02 of the way.
        Assert.Equal(-0.5f, Scenes.Mask.transform.position.x, 3);
        Assert.Equal(0f, Scenes.Mask.transform.position.y, 3);
    }

    [Fact]
    public void ClickCarriesTheObjectUnderTheHoldPointAndReleaseDropsIt()
    {
        StartLevel0();
        Input.SetMouseButton(0, true);
        // Mouse x 1068 is mirrored to world x -1, within reach of CharacterA at x 1.
        Scenes.MoveMouse(1068);
        Assert.Equal(-1f, Scenes.Box.transform.position.x, 2);
        Input.SetMouseButton(0, false);
        // The button is released first, so moving the mouse back must leave the box where it was
        // dropped.
        Scenes.MoveMouse(960);
        Assert.Equal(-1f, Scenes.Box.transform.position.x, 2);
    }

    [Fact]
    public void DroneLightsShareOneAlphaBetweenMinAndMaxAndKeepTheirColour()
    {
        StartLevel0();
        Color red = Scenes.Lights[0].color;
        Color blue = Scenes.Lights[1].color;
        Assert.Equal(red.a, blue.a);
        // The range matches m_LightMin and m_LightMax set in Scenes.
        Assert.InRange(red.a, 0.2f, 0.8f);
        Assert.Equal(new Color(1, 0, 0, red.a), red);
        Assert.Equal(new Color(0, 0, 1, red.a), blue);
    }
    #endregion

    #region Rules
    [Fact]
    public void XdKeepsTheOpenPanel()
    {
        Scenes.Start();
        // With xd set, BTN_OpenPanel leaves the panels as they were.
        MenuManager.Instance.xd = true;
        MenuManager.Instance.BTN_OpenPanel(1);
        Assert.Equal(new[] { true, false }, Scenes.Panels.Select(_panel => _panel.activeSelf));
    }

    [Fact]
    public void VerticalInputWalksBackOrFrontAndRightInputUnflips()
    {
        StartLevel0();
        CharacterHandler character = Scenes.Characters[0];
        Move(0, 1);
        Assert.Equal("WalkBack", Animation(character));
        Move(0, -1);
        Assert.Equal("WalkFront", Animation(character));
        // Flipping left first makes the unflip on right input observable.
        Move(-1, 0);
        Move(1, 0);
        Assert.False(character.SpriteRenderer.flipX);
    }

    [Fact]
    public void SwitchWrapsAndIsRefusedWhenTheNextCharacterIsFinished()
    {
        StartLevel0();
        // Two switches with two characters wrap back to index 0.
        PlayerController.Instance.SwitchCharacter();
        PlayerController.Instance.SwitchCharacter();
        Engine.RunFrame();
        Assert.Equal(MarkerOver(0), Scenes.Marker.transform.position);
        // With the next character finished, the switch is refused and the marker stays over
        // CharacterA.
        Scenes.Characters[1].IsFinished = true;
        PlayerController.Instance.SwitchCharacter();
        Engine.RunFrame();
        Assert.Equal(MarkerOver(0), Scenes.Marker.transform.position);
    }

    [Fact]
    public void OtherObjectsAndPlainDoorsChangeNothing()
    {
        StartLevel0();
        CharacterHandler character = Scenes.Characters[0];
        // The box is not a character, so none of these triggers react. A null clip shows the plate
        // never played.
        Scenes.Enter(Scenes.Box, Scenes.Plate);
        Scenes.Enter(Scenes.Box, Scenes.DieZone);
        Scenes.Enter(Scenes.Box, Scenes.FinishDoor);
        Scenes.Enter(character.gameObject, Scenes.Door);
        Assert.False(Scenes.Door.GetComponent<Collider2D>().isTrigger);
        Assert.Null(Scenes.Plate.GetComponent<AudioSource>().lastPlayedClip);
        Assert.False(character.IsFinished);
        Assert.Same(character, Scenes.Characters[0]);
    }

    [Fact]
    public void UnknownOrMissingGroundGivesTheNoneClip()
    {
        StartLevel0();
        // A tile name neither stone nor wood.
        Scenes.Ground.SetTile(new Vector3Int(1, 0, 0), new TileBase { name = "Ground_Grass_0" });
        Scenes.Characters[0].gameObject.SendMessage("SendRayToGround");
        Assert.Equal("Step_None", Footstep(Scenes.Characters[0]));
        // An empty cell under CharacterB, while the ground collider is still hit.
        Scenes.Ground.SetTile(new Vector3Int(4, 0, 0), null);
        Scenes.Characters[1].gameObject.SendMessage("SendRayToGround");
        Assert.Equal("Step_None", Footstep(Scenes.Characters[1]));
        // Off the ground collider the ray hits nothing; the stone tile at the origin is not read.
        Scenes.Characters[1].transform.position = new Vector3(-2, 0.5f, 0);
        Scenes.Characters[1].gameObject.SendMessage("SendRayToGround");
        Assert.Equal("Step_None", Footstep(Scenes.Characters[1]));
    }

    [Fact]
    public void ObjectOutOfEveryCharactersRangeIsNotCarried()
    {
        StartLevel0();
        foreach (CharacterHandler character in Scenes.Characters)
        {
            // x 20 is 20 from the box at the origin, far beyond the carrying range of 3.
            character.transform.position = new Vector3(20, 0.5f, 0);
        }
        Input.SetMouseButton(0, true);
        Scenes.MoveMouse(1068);
        // Exact equality, because the box never moves at all.
        Assert.Equal(0f, Scenes.Box.transform.position.x);
    }

    [Fact]
    public void SetLevelStateSuccessJumpsToTheNextScene()
    {
        StartLevel0();
        LevelManager.Instance.SetLevelState(LevelStates.Success);
        Assert.Equal("MainMenu", Scene());
    }
    #endregion
}
