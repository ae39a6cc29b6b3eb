// The host's part, played here instead of the Unity editor and player: builds the Menu and World
// scenes in code, runs the frames and reads typed commands. Usage: dotnet run --project example [saves folder]
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;

public static class Host
{
    /// <summary>
    /// Reads one command a line until input ends and prints the screen after each; a command that
    /// throws prints its error and the usage, and the loop goes on.
    /// </summary>
    public static void Main(string[] args)
    {
        Application.persistentDataPath = args.Length > 0 ? args[0] : "saves";
        Start();
        Console.WriteLine(View());
        for (string line; (line = Console.ReadLine()) != null;)
        {
            try
            {
                Console.WriteLine(Run(line));
            }
            catch (Exception e)
            {
                Console.WriteLine(e.GetType().Name + ": " + e.Message + "\ncommands: press KEY | click BUTTON | move H V FRAMES | wait FRAMES");
            }
        }
    }

    public static void Start()
    {
        Engine.scenes["Menu"] = Menu;
        Engine.scenes["World"] = World;
        // Intro builds nothing, so loading it only destroys the objects that are not kept; without
        // this entry, Engine.LoadScene would throw on the lookup.
        Engine.scenes["Intro"] = delegate { };
        Engine.LoadScene("Menu");
        // LoadScene has already run Awake and OnEnable; this first frame runs Start and one
        // Update, so the first view shows the menu as started.
        Engine.Frame();
    }

