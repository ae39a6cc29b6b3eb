/*
 * Drives the game's menu and world scenes through Host with typed commands, then checks the text
 * view each command returns and the lines the engine logs. Each test starts from a reset engine
 * and a fresh temporary persistentDataPath, which Dispose deletes. Helpers write slots directly
 * through GameManager and SaveManager. Restart resets the engine but keeps that folder, so a test
 * can write a slot and then see it from the title. Engine, Host and the MyInstance singletons are
 * static, so the assembly runs tests one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job, run through the example's scenes with typed commands, each in its own saves folder.
/// </summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// The constructor points Engine.Log at this list's Add, so it holds every logged line; tests
    /// search it for music, sound and video events.
    /// </summary>
    private readonly List<string> log = new List<string>();

    public GameTests()
    {
        Engine.Reset();
        // This is set before Host.Start, so the game starts with this test's own empty folder as
        // its persistent data path.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Engine.Log = log.Add;
        Host.Start();
    }

    public void Dispose()
    {
        // The delete is recursive, so it removes every save the test wrote.
        Directory.Delete(Application.persistentDataPath, true);
    }

    private static string Play(params string[] commands)
    {
        // ToArray makes every command run in order before the last view is taken. With only Last
        // over the Select, LINQ may run the selector on the final element alone. An empty command
        // list makes Last throw.
        return commands.Select(Host.Run).ToArray().Last();
    }

    private static string SlotPath(int id)
    {
        return GameManager.MyInstance.FormatPathID(id.ToString());
    }

    // A new game in the slot, as the difficulty buttons write it.
    private static void NewSave(int id, string difficulty)
    {
        // SaveManager.NewSave takes no path, so the slot must be made current first.
        GameManager.MyInstance.SetCurrentSavePath(SlotPath(id));
        SaveManager.MyInstance.NewSave(difficulty);
    }

    // A new run of the game, at the title.
    private static void Restart()
    {
        // persistentDataPath is left as it is, so slots saved before the restart are still on disk
        // at the title.
        Engine.Reset();
        Host.Start();
    }

    // Plays a new game in the slot: Lia hurt and given Cura, Bruno joined with Hielo, a walk right,
    // the chest's event seen; then saves.
    private static void PlayAndSave(int id)
    {
        NewSave(id, "Normal");
        Engine.LoadScene("World");
        Companion lia = Player.MyInstance.GetCompanion("Lia");
        // Setting 42 makes the saved health differ from the full 100 that a fresh save shows.
        lia.GetComponent<HealthManager>().MyCurrentHealth = 42;
        // Index 2 of the ability list is read back from the save as Cura.
        lia.AddHability(GameData.MyInstance.totalHabilities[2]);
        Player.MyInstance.AddCompanion(GameData.MyInstance.totalCompanions[1], new CompanionData("Bruno", 30, 5, new List<HabilityInfo> { new HabilityInfo { MyName = "Hielo" } }));
        // The first zone is marked as seen, so both events read as shown once saved.
        GameObject.FindObjectsOfType<EventZone>()[0].alreadyShown = true;
        // Ten frames of rightward input end at x 1.2, which later tests read back as the saved
        // position.
        Play("move 1 0 10", "click Guardar");
    }

    [Fact]
    public void TitlePlaysMusicTakesContinueAndLoadOnlyWithASaveAndSkipsTheIntroOnceStarted()
    {
        // The constructor's Host.Start already brought up the title, so the music is logged before
        // any command runs.
        Assert.Contains("music plays: menu", log);
        // With no save on disk, clicking the dimmed Continuar changes nothing.
        Assert.Contains("[Continuar (dimmed)] [Cargar (dimmed)]", Play("press Space", "wait 60", "click Continuar", "wait 5"));
        Assert.DoesNotContain(log, line => line.StartsWith("video"));
        NewSave(1, "Normal");
        Restart();
        // Once the menu is marked as started, reloading Menu skips the key prompt and shows the
        // logo at its final scale 2 straight away.
        GameManager.MyInstance.menuStarted = true;
        Engine.LoadScene("Menu");
        string view = Play("wait 1");
        Assert.DoesNotContain("Pulsa", view);
        Assert.Contains("logo at (0, 150, 0) scale (2, 2, 1)", view);
        Assert.Contains("[NuevaPartida] [Continuar] [Cargar]", view);
    }

    [Fact]
    public void AKeyPressHidesThePromptAndBringsInTheLogoAndButtonsOnce()
    {
        // A mouse button does not count as the key press: the prompt is still up 30 frames later.
        Assert.Contains("Pulsa cualquier tecla", Play("press Mouse1", "wait 30"));
        string view = Play("press Return", "wait 60");
        Assert.DoesNotContain("Pulsa", view);
        // Sixty frames after the press, the logo is still at scale 3 and shrinking toward scale 2.
        Assert.Contains("logo at (0, 150, 0) scale (3, 3, 1) shrinking", view);
        Assert.Contains("[NuevaPartida] [Continuar (dimmed)] [Cargar (dimmed)]", view);
        // A second Return after the start does not replay the glitch, so the log holds that sound
        // once.
        Play("press Return", "wait 60");
        Assert.Single(log, "sound plays: glitch");
    }

    [Fact]
    public void NewGameShowsEachSlotsSaveOrEmptyContent()
    {
        NewSave(2, "Dificil");
        Restart();
        // The date is taken in the same test that wrote the save, and is shown as day/month/year
        // with no zero padding.
        DateTime now = DateTime.Now;
        string view = Play("press Space", "wait 60", "click NuevaPartida", "wait 30");
        Assert.Contains($"  Vacio\n  Partida 2\n  Ultima vez guardado: {now.Day}/{now.Month}/{now.Year}\n  Dificultad: Dificil\n  Vacio\n", view);
    }

    [Fact]
    public void AnEmptySlotOpensDifficultyAndBecomesTheSavePath()
    {
        Assert.Contains("buttons: [Facil] [Normal] [Dificil] [Volver]", Play("press Space", "wait 60", "click NuevaPartida", "wait 30", "click Partida3", "wait 30"));
        Assert.Equal(SlotPath(3), GameManager.MyInstance.GetCurrentSavePath());
        Assert.Contains("buttons: [Partida1] [Partida2] [Partida3] [Volver]", Play("click Volver", "wait 30"));
    }

    [Fact]
    public void AnOccupiedSlotAsksBeforeReplacing()
    {
        NewSave(1, "Facil");
        Restart();
        string view = Play("press Space", "wait 60", "click NuevaPartida", "wait 30", "click Partida1", "wait 30");
        Assert.Contains("¿Estas seguro que quieres reemplazar la partida 1?", view);
        // While the question is shown, the slot buttons are dimmed.
        Assert.Contains("[Partida1 (dimmed)] [Borrar1 (dimmed)] [Partida2 (dimmed)]", view);
        view = Play("click No", "wait 30");
        Assert.DoesNotContain("¿", view);
        Assert.Contains("[Partida1] [Borrar1] [Partida2]", view);
        // Si deletes the old file before any difficulty is chosen and keeps the slot as the
        // current save path.
        Assert.Contains("buttons: [Facil] [Normal] [Dificil]", Play("click Partida1", "wait 30", "click Si", "wait 30"));
        Assert.False(SaveSystem.PathExists(SlotPath(1)));
        Assert.Equal(SlotPath(1), GameManager.MyInstance.GetCurrentSavePath());
    }

    [Fact]
    public void DeletingASlotAsksFirstAndXOutsideTheEditorDeletesNothing()
    {
        NewSave(1, "Facil");
        NewSave(2, "Normal");
        Restart();
        Assert.Contains("¿Estas seguro que quieres borrar la partida 2?", Play("press Space", "wait 60", "click NuevaPartida", "wait 30", "click Borrar2", "wait 30"));
        Play("click No", "wait 30");
        Assert.True(SaveSystem.PathExists(SlotPath(2)));
        // After Si, slot 2 reads Vacio like slot 3, and slot 1 keeps its Facil row.
        Assert.Contains("Dificultad: Facil\n  Vacio\n  Vacio\n", Play("click Borrar2", "wait 30", "click Si", "wait 30"));
        Assert.False(SaveSystem.PathExists(SlotPath(2)));
        // X outside the editor leaves slot 1 on disk.
        Play("press X");
        Assert.True(SaveSystem.PathExists(SlotPath(1)));
    }

    [Fact]
    public void ChoosingADifficultyWritesTheSlotFreezesTheMenuAndPlaysTheIntro()
    {
        Play("press Space", "wait 60", "click NuevaPartida", "wait 30", "click Partida2", "wait 30");
        string view = Play("click Dificil", "wait 10");
        Assert.Contains("[Facil (dimmed)] [Normal (dimmed)] [Dificil (dimmed)]", view);
        Assert.DoesNotContain("logo at (0, 150, 0)", view);
        // The click alone wrote the slot: a profile with the difficulty and no player data yet.
        SaveData save = SaveManager.MyInstance.Load(SlotPath(2));
        Assert.Equal("Dificil", save.MyProfileData.MyDifficulty);
        Assert.Null(save.MyPlayerData);
        // The one Animator without a Moveable is stopped.
        Assert.False(GameObject.FindObjectsOfType<Animator>().Single(a => a.GetComponent<Moveable>() == null).enabled);
        Assert.All(GameObject.FindObjectsOfType<ParticleSystem>(), fire => Assert.False(fire.isPlaying));
        Assert.Contains("music stops", log);
        // After 80 more frames the transition video has played and the scene is Intro.
        Play("wait 80");
        Assert.Contains("video plays: transicion", log);
        Assert.Equal("Intro", Engine.scene);
    }

    [Fact]
    public void ContinueAndLoadOpenWorldWithTheirSlotAndBackReturns()
    {
        NewSave(2, "Facil");
        foreach (int id in new[] { 1, 3 })
        {
            NewSave(id, "Normal");
            // Slots 1 and 3 are backdated by one and three minutes, so slot 2 is the newest and
            // Continuar must pick it.
            File.SetLastWriteTimeUtc(SlotPath(id), DateTime.UtcNow.AddMinutes(-id));
        }
        Restart();
        Play("press Space", "wait 60", "click Continuar", "wait 3");
        Assert.Equal("World", Engine.scene);
        Assert.Equal(SlotPath(2), GameManager.MyInstance.GetCurrentSavePath());
        SaveSystem.DeletePath(SlotPath(2));
        Restart();
        // Slot 2 was deleted, so Cargar2 stays in Menu, while Cargar3 opens World.
        Play("press Space", "wait 60", "click Cargar", "wait 30", "click Cargar2", "wait 3");
        Assert.Equal("Menu", Engine.scene);
        Play("click Cargar3", "wait 3");
        Assert.Equal(SlotPath(3), GameManager.MyInstance.GetCurrentSavePath());
        Assert.Equal("World", Engine.scene);
        Restart();
        // X on the load list deletes nothing here, and Volver brings back the title buttons with
        // Continuar and Cargar still active.
        Play("press Space", "wait 60", "click Cargar", "wait 30", "press X");
        Assert.Contains("[NuevaPartida] [Continuar] [Cargar]", Play("click Volver", "wait 30"));
    }

    [Fact]
    public void WorldAppliesTheSaveAndASaveWithoutPlayerDataLeavesTheScene()
    {
        NewSave(2, "Normal");
        Engine.LoadScene("World");
        // A fresh save shows the player at the origin facing down and Lia at full health; only
        // puerta is marked as shown.
        Assert.Contains("player at (0, 0, 0) facing (0, -1), camera at (0, 0, -10)\n  Lia: health 100, overdrive 0, abilities: \n  events: cofre puerta (shown)", Host.View());
        // PlayAndSave runs NewSave on slot 2 again, so the saved state is built from scratch.
        PlayAndSave(2);
        Restart();
        Play("press Space", "wait 60", "click Continuar", "wait 3");
        Engine.LoadScene("World");
        // Reloading World applies the slot: x 1.2 facing right, Lia at 42 with Cura, Bruno as
        // given, and both events shown.
        Assert.Contains("player at (1.2, 0, 0) facing (1, 0), camera at (1.2, 0, -10)\n  Lia: health 42, overdrive 0, abilities: Cura\n  Bruno: health 30, overdrive 5, abilities: Hielo\n  events: cofre (shown) puerta (shown)", Host.View());
        // A saved event with no zone in the scene is skipped, and the others still load.
        EventZone lake = new GameObject("Lake").AddComponent<EventZone>();
        lake.ID = "lago";
        // The lake entry is saved first, so its missing zone is met before the others on the next
        // load.
        SaveManager.MyInstance.Save(SlotPath(2), GameObject.FindObjectsOfType<EventZone>().OrderBy(e => e != lake).ToArray());
        Engine.LoadScene("World");
        Assert.Contains("events: cofre (shown) puerta (shown)", Host.View());
    }

    [Fact]
    public void SaveInWorldKeepsTheSlotsProfileWritesTheSceneAndBecomesTheContinueSlot()
    {
        NewSave(3, "Dificil");
        // Slot 3 is backdated so that slot 2, written next, is the newest and becomes the continue
        // slot.
        File.SetLastWriteTimeUtc(SlotPath(3), DateTime.UtcNow.AddMinutes(-1));
        PlayAndSave(2);
        SaveData save = SaveManager.MyInstance.Load(SlotPath(2));
        // The profile written by NewSave survives the in-world save.
        Assert.Equal(("Partida", "Normal", DateTime.Now.Year), (save.MyProfileData.MyName, save.MyProfileData.MyDifficulty, save.MyProfileData.MyYear));
        PlayerData player = save.MyPlayerData;
        Assert.Equal("1.2 0 1 0", $"{player.MyPos_x:0.##} {player.MyPos_y:0.##} {player.MyDir_x} {player.MyDir_y}");
        Assert.Equal(new[] { "Lia 42 0 Cura", "Bruno 30 5 Hielo" }, save.MyPlayerData.MyCompanions.Select(c => $"{c.MyName} {c.MyHealth} {c.MyOverdrive} {string.Join(",", c.MyHabilities.Select(h => h.MyName))}"));
        Assert.Equal(new[] { "cofre True", "puerta True" }, save.MyEvents.Select(e => e.MyID + " " + e.IsAlreadyShown));
        Assert.Equal(SlotPath(2), SaveManager.MyInstance.GetContinuePath());
    }

    [Fact]
    public void ThePlayerWalksByTheAxesStopsOnCallIsImmuneAfterAHitAndSurvivesSceneLoads()
    {
        NewSave(1, "Normal");
        Engine.LoadScene("World");
        // Half-axis input moves nothing and keeps the starting downward facing.
        Assert.Contains("player at (0, 0, 0) facing (0, -1)", Play("move 0.5 -0.5 10"));
        // Diagonal input is normalized: the 1.2 of a straight ten-frame walk becomes 1.2 / √2 ≈
        // 0.85 on each axis.
        Assert.Contains("player at (0.85, 0.85, 0) facing (1, 1)", Play("move 1 1 10"));
        PlayerController controller = PlayerController.MyInstance;
        controller.StopMoving();
        Assert.Contains("player at (0.85, 0.85, 0)", Play("move -1 0 10"));
        controller.ContinueMoving();
        // After ContinueMoving the same walk works again: 0.85 − 1.2 = −0.35.
        Assert.Contains("player at (-0.35, 0.85, 0) facing (-1, 0)", Play("move -1 0 10"));
        Play("wait 30");
        Assert.False(controller.IsInmune);
        // Completing the counter makes the player immune by the next frame, and 50 frames later
        // the immunity has run out.
        controller.CompleteInmunityTimeCounter();
        Play("wait 1");
        Assert.True(controller.IsInmune);
        Play("wait 50");
        Assert.False(controller.IsInmune);
        Engine.LoadScene("World");
        // Reloading World keeps the one PlayerController instance and its position.
        Assert.Same(controller, Assert.Single(GameObject.FindObjectsOfType<PlayerController>()));
        Assert.Contains("player at (-0.35, 0.85, 0)", Host.View());
    }
}
