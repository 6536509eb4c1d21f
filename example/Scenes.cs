using System.Collections.Generic;
using System.Reflection;
using FunkyCode;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;

/// <summary>
/// The host's part that the scene files play in Unity: builds the menu scene and Level0 from the
/// real classes when SceneManager makes one active, and sends the physics callbacks.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Both layers are also turned into masks below as 1 &lt;&lt; layer. The masks only match their
    /// objects while these numbers and the objects' layers agree.
    /// </summary>
    private const int GroundLayer = 8;
    private const int InteractiveLayer = 9;

    public static List<GameObject> Panels;

    public static CharacterHandler[] Characters;
    private static List<AudioClip> GroundClips;
    public static Tilemap Ground;
    public static GameObject Marker;
    public static GameObject Door;
    public static GameObject FinishDoor;
    public static GameObject Plate;
    public static GameObject DieZone;
    public static GameObject Mask;
    public static GameObject Box;
    public static Light2D[] Lights;

    /// <summary>
    /// Starts the game on the menu scene and runs its first frame
    /// </summary>
    public static void Start()
    {
        // Input is static and shared between runs, so held axes and buttons are cleared before
        // each start.
        Input.ResetInputAxes();
        // The screen centre is mouse x 960, which maps to world x 0, where the box sits.
        Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        // Removing before adding keeps Build subscribed once when Start runs again, as every test
        // does. Two subscriptions would build each scene twice.
        SceneManager.sceneLoaded -= Build;
        SceneManager.sceneLoaded += Build;
        SceneManager.LoadScene(SceneId.MainMenu.ToString());
        Engine.RunFrame();
    }

    /// <summary>
    /// Moves the mouse along the screen's middle row and runs a second of frames
    /// </summary>
    public static void MoveMouse(float _x)
    {
        Input.mousePosition = new Vector3(_x, Screen.height / 2f, 0);
        // At 5 x 0.02 = 0.1 of the remaining gap per frame, 60 frames leave 0.9^60 ≈ 0.002 of it.
        // For a 1-unit move, that is within the tests' two-decimal checks.
        for (int i = 0; i < 60; i++)
        {
            Engine.RunFrame();
        }
    }

    #region Physics Callbacks
    public static void Enter(GameObject _other, GameObject _trigger)
    {
        // The trigger's handler receives the other object's Collider2D, as Unity's physics
        // callback would.
        _trigger.SendMessage("OnTriggerEnter2D", _other.GetComponent<Collider2D>());
    }

    public static void Exit(GameObject _other, GameObject _trigger)
    {
        _trigger.SendMessage("OnTriggerExit2D", _other.GetComponent<Collider2D>());
    }
    #endregion

    #region Scene Building
    private static void Build(Scene _scene)
    {
        // Every load, including a Level0 reload, builds fresh objects and replaces the static
        // fields, so earlier references go stale.
        if (_scene.name == SceneId.MainMenu.ToString())
        {
            // Order matters: index 0 is the main panel, and index 1 is what BTN_OpenPanel(1)
            // opens.
            Panels = new List<GameObject> { new GameObject("MainPanel"), new GameObject("OptionsPanel") };
            Set(new GameObject("MenuManager").AddComponent<MenuManager>(), "m_MenuPanels", Panels);
        }
        else if (_scene.name == SceneId.Level0.ToString())
        {
            BuildLevel0();
        }
    }

    private static void BuildLevel0()
    {
        new GameObject("InputManager").AddComponent<InputManager>();
        new GameObject("SoundManager").AddComponent<SoundManager>();

        // Stone under cells 0 to 2, wood under 3 to 5, with one ground collider over them.
        GameObject ground = Make("Ground", new Vector3(3, 0.5f, 0), GroundLayer);
        // The collider is centred on x 3, so it spans x 0 to 6 and y 0 to 1. A ray from x -2
        // therefore misses it.
        ground.AddComponent<BoxCollider2D>().size = new Vector2(6, 1);
        Ground = ground.AddComponent<Tilemap>();
        for (int i = 0; i < 3; i++)
        {
            Ground.SetTile(new Vector3Int(i, 0, 0), new TileBase { name = "Ground_Stone_" + i });
            Ground.SetTile(new Vector3Int(i + 3, 0, 0), new TileBase { name = "Ground_Wood_" + i });
        }
        // Step_None comes first. The tests expect it for an unknown tile name, an empty cell, and
        // no ground hit.
        GroundClips = new List<AudioClip> { new AudioClip { name = "Step_None" }, new AudioClip { name = "Step_Stone" }, new AudioClip { name = "Step_Wood" } };
        // CharacterA at x 1 stands over stone cell 1, and CharacterB at x 4 over wood cell 4.
        // CharacterA is index 0.
        Characters = new[] { MakeCharacter("CharacterA", 1), MakeCharacter("CharacterB", 4) };

        Marker = new GameObject("SelectedMarker");
        PlayerController player = new GameObject("PlayerController").AddComponent<PlayerController>();
        Set(player, "m_Characters", new List<CharacterHandler>(Characters));
        // The marker sits one unit above the selected character, which the tests' MarkerOver
        // mirrors.
        Set(player, "m_Offset", new Vector3(0, 1, 0));
        // Gives the velocity of ±4 the tests expect for full input.
        Set(player, "m_MoveSpeed", 4f);
        Set(player, "m_SelectedObject", Marker);

        LevelManager level = new GameObject("LevelManager").AddComponent<LevelManager>();
        Set(level, "m_CurrentScene", SceneId.Level0);
        // MainMenu as next scene makes a level success return to the menu.
        Set(level, "m_NextScene", SceneId.MainMenu);

        // The plain door must exist before the plate, which takes its DoorController.
        Door = MakeDoor("Door", false);
        FinishDoor = MakeDoor("FinishDoor", true);
        Plate = Make("PressurePlate", new Vector3(7, 0.5f, 0));
        Plate.AddComponent<BoxCollider2D>().isTrigger = true;
        PressurePlateController plate = Plate.AddComponent<PressurePlateController>();
        Set(plate, "m_DoorController", Door.GetComponent<DoorController>());
        Set(plate, "m_PressureSprites", new List<Sprite> { new Sprite { name = "Plate_Up" }, new Sprite { name = "Plate_Pressed" } });
        Set(plate, "m_SpriteRenderer", Plate.AddComponent<SpriteRenderer>());
        Set(plate, "m_PressureClip", new AudioClip { name = "Plate_Click" });
        Set(plate, "m_As", Plate.AddComponent<AudioSource>());
        DieZone = Make("DieZone", new Vector3(0, -3, 0));
        DieZone.AddComponent<BoxCollider2D>().isTrigger = true;
        DieZone.AddComponent<DieController>();

        // The hold point is the masking object, so what is carried follows the mirrored mouse.
        Mask = new GameObject("MaskingObject");
        // The box sits at the origin, which is world x 0 under the centred mouse.
        Box = Make("Box", new Vector3(0, 0, 0), InteractiveLayer);
        Box.AddComponent<BoxCollider2D>();
        MouseManager mouse = new GameObject("MouseManager").AddComponent<MouseManager>();
        Set(mouse, "m_MaskingObject", Mask);
        Set(mouse, "m_MaskingObjectDamping", 5f);
        Set(mouse, "m_MainCamera", Make("MainCamera", new Vector3(0, 0, -10)).AddComponent<Camera>());
        Set(mouse, "m_CarryingRatio", 10f);
        Set(mouse, "m_InteractionLayerMask", (LayerMask)(1 << InteractiveLayer));
        // From CharacterA at x 1, a hold point at x -1 (distance 2) is in reach, but x -5
        // (distance 6) is not.
        Set(mouse, "m_CarryingRange", 3f);
        Set(mouse, "m_CarryHoldTransform", Mask.transform);

        Lights = new[] { new GameObject("DroneLightRed").AddComponent<Light2D>(), new GameObject("DroneLightBlue").AddComponent<Light2D>() };
        Lights[0].color = new Color(1, 0, 0, 1);
        Lights[1].color = new Color(0, 0, 1, 1);
        DroneLightController drone = new GameObject("Drone").AddComponent<DroneLightController>();
        Set(drone, "m_Lights", new List<Light2D>(Lights));
        // Both lights share one alpha within this range, and their RGB is left as set above.
        Set(drone, "m_LightMin", 0.2f);
        Set(drone, "m_LightMax", 0.8f);
    }

    private static CharacterHandler MakeCharacter(string _name, float _x)
    {
        GameObject character = Make(_name, new Vector3(_x, 0.5f, 0));
        character.AddComponent<BoxCollider2D>();
        CharacterHandler handler = character.AddComponent<CharacterHandler>();
        handler.SpriteRenderer = character.AddComponent<SpriteRenderer>();
        CharacterAnimationController animation = character.AddComponent<CharacterAnimationController>();
        Set(animation, "m_Animator", character.AddComponent<Animator>());
        // The character's own transform is its leg: the footstep ray starts at its feet.
        CharacterSoundController sound = character.AddComponent<CharacterSoundController>();
        Set(sound, "m_PlayerLegTransform", character.transform);
        Set(sound, "m_GroundSounds", GroundClips);
        Set(sound, "m_CharacterAudioSource", character.AddComponent<AudioSource>());
        Set(sound, "m_GroundTileMap", Ground);
        Set(sound, "m_GroundLayer", (LayerMask)(1 << GroundLayer));
        Set(handler, "m_CharacterSoundController", sound);
        Set(handler, "m_CharacterAnimationController", animation);
        Set(handler, "m_Rigidbody2D", character.AddComponent<Rigidbody2D>());
        return handler;
    }

    /// <summary>
    /// A door with its closed and open sprites; the finish door stands open.
    /// </summary>
    private static GameObject MakeDoor(string _name, bool _isFinishDoor)
    {
        GameObject door = new GameObject(_name);
        DoorController controller = door.AddComponent<DoorController>();
        Set(controller, "m_DoorSprites", new List<Sprite> { new Sprite { name = _name + "_Closed" }, new Sprite { name = _name + "_Open" } });
        Set(controller, "m_IsFinishDoor", _isFinishDoor);
        Set(controller, "m_DoorSR", door.AddComponent<SpriteRenderer>());
        Set(controller, "m_DoorCollider", door.AddComponent<BoxCollider2D>());
        controller.ToggleDoorState(_isFinishDoor);
        return door;
    }

    private static GameObject Make(string _name, Vector3 _position, int _layer = 0)
    {
        GameObject gameObject = new GameObject(_name) { layer = _layer };
        gameObject.transform.position = _position;
        return gameObject;
    }

    /// <summary>
    /// Sets a [SerializeField] field as a scene file would
    /// </summary>
    private static void Set(object _target, string _field, object _value)
    {
        // GetField returns null for a misspelt or renamed field, so this throws
        // NullReferenceException. Private fields of base classes are not found from GetType()
        // either.
        _target.GetType().GetField(_field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(_target, _value);
    }
    #endregion
}