    /// <summary>
    /// Runs one command and returns what is on screen after it.
    /// </summary>
    public static string Run(string line)
    {
        // RemoveEmptyEntries makes runs of spaces harmless, but a blank line leaves no words, and
        // words[0] then throws, which Main reports.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "press":
                // Enum.Parse ignores case, so "press return" gives KeyCode.Return; Frame clears
                // keysDown at its end, so the key is down for this one frame only.
                Input.keysDown.Add(Enum.Parse<KeyCode>(words[1], true));
                Engine.Frame();
                break;
            case "click":
                // Matches the GameObject's name, ignoring case, among visible buttons only: "click
                // nuevapartida" finds NuevaPartida once its panel is visible, and a button in a
                // panel at alpha 0 gives "no such button".
                Button button = Visible<Button>().FirstOrDefault(b => b.gameObject.name.Equals(words[1], StringComparison.OrdinalIgnoreCase));
                // A visible but dimmed button answers "takes no click", and its listeners do not
                // run.
                Console.WriteLine(button == null ? "no such button" : button.Click() ? "clicked" : "takes no click");
                Engine.Frame();
                break;
            case "move":
                // The axes stay set for all the frames and are then cleared, so "move 1 0 10"
                // holds right for 10 frames and later frames read 0.
                Input.axes["Horizontal"] = float.Parse(words[1]);
                Input.axes["Vertical"] = float.Parse(words[2]);
                Frames(int.Parse(words[3]));
                Input.axes.Clear();
                break;
            case "wait":
                Frames(int.Parse(words[1]));
                break;
            default:
                throw new FormatException(words[0]);
        }
        return View();
    }

    private static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame();
        }
    }

    public static string View()
    {
        // Lists the scene name, then each visible non-empty Text and TMP_Text, then the visible
        // buttons; a button that is shown but not Clickable is marked dimmed, as in a panel fading
        // out whose Fadeable has already cleared interactable.
        string view = "[" + Engine.scene + "]\n" + string.Concat(Visible<Text>().Select(t => t.text).Concat(Visible<TMP_Text>().Select(t => t.text)).Where(t => !string.IsNullOrEmpty(t)).Select(t => "  " + t + "\n"))
            + "  buttons:" + string.Concat(Visible<Button>().Select(b => " [" + b.gameObject.name + (b.Clickable ? "]" : " (dimmed)]")));
        if (MenuManager.MyInstance != null)
        {
            // Takes the first active Moveable, which in the Menu built here is the logo; GetBool
            // gives false for a flag that was never set.
            GameObject logo = GameObject.FindObjectOfType<Moveable>().gameObject;
            view += "\n  logo at " + logo.transform.localPosition + " scale " + logo.transform.localScale + (logo.GetComponent<Animator>().GetBool("Shrink") ? " shrinking" : "");
        }
        if (PlayerController.MyInstance != null)
        {
            // Each party member must carry Companion, HealthManager and OverdriveManager, as the
            // prefabs from Companion do; an event gets "(shown)" once its alreadyShown is set.
            view += "\n  player at " + PlayerController.MyInstance.transform.position + " facing " + PlayerController.MyInstance.MyLastMovement + ", camera at " + Camera.main.transform.position
                + string.Concat(Player.MyInstance.characters.Select(c => c.GetComponent<Companion>()).Select(c => "\n  " + c.profile.myName + ": health " + c.GetComponent<HealthManager>().MyCurrentHealth
                + ", overdrive " + c.GetComponent<OverdriveManager>().MyCurrentOverdrive + ", abilities: " + string.Join(", ", c.habilities.Select(h => h.MyName))))
                + "\n  events:" + string.Concat(GameObject.FindObjectsOfType<EventZone>().Select(e => " " + e.ID + (e.alreadyShown ? " (shown)" : "")));
        }
        return view;
    }

    /// <summary>
    /// Active, and not inside a CanvasGroup that is faded out.
    /// </summary>
    private static T[] Visible<T>() where T : Component
    {
        // FindObjectsOfType already skips inactive objects; this also drops any component with a
        // CanvasGroup at alpha 0 on itself or an ancestor, e.g. NuevaPartida while MainButtons is
        // at alpha 0.
        return GameObject.FindObjectsOfType<T>().Where(c => c.GetComponentsInParent<CanvasGroup>().All(g => g.alpha > 0)).ToArray();
    }

    private static void Menu()
    {
        // GameManager.Awake keeps this object across scene loads, so these managers carry into
        // World; a second Managers object, built when Menu loads again, is destroyed by its own
        // GameManager.
        GameObject managers = new GameObject("Managers");
        managers.AddComponent<GameManager>();
        SaveManager saveManager = managers.AddComponent<SaveManager>();
        Set(managers.AddComponent<SFXManager>(), "musicSource", managers.AddComponent<AudioSource>(), "soundSource", managers.AddComponent<AudioSource>(),
            "clips", new[] { new AudioClip { name = "menu" }, new AudioClip { name = "glitch" } });
        // Set runs before the scene is woken, so VideoManager.Awake finds videoPlayer already
        // filled; the clip names are the ones SFXManager and VideoManager look up.
        Set(managers.AddComponent<VideoManager>(), "videoPlayer", managers.AddComponent<VideoPlayer>(), "clips", new[] { new VideoClip { name = "transicion" } });
        managers.AddComponent<SceneChanger>();

        MenuManager menu = new GameObject("MenuManager").AddComponent<MenuManager>();
        Transform canvas = new GameObject("Canvas").transform;
        Fadeable pressKey = Panel("PressKey", canvas, true);
        Make<Text>("Text", pressKey.transform).text = "Pulsa cualquier tecla";
        GameObject logo = Make<Moveable>("Logo", canvas).gameObject;
        logo.transform.localScale = new Vector3(3, 3, 1);
        logo.AddComponent<GlitchEffect>();
        logo.AddComponent<Animator>();
        Animator background = Make<Animator>("Background", canvas);
        background.gameObject.AddComponent<GlitchEffect>();
        Fadeable mainPanel = Panel("MainMenu", canvas, true);
        Fadeable mainButtons = Panel("MainButtons", mainPanel.transform, false);
        AddButton(mainButtons.transform, "NuevaPartida", menu.ShowSavesPanel);
        CanvasGroup continueButton = AddButton(mainButtons.transform, "Continuar", menu.ContinueGame).gameObject.AddComponent<CanvasGroup>();
        CanvasGroup loadButton = AddButton(mainButtons.transform, "Cargar", menu.ShowLoadsPanel).gameObject.AddComponent<CanvasGroup>();
        Fadeable saves = Panel("Saves", canvas, false), loads = Panel("Loads", canvas, false), difficulty = Panel("Difficulty", canvas, false);
        ProfileButton[] profiles = new ProfileButton[3];
        // Builds three slots with IDs 1 to 3: each Saves slot, e.g. Partida2, gets a delete button
        // Borrar2 under its Existent content, and the Loads slots are Cargar1 to Cargar3.
        for (int i = 0; i < 3; i++)
        {
            profiles[i] = Slot<ProfileButton>(saves.transform, "Partida", i + 1, out Transform existent);
            AddButton(existent, "Borrar" + (i + 1), profiles[i].ConfirmToDelete);
            Slot<LoadProfileButton>(loads.transform, "Cargar", i + 1, out existent);
        }
        // Each button captures its own name, so clicking Normal writes a new save with difficulty
        // "Normal" at GameManager's current save path, then calls FreezeEnviroment.
        Button[] difficultyButtons = new[] { "Facil", "Normal", "Dificil" }.Select(name => AddButton(difficulty.transform, name, delegate
        {
            saveManager.NewSave(name);
            menu.FreezeEnviroment();
        })).ToArray();
        foreach (Fadeable panel in new[] { saves, loads, difficulty })
        {
            // Three buttons share the name Volver; click takes the first visible one, so the name
            // picks a single button only while just one of these panels is visible.
            AddButton(panel.transform, "Volver", menu.ReturnToPreviousPanel);
        }

        Fadeable confirm = Panel("Confirm", canvas, false);
        Set(confirm.gameObject.AddComponent<ConfirmProfilePanel>(), "title", Make<TMP_Text>("Title", confirm.transform),
            "yesButton", AddButton(confirm.transform, "Si", null), "noButton", AddButton(confirm.transform, "No", null));
        menu.screenCover = new GameObject("ScreenCover");
        menu.screenCover.transform.parent = canvas;
        menu.screenCover.SetActive(false);
        Set(menu, "pressKeyText", pressKey, "mainButtons", mainButtons, "secundaryButtons", Panel("SecundaryButtons", canvas, false), "mainMenuPanel", mainPanel,
            "difficultyPanel", difficulty, "savesPanel", saves, "loadsPanel", loads, "continueButton", continueButton, "loadGameButton", loadButton,
            "logo", logo, "targetLogoPos", new Vector3(0, 150, 0), "musicName", "menu", "bgAnimator", background,
            "firePSRight", Make<ParticleSystem>("FireRight", canvas), "firePSLeft", Make<ParticleSystem>("FireLeft", canvas), "difficultyButtons", difficultyButtons,
            "profiles", profiles, "glitchables", new[] { logo.GetComponent<GlitchEffect>(), background.GetComponent<GlitchEffect>() }, "intensity", 1f);
    }

    /// <summary>
    /// Runs after LoadScene has destroyed all objects that are not kept, so the managers from Menu
    /// are still present.
    /// </summary>
    private static void World()
    {
        GameObject player = new GameObject("Player");
        player.AddComponent<Animator>();
        player.AddComponent<Rigidbody2D>();
        GameObject[] companions = { Companion("Lia", 100, 0), Companion("Bruno", 80, 20), Companion("Sira", 60, 50) };
        Set(player.AddComponent<Player>(), "container", Make("Party", player.transform), "InitialCharactersPf", new[] { companions[0] });
        Set(player.AddComponent<PlayerController>(), "Speed", 300f, "inmunityTime", 1f);
        GameData data = new GameObject("GameData").AddComponent<GameData>();
        data.totalCompanions = companions;
        data.totalHabilities = new[] { "Fuego", "Hielo", "Cura" }.Select(Hability).ToArray();
        new GameObject("GameTools").AddComponent<GameTools>();
        Make<EventZone>("Chest", null).ID = "cofre";
        EventZone door = Make<EventZone>("Door", null);
        door.ID = "puerta";
        // The door starts already shown, so View lists it as "puerta (shown)" and the chest as
        // plain "cofre".
        door.alreadyShown = true;
        Make<Camera>("Main Camera", null).transform.localPosition = new Vector3(0, 0, -10);
        AddButton(new GameObject("Canvas").transform, "Guardar", Make<LoadScript>("LoadScript", null).Save);
    }

    private static GameObject Make(string name, Transform parent)
    {
        GameObject made = new GameObject(name);
        made.transform.parent = parent;
        return made;
    }

    private static T Make<T>(string name, Transform parent) where T : Component, new()
    {
        return Make(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// Sets serialized fields as the editor does: name, value, name, value...
    /// </summary>
    private static void Set(object target, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
        {
            // Each name must be an instance field of the target's runtime type or a non-private
            // field it inherits; otherwise GetField gives null and SetValue throws. An odd count
            // makes fields[i + 1] throw.
            target.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, fields[i + 1]);
        }
    }

    private static Fadeable Panel(string name, Transform parent, bool shown)
    {
        CanvasGroup group = Make<CanvasGroup>(name, parent);
        // Fadeable.Awake reads this alpha to decide whether the panel starts shown and clickable.
        group.alpha = shown ? 1 : 0;
        return group.gameObject.AddComponent<Fadeable>();
    }

    private static Button AddButton(Transform parent, string name, UnityAction onClick)
    {
        Button button = Make<Button>(name, parent);
        button.onClick.AddListener(onClick);
        return button;
    }

    private static T Slot<T>(Transform parent, string name, int id, out Transform existent) where T : UIButton, new()
    {
        // For example, name Partida and id 2 give Partida2, with the children Empty, showing
        // Vacio, and Existent, holding the Title, Date and Difficulty texts.
        GameObject slot = Make(name + id, parent);
        slot.AddComponent<Button>();
        slot.AddComponent<CanvasGroup>();
        CanvasGroup empty = Make<CanvasGroup>("Empty", slot.transform);
        Make<Text>("Text", empty.transform).text = "Vacio";
        CanvasGroup full = Make<CanvasGroup>("Existent", slot.transform);
        existent = full.transform;
        T button = slot.AddComponent<T>();
        Set(button, "ID", id.ToString(), "newContent", empty, "existentContent", full, "title", Make<Text>("Title", existent),
            "date", Make<Text>("Date", existent), "difficulty", Make<Text>("Difficulty", existent));
        return button;
    }

    // Prefabs are not in the scene: inactive, they are only copied.
    private static GameObject Prefab(string name)
    {
        GameObject prefab = new GameObject(name);
        // Instantiate copies this flag, so a copy also starts inactive until something activates
        // it, e.g. Companion.SetEnabled(true).
        prefab.SetActive(false);
        return prefab;
    }

    private static GameObject Companion(string name, float health, float overdrive)
    {
        GameObject prefab = Prefab(name);
        prefab.AddComponent<Companion>().profile = new CharacterProfile { myName = name };
        prefab.AddComponent<HealthManager>().MyCurrentHealth = health;
        prefab.AddComponent<OverdriveManager>().MyCurrentOverdrive = overdrive;
        return prefab;
    }

    private static GameObject Hability(string name)
    {
        GameObject prefab = Prefab(name);
        prefab.AddComponent<UIHability>().info = new HabilityInfo { MyName = name };
        return prefab;
    }
}
