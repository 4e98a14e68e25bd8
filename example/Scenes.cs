// The host's part that a scene file plays in the engine: builds each build index from the game's
// scripts and sets their serialized fields by name.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Reassigned every time a level is built, so these always point into the most recently loaded
    /// level. Program.State reads them.
    /// </summary>
    public static GameObject Player, VictoryScreen, GameOverScreen, ProcessorPanel;
    public static Slider Lives;

    /// <summary>0 is the menu; 1 to 6 the level, 6 the demo scene.</summary>
    public static void Register()
    {
        // Build index 0 is the menu: a single GameObject holding MainMenu.
        SceneManager.Builders[0] = () => new GameObject("Menu").AddComponent<MainMenu>();
        for (int index = 1; index <= 6; index++)
        {
            // Declared inside the loop, so each lambda captures its own value. Indices 1 to 5
            // build the normal level and 6 builds the demo.
            bool demo = index == 6;
            SceneManager.Builders[index] = () => Level(demo);
        }
    }

    private static void Level(bool demo)
    {
        var manager = new GameObject("Manager");
        var screens = manager.AddComponent<ScreenControllingScript>();
        var options = manager.AddComponent<GameOptions>();
        options.PlayerMaxSpeed = 5;
        options.PlayerMinimumSpeed = 2;
        options.MaxNumberOfItems = 8;
        // One entry per item number: 2 seconds in the processor and 40 seconds to be processed,
        // for each of the 8 numbers.
        options.TimeInProcessor = Enumerable.Repeat(2f, options.MaxNumberOfItems).ToList();
        options.TimeToBeProcessed = Enumerable.Repeat(40f, options.MaxNumberOfItems).ToList();
        manager.AddComponent<MainMenu>();
        // Lives is assigned inside the call. That same slider is passed as healthBar.
        var satisfaction = Add<PlayerSatisfaction>(manager, "healthBar", Lives = manager.AddComponent<Slider>(), "ScreenControllingScript", screens);

        Player = Make("Player", 0, 0, 0);
        Player.AddComponent<Rigidbody>();
        Sphere(Player, 1, true);
        if (demo)
        {
            // The demo's movement gets no fields set. The normal level's movement gets the options
            // and the axis names.
            Player.AddComponent<PlayerMovement>();
        }
        else
        {
            Add<PlayerMovementAddingVelocity>(Player, "GameOptions", options, "Horizontal", "Horizontal", "Vertical", "Vertical");
        }
        // The hand is a child 1.5 above the player, so it follows the player's position.
        Add<ItemPickingBehaviour>(Player, "Fire", "Fire1", "handPosition", Make("Hand", 0, 1.5f, 0, Player).transform, "animator", Player.AddComponent<Animator>());

        // A template that the spawners copy. It is deactivated below, so it takes no frames and
        // touches nothing itself.
        var item = Make("Item", 0, 0, 0);
        item.tag = "Item";
        item.AddComponent<Rigidbody>();
        Sphere(item, 0.5f, false);
        item.AddComponent<ItemBehaviour>();
        // Blank placeholders for the numbers' art.
        Add<ItemStyle>(item, "art", Enumerable.Range(1, options.MaxNumberOfItems).Select(n => Hidden(Make("Art" + n, 0, 0, 0, item))).ToArray());
        item.SetActive(false);

        for (int number = 1; number <= options.MaxNumberOfItems; number++)
        {
            // Shelves sit at x = 2n - 9, from -7 for number 1 to 7 for number 8, two apart at z =
            // 4.
            var shelf = Make("Shelf" + number, 2 * number - 9, 1, 4);
            Sphere(shelf, 0.5f, true);
            var slot = Add<ItemSlottingBehaviour>(shelf, "slotPosition", shelf.transform);
            Add<ItemSpawningBehaviour>(shelf, "itemToInstantiate", item, "itemNumber", number, "itemSlotting", slot, "gameOptions", options);
        }

        var processor = Make("Processor", 0, 0.5f, -4);
        Sphere(processor, 0.5f, true);
        // The processor's slot is set as both a slot trigger and a release trigger. Processed
        // items are popped out at (2, 0.5, -4).
        Add<ItemSlottingBehaviour>(processor, "slotPosition", processor.transform, "isSlotTrigger", true, "isReleaseTrigger", true);
        ProcessorPanel = Hidden(new GameObject("ProcessorPanel"));
        var timer = Add<ProcessorTimer>(ProcessorPanel, "slider", ProcessorPanel.AddComponent<Slider>(), "itemField", ProcessorPanel.AddComponent<Text>(), "item", ProcessorPanel);
        var processing = Add<ItemProcessingBehaviour>(processor, "timer", timer, "positionToPop", Make("Pop", 2, 0.5f, -4).transform, "ScreenControllingScript", screens);
        // Set after ItemProcessingBehaviour exists, because satisfaction had to be created first
        // to hand it to the displayers' fields.
        Set(satisfaction, "ItemProcessingBehaviour", processing);

        var table = Make("Table", 4, 1, -4);
        Sphere(table, 0.5f, true);
        Add<ItemSlottingBehaviour>(table, "slotPosition", table.transform, "reSlotable", true);

        // The scripts tell the speed zones apart by these tags. The slow zone is at x = -10 and
        // the fast zone at x = 10.
        Sphere(Make("Slow", -10, 0, 0), 1, true).gameObject.tag = "MinimumSpeed";
        Sphere(Make("Fast", 10, 0, 0), 1, true).gameObject.tag = "MaxSpeed";

        var queueUi = new GameObject("QueueUi");
        var displayers = new List<ItemDisplayer>();
        // Five order displayers. Each needs a Text, a Slider and an Animator, as Program.State and
        // Queue read them.
        for (int i = 0; i < 5; i++)
        {
            var entry = Make("Order" + i, 0, 0, 0, queueUi);
            displayers.Add(Add<ItemDisplayer>(entry, "text", entry.AddComponent<Text>(), "slider", entry.AddComponent<Slider>(),
                "animator", entry.AddComponent<Animator>(), "playerSatisfaction", satisfaction, "item", entry));
        }
        Add<ItemQueueController>(queueUi, "GameOptions", options, "screenControlling", screens, "itemQueue", displayers);

        VictoryScreen = Hidden(new GameObject("VictoryScreen"));
        GameOverScreen = Hidden(new GameObject("GameOverScreen"));
        // Wired last, once the screens, the queue UI and the player all exist.
        Set(screens, "VictoryScreen", VictoryScreen, "GameOverScreen", GameOverScreen, "QueueUi", queueUi, "player", Player);
    }

    private static GameObject Make(string name, float x, float y, float z, GameObject parent = null)
    {
        var gameObject = new GameObject(name);
        // The parent is set before the position, so the coordinates given are world coordinates.
        // The position setter subtracts the parent's position.
        gameObject.transform.parent = parent?.transform;
        gameObject.transform.position = new Vector3(x, y, z);
        return gameObject;
    }

    private static GameObject Hidden(GameObject gameObject)
    {
        gameObject.SetActive(false);
        return gameObject;
    }

    private static SphereCollider Sphere(GameObject gameObject, float radius, bool trigger)
    {
        var sphere = gameObject.AddComponent<SphereCollider>();
        sphere.radius = radius;
        sphere.isTrigger = trigger;
        return sphere;
    }

    private static T Add<T>(GameObject gameObject, params object[] fields) where T : Component, new()
    {
        return Set(gameObject.AddComponent<T>(), fields);
    }

    /// <summary>Sets serialized fields by name, as the engine does when it loads a scene.</summary>
    private static T Set<T>(T component, params object[] fields)
    {
        // Fields come as name and value pairs. An odd count throws IndexOutOfRangeException, and
        // an unknown name makes GetField return null, which throws. GetField looks at the static
        // type T, so private fields of base classes are not found.
        for (int i = 0; i < fields.Length; i += 2)
        {
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, fields[i + 1]);
        }
        return component;
    }
}
