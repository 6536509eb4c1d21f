using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the menu and Level0 through every feature, feeding input and running frames as Unity
/// would, and prints what each step did.
/// </summary>
public static class Program
{
    /// <summary>
    /// Each step drives the game only through the menu buttons, Input and whole frames, so the
    /// printed results follow from the scenes as Scenes builds them.
    /// </summary>
    public static void Main()
    {
        Scenes.Start();
        Print("menu opens", ActivePanels());
        MenuManager.Instance.BTN_OpenPanel(1);
        Print("menu panel 1", ActivePanels());
        MenuManager.Instance.BTN_PlayGame();
        // The frame after loading runs Level0 once before any input is fed.
        Engine.RunFrame();
        Print("play", "scene " + SceneManager.GetActiveScene().name);

        // Each direction in turn, ending on no input so the character is left standing.
        foreach ((float x, float y) in new[] { (1f, 0f), (-1f, 0f), (0f, 1f), (0f, -1f), (0f, 0f) })
        {
            Input.SetAxisRaw("Horizontal", x);
            Input.SetAxisRaw("Vertical", y);
            Engine.RunFrame();
            // Read on every pass, because each Level0 build replaces the Scenes.Characters array.
            CharacterHandler character = Scenes.Characters[0];
            Print($"move ({x}, {y})", $"velocity {character.Rigidbody2D.linearVelocity}, animation {character.GetComponent<Animator>().currentState}, flipX {character.SpriteRenderer.flipX}");
        }

        foreach (CharacterHandler character in Scenes.Characters)
        {
            // The walk animation's event calls this on the character.
            character.gameObject.SendMessage("SendRayToGround");
            // CharacterA starts over a stone cell and CharacterB over a wood cell, so the two
            // clips differ.
            Print("footstep of " + character.gameObject.name, character.GetComponent<AudioSource>().lastPlayedClip.name);
        }

        Input.SetAxisRaw("Horizontal", 1);
        Engine.RunFrame();
        // Horizontal stays held through the switch. The switching frame zeroes CharacterA, and the
        // held input moves CharacterB on the next frame at move speed 4.
        Input.PressKey(KeyCode.Tab);
        Engine.RunFrame();
        Print("switch", $"marker {Scenes.Marker.transform.position} over CharacterB, CharacterA velocity {Scenes.Characters[0].Rigidbody2D.linearVelocity}");
        Engine.RunFrame();
        Print("move after switch", "CharacterB velocity " + Scenes.Characters[1].Rigidbody2D.linearVelocity);
        // Released so no later step moves a character by accident.
        Input.SetAxisRaw("Horizontal", 0);

        Scenes.Enter(Scenes.Characters[1].gameObject, Scenes.Plate);
        PrintPlate("plate stepped on");
        Scenes.Exit(Scenes.Characters[1].gameObject, Scenes.Plate);
        PrintPlate("plate left");

        // Kept so the reload can be shown to have built new characters rather than reset the old
        // ones.
        CharacterHandler before = Scenes.Characters[0];
        Scenes.Enter(before.gameObject, Scenes.DieZone);
        Engine.RunFrame();
        Print("die zone", $"scene {SceneManager.GetActiveScene().name} reloaded with new characters: {Scenes.Characters[0] != before}");

        Input.mousePosition = new Vector3(1500, 540, 0);
        Engine.RunFrame();
        Print("mouse mask", "mouse x 1500 mirrored to world x -5, mask eases to " + Scenes.Mask.transform.position);
        // Mouse x 1068 is mirrored to world x -1, within reach of CharacterA at x 1.
        Scenes.MoveMouse(960);
        // The mouse is centred first, easing the mask back over the box at the origin, so the
        // click starts on the box.
        Input.SetMouseButton(0, true);
        Scenes.MoveMouse(1068);
        Print("mouse carry", "box carried to " + Scenes.Box.transform.position);
        Input.SetMouseButton(0, false);
        Scenes.MoveMouse(960);
        Print("mouse release", $"box dropped at {Scenes.Box.transform.position}, mask back at {Scenes.Mask.transform.position}");
        // Grabs the box where it was dropped, then pulls it towards world x -5. That is 6 from
        // CharacterA, beyond the carrying range of 3.
        Scenes.MoveMouse(1068);
        Input.SetMouseButton(0, true);
        Scenes.MoveMouse(1500);
        Print("mouse carry out of range", $"box stays at {Scenes.Box.transform.position} once out of the characters' reach, mask at {Scenes.Mask.transform.position}");
        Input.SetMouseButton(0, false);

        Print("drone lights", string.Join(", ", Scenes.Lights.Select(l => $"{l.gameObject.name} {l.color.r:0} {l.color.g:0} {l.color.b:0} alpha {l.color.a:0.00}")));

        // Only CharacterA finishes here, so the level stays and control passes to CharacterB.
        Scenes.Enter(Scenes.Characters[0].gameObject, Scenes.FinishDoor);
        Engine.RunFrame();
        Print("finish door", $"CharacterA finished {Scenes.Characters[0].IsFinished}, animation {Scenes.Characters[0].GetComponent<Animator>().currentState}, marker {Scenes.Marker.transform.position} over CharacterB");
        Scenes.Enter(Scenes.Characters[1].gameObject, Scenes.FinishDoor);
        Print("finish door", $"CharacterB finished {Scenes.Characters[1].IsFinished}");
        // With both characters finished, this frame ends the level and loads the next scene,
        // MainMenu.
        Engine.RunFrame();
        Print("level success", "scene " + SceneManager.GetActiveScene().name);
        // A second frame lets the rebuilt menu show its panels.
        Engine.RunFrame();
        Print("menu again", ActivePanels());

        MenuManager.Instance.BTN_QuitApp();
        Print("quit", "application quit " + Application.quitRequested);
    }

    private static string ActivePanels()
    {
        return "active panels: " + string.Join(", ", Scenes.Panels.Where(p => p.activeSelf).Select(p => p.name));
    }

    private static void PrintPlate(string _step)
    {
        Print(_step, $"door sprite {Scenes.Door.GetComponent<SpriteRenderer>().sprite.name}, trigger {Scenes.Door.GetComponent<Collider2D>().isTrigger}, plate sprite {Scenes.Plate.GetComponent<SpriteRenderer>().sprite.name}, clip {Scenes.Plate.GetComponent<AudioSource>().lastPlayedClip.name}");
    }

    private static void Print(string _step, string _result)
    {
        Console.WriteLine($"{_step}: {_result}");
    }
}
