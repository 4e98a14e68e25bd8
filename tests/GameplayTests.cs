/*
 * Drives the game the way a player would, through Program.Do commands and direct frames, and
 * checks the outcome through Program.State, Scenes' references and component values. Every test
 * reopens the menu with Program.Start; loading a scene clears the engine's objects. Input axes are
 * static, though, so Level zeroes them before playing. The helpers at the end turn positions into
 * moves: walk one axis at a time until within 0.1, press Fire1 to take or drop, then wait whole
 * frames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the game through the example's scenes, as the example plays them.</summary>
public class GameplayTests
{
    [Fact]
    public void OrderTimeAddsWaitingToProcessorTimeAndProcessingTimeIsProcessorTimeOnly()
    {
        var options = new GameObject("Options").AddComponent<GameOptions>();
        options.MaxNumberOfItems = 2;
        options.TimeInProcessor = new List<float> { 1, 2 };
        options.TimeToBeProcessed = new List<float> { 10, 20 };
        // Each order's time is expected to be its waiting time plus its processor time: 10 + 1 and
        // 20 + 2.
        Assert.Equal(new[] { 11f, 22f }, options.GetTimeToBeProcessed());
        Assert.Equal(1f, options.GetTimeInProcessorByNumber(1));
    }

    [Fact]
    public void MenuButtonsAndKeysLoadTheScenes()
    {
        // Registering again overwrites the builders, and the zero-second frame loads a fresh menu.
        Program.Start();
        Assert.Equal(1, Open("click PlayGame"));
        Assert.Equal(2, Open("press Next"));
        Assert.Equal(3, Open("click LoadNextScene"));
        Program.Do("click ResumeGame");
        Program.Do("axis Horizontal 1");
        Program.Do("wait 0.5");
        // Reloading rebuilds the level, so the player is back at x = 0 after moving right for half
        // a second.
        Assert.Equal(3, Open("click ReloadScene"));
        Assert.Equal(0, Scenes.Player.transform.position.x);
        Assert.Equal(6, Open("click LoadDemoScene"));
        // Next from the demo scene, index 6, is expected to wrap round to the menu.
        Assert.Equal(0, Open("press Next"));
        Assert.Equal(1, Open("press Next"));
        Assert.Equal(0, Open("press Menu"));
        Open("click PlayGame");
        Assert.Equal(0, Open("click GoToMenu"));
        bool quit = false;
        // Main never ran here, so this handler is the only one that sees the quit.
        Application.quitting += () => quit = true;
        Program.Do("click QuitGame");
        Assert.True(quit);
    }

    [Fact]
    public void LevelOpensPausedAndPauseToggles()
    {
        Program.Start();
        Assert.StartsWith("scene 1, paused, 1600x900", Program.Do("click PlayGame"));
        Assert.StartsWith("scene 1, running", Program.Do("click ResumeGame"));
        Assert.StartsWith("scene 1, paused", Program.Do("click ReloadScene"));
        Assert.StartsWith("scene 1, running", Program.Do("press Pause"));
        Assert.StartsWith("scene 1, paused", Program.Do("press Pause"));
        Program.Do("click ResumeGame");
        Assert.StartsWith("scene 1, paused", Program.Do("click PauseGame"));
    }

    [Fact]
    public void PlayerRunsTowardTheAxesAtTheZonesSpeed()
    {
        Level();
        Program.Do("axis Horizontal 1");
        Program.Do("wait 1");
        // One second at axis 1 is expected to cover about 5 units, heading along +x, which reads
        // as about 90 degrees.
        Assert.InRange(Player.x, 4.8f, 5.1f);
        Assert.InRange(Scenes.Player.transform.rotation.eulerAngles.y, 89, 91);
        WalkTo(-10, 0);
        // Half a second near the slow zone at x = -10 is expected to cover about 1 unit, and near
        // the fast zone about 2.5.
        Assert.InRange(Distance("axis Horizontal 1"), 0.9f, 1.1f);
        WalkTo(10, 0);
        Assert.InRange(Distance("axis Horizontal -1"), 2.4f, 2.6f);

        Program.Do("click LoadDemoScene");
        Program.Do("click ResumeGame");
        float first = Distance("axis Horizontal 1");
        // In the demo the second half-second is expected to cover more than twice the first.
        Assert.True(Distance("axis Horizontal 1") > 2 * first);
    }

    [Fact]
    public void FireCarriesTheHoveredItemInHandAndDropsIt()
    {
        Level();
        Take(3);
        ItemBehaviour item = Held();
        Assert.Equal(3, item.GetNumber());
        WalkTo(0, 0);
        // The held item is expected to sit 1.5 above the player, at the hand.
        Assert.Equal(Player + new Vector3(0, 1.5f, 0), item.transform.position);
        Assert.True(Scenes.Player.GetComponent<Animator>().GetBool("pega"));
        Program.Do("press Fire1");
        Program.Do("wait 0.5");
        Assert.True(item.IsAvailable());
        // The dropped item falls to the floor at y = 0.
        Assert.Equal(0, item.transform.position.y);
        Assert.False(Scenes.Player.GetComponent<Animator>().GetBool("pega"));
    }

    [Fact]
    public void EachShelfHoldsItsNumberAndRefillsWhenTaken()
    {
        Level();
        for (int number = 1; number <= 8; number++)
        {
            ItemBehaviour item = Program.Active<ItemBehaviour>().Single(i => i.transform.position == new Vector3(2 * number - 9, 1, 4));
            Assert.Equal(number, item.GetNumber());
            Assert.True(item.IsSlotted());
            // Only the art child for the item's own number is expected to be active.
            Assert.Equal(new[] { "Art" + number }, Engine.Objects.Where(o => o.transform.parent == item.transform && o.activeSelf).Select(o => o.name));
        }
        Take(2);
        Program.Do("wait 2");
        Assert.Contains(Program.Active<ItemBehaviour>(), i => i != Held() && i.GetNumber() == 2 && i.IsSlotted());
    }

    [Fact]
    public void FreeItemsVanishBackToTheTableOrForALife()
    {
        Level();
        Take(8);
        // (7, 0) is away from any slot, so the item lies free. After 4.1 seconds it is expected to
        // be gone and the lives to fall from 10 to 9.
        DropAt(7, 0);
        Program.Do("wait 4.1");
        Assert.DoesNotContain(Program.Active<ItemBehaviour>(), i => i.IsAvailable());
        Assert.Equal(9, Scenes.Lives.value);

        Take(8);
        // (4, -4) is the table. A second item dropped just off it is expected to leave the first
        // one slotted.
        DropAt(4, -4);
        ItemBehaviour first = Program.Active<ItemBehaviour>().Single(i => i.IsSlotted() && i.transform.position == new Vector3(4, 1, -4));
        Program.Do("press Fire1");
        DropAt(4, -1);
        Program.Do("wait 4.1");
        Assert.True(first.IsSlotted());
        Assert.Equal(new Vector3(4, 1, -4), first.transform.position);

        WalkTo(4, -4);
        Program.Do("press Fire1");
        DropAt(7, 2);
        Take(8);
        DropAt(4, -4);
        Program.Do("wait 2");
        Assert.False(first.gameObject.activeSelf);
        Assert.Equal(8, Scenes.Lives.value);
    }

    [Fact]
    public void ProcessorCountsDownTheDroppedItemUntilItsOrderIsConsumed()
    {
        Level();
        int[] queue = Numbers();
        // The processor is at (0, -4). After 1.5 seconds its panel is expected to show the item's
        // number while the slider counts down.
        Carry(queue[0]);
        Program.Do("wait 1.5");
        Assert.Equal(queue[0].ToString(), Scenes.ProcessorPanel.GetComponent<Text>().text);
        float before = Processor();
        Program.Do("wait 1");
        Assert.True(Processor() < before);
        // Fire1 next to the processor is expected to take the item back out and leave the
        // processor idle. The second press drops it in again.
        Assert.Contains("processor: idle", Program.Do("press Fire1"));
        Program.Do("press Fire1");
        Program.Do("wait 12");
        Assert.Equal(queue.Skip(1), Numbers().Take(4));
        Assert.Contains("processor: idle", Program.State());
    }

    [Fact]
    public void OrdersCountDownAndProcessedItemsConsumeThem()
    {
        Level();
        ItemDisplayer[] shown = Program.Queue().ToArray();
        // The first two orders are expected to be counting down already, while the third still
        // shows 100.
        Assert.True(Slider(shown[0]) < 100 && Slider(shown[1]) < 100);
        Assert.Equal(100, Slider(shown[2]));

        int[] queue = Numbers();
        // An item that no order asks for is expected to leave the queue and the lives unchanged.
        Carry(Enumerable.Range(1, 8).First(n => !queue.Contains(n)));
        Program.Do("wait 11");
        Assert.Equal(queue, Numbers());
        Assert.Equal(10, Scenes.Lives.value);

        Take(queue[0]);
        WalkTo(0, -4);
        // Waits in steps of five frames until the front order is nearly out of time, then drops
        // the item into the processor.
        while (Slider(shown[0]) > 10)
        {
            Program.Do("wait 0.1");
        }
        Program.Do("press Fire1");
        Program.Do("wait 6");
        Assert.Equal(8, Scenes.Lives.value);
        Assert.True(Slider(shown[0]) > 80);
        ItemBehaviour popped = Program.Active<ItemBehaviour>().Single(i => i.IsAvailable());
        // The processed item is expected to pop out at the Pop point, x = 2.
        Assert.Equal(2, popped.transform.position.x);

        WalkTo(2, -4);
        Program.Do("press Fire1");
        DropAt(0, -4);
        Program.Do("wait 11");
        Assert.Equal(queue.Skip(1), Numbers().Take(4));
        // Seven more orders served this way are expected to end in victory.
        for (int left = 7; left > 0; left--)
        {
            Carry(Numbers()[0]);
            Program.Do("wait 11");
        }
        Assert.EndsWith("VICTORY", Program.State());
    }

    [Fact]
    public void LosingAllLivesShowsGameOverAndHidesQueueAndPlayer()
    {
        Level();
        Assert.Equal(10, Scenes.Lives.value);
        // 211 seconds is 10550 frames, long enough for every order to expire and every life to go.
        string state = Program.Do("wait 211");
        Assert.Equal(0, Scenes.Lives.value);
        Assert.EndsWith("GAME OVER", state);
        Assert.Empty(Program.Queue());
        Assert.False(Scenes.Player.activeInHierarchy);
    }

    private static Vector3 Player => Scenes.Player.transform.position;

    private static int Open(string command)
    {
        Program.Do(command);
        return SceneManager.GetActiveScene().buildIndex;
    }

    /// <summary>Opens level 1 from the menu, runs it and lets the shelves fill.</summary>
    private static void Level()
    {
        Program.Start();
        // Axis values persist across tests, so they are reset before playing.
        Program.Do("axis Horizontal 0");
        Program.Do("axis Vertical 0");
        Program.Do("click PlayGame");
        Program.Do("click ResumeGame");
        // Two seconds lets the shelves fill before the test starts.
        Program.Do("wait 2");
    }

    private static float Distance(string axis)
    {
        float x = Player.x;
        Program.Do(axis);
        Program.Do("wait 0.5");
        return Math.Abs(Player.x - x);
    }

    private static void WalkTo(float x, float z)
    {
        // Moves along x first, then along z.
        Walk("Horizontal", () => x - Player.x);
        Walk("Vertical", () => z - Player.z);
    }

    private static void Walk(string axis, Func<float> left)
    {
        float sign = Math.Sign(left());
        Input.SetAxis(axis, sign);
        // Runs frames directly so the distance is checked after each one. It gives up after 1000
        // frames, 20 seconds of game time.
        for (int frame = 0; frame < 1000 && left() * sign > 0.1f; frame++)
        {
            Engine.RunFrame(Program.Frame);
        }
        Input.SetAxis(axis, 0);
        // Two frames with the axis at 0 let the player come to rest.
        Program.Do("wait 0.04");
    }

    private static void Take(int number)
    {
        // Stands on shelf n at x = 2n - 9, z = 4.
        WalkTo(2 * number - 9, 4);
        Program.Do("press Fire1");
    }

    private static void DropAt(float x, float z)
    {
        WalkTo(x, z);
        Program.Do("press Fire1");
        // Five frames for the dropped item to settle.
        Program.Do("wait 0.1");
    }

    private static void Carry(int number)
    {
        Take(number);
        DropAt(0, -4);
    }

    private static ItemBehaviour Held() => Program.Active<ItemBehaviour>().Single(i => i.IsPicked());
    /// <summary>
    /// Reads the order numbers from the displayers' text, front first. int.Parse throws if a text
    /// is not a number.
    /// </summary>
    private static int[] Numbers() => Program.Queue().Select(d => int.Parse(d.GetComponent<Text>().text)).ToArray();
    private static float Slider(Component entry) => entry.GetComponent<Slider>().value;
    /// <summary>
    /// The ProcessorTimer sits on the panel, so this reads the panel's Slider.
    /// </summary>
    private static float Processor() => Slider(Scenes.ProcessorPanel.GetComponent<ProcessorTimer>());
}
