/*
 * Builds each scene in code. Register maps names to builder methods, and Engine.Load runs a
 * builder while Engine.building is set, so components added here are awoken only once the whole
 * scene exists. The builders wire scripts to each other and to UI objects through fields. The
 * small helpers each return their object so that they chain, as in Drawn(Body(Box(item, 1, 1),
 * 0)). Prefabs are kept out of the scene and take part only through Instantiate.
 */
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// The game's scenes, built in code with the objects, tags, layers, components and Inspector values
/// that the scripts look up; the art is blank placeholder sprites.
/// </summary>
static class Scenes
{
    /// <summary>
    /// These names are the strings passed to Engine.Load; registering a name twice keeps the last
    /// builder.
    /// </summary>
    public static void Register()
    {
        Engine.Register("MainMenu", MainMenu);
        Engine.Register("MainShopScene", MainShopScene);
        Engine.Register("Minigame1", Minigame1);
        Engine.Register("Minigame2", Minigame2);
        Engine.Register("DropdownSample", DropdownSample);
    }

    static void MainMenu()
    {
        var menu = Make("MainMenu").AddComponent<MainMenuScript>();
        // The tutorial object is deactivated, so it is left out of Engine.Objects until something
        // activates it.
        menu.TutorialImage = Make("TutorialImage");
        menu.TutorialImage.SetActive(false);
        Button("Play", null, menu.PlayGame);
        Button("Quit", null, menu.QuitGame);
        Button("Tutorial", null, menu.BringUpTutorialImage);
    }

    static void MainShopScene()
    {
        var sceneLoad = Make("SceneController", tag: "SceneController").AddComponent<SceneLoad>();
        var game = Make("GameController", tag: "GameController").AddComponent<GameStateManagerScript>();
        game.Goal = 1500;
        game.CustomerIntervalInSeconds = 5;
        // A prefab gets no frames and is never found or touched; only copies made by Instantiate
        // join the scene. Its components are not awoken here either, because it is not in
        // Engine.objects.
        var customer = Prefab("Customer", "NPC", "Actors");
        customer.AddComponent<NPCScript>();
        // A gravityScale of 0 makes Frame's gravity term zero, so the body stays put unless its
        // velocity is set.
        Drawn(Body(Box(customer, 0.5f, 0.5f), 0));
        game.CustomerPrefabs = new[] { customer };

        var player = Make("Player", 1.943f, 1.349f, "Player");
        player.layer = LayerMask.NameToLayer("Actors");
        var actions = new InputActionAsset();
        // The keys are passed in the constructor's up, down, left, right order.
        actions.Add(new InputAction("Move", KeyCode.W, KeyCode.S, KeyCode.A, KeyCode.D));
        player.AddComponent<PlayerInput>().actions = actions;
        player.AddComponent<InputManager>();
        player.AddComponent<PlayerScript>().GameStateManagerScript = game;
        // The player's Rigidbody2D is what lets the body-less trigger boxes below report contacts
        // with it, since Touch skips pairs where neither object has a body.
        Body(Box(player, 0.5f, 0.5f), 0);
        player.AddComponent<Animator>();
        Drawn(player);

        var camera = Make("Main Camera", tag: "MainCamera");
        camera.AddComponent<Camera>();
        var follow = camera.AddComponent<CameraScript>();
        follow.PlayerLocation = player.transform;
        follow.offset = new Vector3(0, 0, -10);

        Make("TutorialImage", tag: "TutorialImage");
        Text("Score", "UITag");
        Text("Goal", "UITag");
        Text("ShiftTime", "UITag");
        var gameOver = Make("GameOverImage", tag: "GameOverImage");
        Text("GameOverScore", "GameOverImageScoreText", gameOver);
        // Children of GameOverImage are shown and hidden with it through activeInHierarchy.
        Button("Quit", gameOver, game.QuitApplication);

        Box(Make("CustomerSpawnArea", 6, 1.35f, "CustomerSpawnArea"), 1, 1, true).AddComponent<CustomerAreaTriggerScript>();

        var counter = Drawn(Box(Make("Counter", 4, 1.35f), 1, 1, true)).AddComponent<ScanningAreaScript>();
        counter.ReadySprite = new Sprite("Ready");
        counter.NotReadySprite = new Sprite("NotReady");
        var scanningProceed = Make("ScanningProceed", tag: "ScanningProceed");
        Text("PurchasedItems", "EditableText", scanningProceed);
        Button("Proceed", scanningProceed, counter.Proceed);
        Button("Back", scanningProceed, counter.GoBack);

        var minigame = Box(Make("Minigame1Trigger", -1, 1.35f), 1, 1, true).AddComponent<LoadProceedImageScript>();
        var proceedImage = Make("ProceedImage", tag: "ProceedImage");
        Button("Play", proceedImage, minigame.LoadMinigame);
        Button("Back", proceedImage, minigame.GoBack);

        var door = Box(Make("Door", 1.943f, -2), 1, 1, true).AddComponent<SceneLoadTriggerScript>();
        door.SceneLoadManagerScript = sceneLoad;
        door.SceneNameToBeLoaded = "Minigame1";

        // Touch has no collision response, so the wall only sends OnCollision messages and does
        // not stop a body passing through it.
        Box(Make("Wall", 1.943f, 4), 10, 0.5f).layer = LayerMask.NameToLayer("Walls");
        // The shelf has no collider, so it gets neither contacts nor mouse messages.
        Drawn(Make("Shelf", -1, 3)).AddComponent<DynamicOrderingScript>();
    }

    static void Minigame1()
    {
        var spawner = Make("Spawner", 0, 5).AddComponent<FallingObjectSpawningScript>();
        spawner.GameDuration = 20;
        spawner.SpawnRateSecondInterval = 2;
        spawner.ScoreText = Text("Score");
        spawner.TimerText = Text("Timer");
        spawner.GameOverImage = Make("GameOverImage");
        Button("Back", spawner.GameOverImage, spawner.LetTheSceneManagerDoItsThing);
        spawner.GameOverImage.SetActive(false);
        // The apple is worth 10 and the melon 20.
        spawner.FallingObjects = new[] { Falling("Apple", 10), Falling("Melon", 20) };

        var basket = Body(Box(Make("Basket", 0, -3.5f), 2, 1), 0).AddComponent<BasketScript>();
        basket.MovementSpeed = 5;
        basket.SceneManagementScript = spawner;
        spawner.Basket = basket;
        // Example: the 2x1 basket touches the 1x20 left bound when |x + 8| * 2 < 1 + 2, that is,
        // when the basket's x is below -6.5.
        Box(Make("LeftBound", -8, 0, "Bounds"), 1, 20);
        Box(Make("RightBound", 8, 0, "Bounds"), 1, 20);
        // No camera is built here, so Camera.main is null and no mouse message reaches this scene.
        Make("TutorialImage", tag: "TutorialImage");
    }

    static GameObject Falling(string name, int worth)
    {
        var item = Prefab(name, "Items", "Default");
        item.AddComponent<FallingObjectScript>().HowMuchScoreIsItWorth = worth;
        // With gravityScale 1, one frame at 60 fps sets the velocity to -0.1635 and moves the item
        // down by about 0.0027.
        return Body(Box(item, 0.5f, 0.5f, true), 1);
    }

    static void Minigame2()
    {
        var manager = Make("SceneStateManager").AddComponent<SceneStateManagerBehaviorScript>();
        manager.GroceryStoreItemsPrefabs = new[] { "Tuna", "Chocolate", "MilkCarton", "WaterBottle", "CoffeeBag" }.Select(Scannable).ToArray();
        manager.SpawnAreaForItems = Make("SpawnAreaForItems", -4, 0);
        manager.ItemsLeft = Text("ItemsLeft");
        manager.MoneyMade = Text("MoneyMade");
        manager.GameOverImage = Make("GameOverImage");
        Button("Back", manager.GameOverImage, manager.ReturnToShop);
        manager.GameOverImage.SetActive(false);

        var scanArea = Box(Make("ScanArea", 5, 0), 2, 2).AddComponent<AreaScanningScript>();
        scanArea.Identifier = "Scannable";
        scanArea.SceneStateManagerBehaviorScript = manager;
        Body(Box(Make("BarcodeScanner", 5, -3), 1, 1), 0).AddComponent<BarcodeScannerScript>();
        var camera = Make("Main Camera", tag: "MainCamera");
        // Example: with the default orthographicSize of 5 a pixel spans 10/1080 world units, so
        // screen point (1500, 540) maps to x = 540 * 10 / 1080 = 5, the ScanArea's centre.
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        Make("TutorialImage", tag: "TutorialImage");
    }

    static GameObject Scannable(string name)
    {
        var item = Prefab(name, "Items", "Items");
        item.AddComponent<ItemScanningScript>().Identifier = "Scannable";
        return Drawn(Body(Box(item, 1, 1), 0));
    }

    static void DropdownSample()
    {
        var sample = Make("DropdownSample").AddComponent<DropdownSample>();
        var withoutPlaceholder = Make("DropdownA").AddComponent<TMP_Dropdown>();
        var withPlaceholder = Make("DropdownB").AddComponent<TMP_Dropdown>();
        withPlaceholder.value = -1;
        // Private [SerializeField] fields, set as Unity's serializer sets them.
        Serialize(sample, "text", Text("Text"));
        Serialize(sample, "dropdownWithoutPlaceholder", withoutPlaceholder);
        Serialize(sample, "dropdownWithPlaceholder", withPlaceholder);
        Button("Submit", null, sample.OnButtonClick);
    }

    static void Serialize(object script, string field, object value)
    {
        // Only private instance fields declared on the script's own type are found. A wrong name
        // makes GetField return null, and the call then throws while the scene is being built.
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
    }

    static GameObject Make(string name, float x = 0, float y = 0, string tag = "Untagged", GameObject parent = null)
    {
        var made = new GameObject(name) { tag = tag };
        made.transform.position = new Vector3(x, y);
        // SetParent(null) leaves the object at the top level, and x and y are stored as its
        // position whether or not it has a parent.
        made.transform.SetParent(parent?.transform);
        return made;
    }

    static GameObject Prefab(string name, string tag, string layer)
    {
        var prefab = Engine.Prefab(name);
        prefab.tag = tag;
        prefab.layer = LayerMask.NameToLayer(layer);
        return prefab;
    }

    static GameObject Box(GameObject made, float width, float height, bool trigger = false)
    {
        var box = made.AddComponent<Collider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return made;
    }

    static GameObject Body(GameObject made, float gravityScale)
    {
        made.AddComponent<Rigidbody2D>().gravityScale = gravityScale;
        return made;
    }

    static GameObject Drawn(GameObject made)
    {
        // The sprite is named after its object, which is the name that Show prints.
        made.AddComponent<SpriteRenderer>().sprite = new Sprite(made.name);
        return made;
    }

    static TextMeshProUGUI Text(string name, string tag = "Untagged", GameObject parent = null)
    {
        return Make(name, tag: tag, parent: parent).AddComponent<TextMeshProUGUI>();
    }

    static void Button(string name, GameObject parent, UnityAction onClick)
    {
        Make(name, parent: parent).AddComponent<Button>().onClick.AddListener(onClick);
    }
}
