/*
 * Plays the game's scenes end to end through the host's text commands, as a player would type
 * them. Each test starts a scene with Program.Start and then checks objects found by name, UI
 * texts and the engine's static state. Until advances time in 0.1 s steps until a condition holds,
 * and fails the test when its time limit runs out. Drag moves the pointer while Mouse0 is held,
 * and Pointer turns world coordinates into screen pixels. The tests cover the main menu, walking,
 * the shift clock, customer arrival, the counter, both minigames, the door and a dropdown sample.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in's state is static: one test at a time, each from a fresh start.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job played through the example host's scenes and commands, as a player types them.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Kept in name order because the test compares it with the seen item names after sorting them.
    /// </summary>
    static readonly string[] FiveItems = { "Chocolate", "CoffeeBag", "MilkCarton", "Tuna", "WaterBottle" };
    /// <summary>
    /// World point that items are dragged onto to scan them; z takes its default of 0.
    /// </summary>
    static readonly Vector3 ScanArea = new Vector3(5, 0);

    static void Play(params string[] lines)
    {
        foreach (var line in lines)
        {
            Program.Run(line);
        }
    }

    static void Until(Func<bool> done, float seconds)
    {
        // done is checked before each step, so a condition that already holds costs no time. With
        // seconds 6, the test fails after about 60 waits of 0.1 s if done never becomes true.
        for (float waited = 0; !done(); waited += 0.1f)
        {
            Assert.True(waited < seconds, $"nothing happened in {seconds} s");
            Play("wait 0.1");
        }
    }

    /// <summary>
    /// Gives null when no object has the name, which the tests use to check that something is
    /// absent.
    /// </summary>
    static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.name == name);

    static string Text(string name) => Find(name).GetComponent<TextMeshProUGUI>().text;

    static string Scene => SceneManager.GetActiveScene().name;

    static List<GameObject> Items => Engine.Objects.Where(o => o.CompareTag("Items")).ToList();

    static bool Scanned(GameObject item) => item.GetComponent<ItemScanningScript>().Scanned;

    /// <summary>
    /// Drops the first 12 characters and the last one, and parses what is left with the invariant
    /// culture, so a dot is always the decimal point.
    /// </summary>
    static double Money() => double.Parse(Text("MoneyMade")[12..^1], CultureInfo.InvariantCulture);

    static void Drag(Vector3 from, Vector3 to)
    {
        // The pointer moves before Mouse0 is held, so the press starts on the from point. The 0.1
        // s wait after the release lets the game handle the drop before the next check.
        Play(Pointer(from), "hold Mouse0", Pointer(to), "release Mouse0", "wait 0.1");
    }

    // The scanning game's camera is at the origin: a world unit is 108 pixels of 1080.
    static string Pointer(Vector3 at) => FormattableString.Invariant($"mouse {960 + 108 * at.x} {540 + 108 * at.y}");

    /// <summary>
    /// From the shop: waits for a customer, walks into the counter and proceeds to the scanning game.
    /// </summary>
    static string[] ToScanningGame()
    {
        // Reads the items while the customer is still in the shop, before the scene changes to the
        // scanning game.
        Until(() => Find("Customer(Clone)") != null, 6);
        var items = Find("Customer(Clone)").GetComponent<NPCScript>().GetItems();
        Play("hold D");
        Until(() => Find("ScanningProceed") != null, 4);
        // D is released first so the player stops before the Proceed button is clicked.
        Play("release D", "click Proceed", "wait 0.1");
        return items;
    }

    /// <summary>
    /// Rightmost first, so that no drag passes over another item on its way right.
    /// </summary>
    static List<GameObject> ItemsRightmostFirst() => Items.OrderByDescending(o => o.transform.position.x).ToList();

    [Fact]
    public void MainMenuOpensTheShopTogglesTheTutorialAndQuits()
    {
        Program.Start("MainMenu");
        Play("press H");
        Assert.NotNull(Find("TutorialImage"));
        Play("press H");
        Assert.Null(Find("TutorialImage"));
        Play("click Tutorial");
        Assert.NotNull(Find("TutorialImage"));
        Play("press H");
        Assert.Null(Find("TutorialImage"));

        Play("click Play", "wait 0.1");
        Assert.Equal("MainShopScene", Scene);
        Assert.Equal(new[] { "Score: 0", "Goal: 1500", "8:00" }, new[] { Text("Score"), Text("Goal"), Text("ShiftTime") });

        // Restarts the menu because clicking Play left it.
        Program.Start("MainMenu");
        Play("click Quit");
        Assert.True(Engine.Quitting);
    }

    [Fact]
    public void WalkingMovesThePlayerWithTheCameraAnimatorAndSortingOrder()
    {
        Program.Start("MainShopScene");
        var player = Find("Player");
        Play("hold D", "wait 1", "release D");
        // The velocity set in the first frame moves the player from the second on.
        Assert.InRange(player.transform.position.x, 1.943f + 0.48f, 1.943f + 0.5f);
        Assert.Equal(player.transform.position with { z = -10 }, Find("Main Camera").transform.position);
        Assert.Equal(1, player.GetComponent<Animator>().GetFloat("LastHorizontal"));

        Play("hold S", "wait 1", "release S");
        Assert.InRange(player.transform.position.y, 1.349f - 0.5f, 1.349f - 0.48f);
        // The sorting order is y times -100, rounded; for example y = 0.85 gives -85.
        Assert.Equal(Mathf.RoundToInt(player.transform.position.y * -100), player.GetComponent<SpriteRenderer>().sortingOrder);
    }

    [Fact]
    public void TheShiftClockAndTheGoalEndTheGameAndEscapeQuits()
    {
        Program.Start("MainShopScene");
        Play("wait 5.1");
        Assert.Equal("8:05", Text("ShiftTime"));
        // These checks make the step after 8:55 show 9:00, so the minutes carry into the hour.
        Until(() => Text("ShiftTime") == "8:55", 51);
        Until(() => Text("ShiftTime") != "8:55", 6);
        Assert.Equal("9:00", Text("ShiftTime"));
        // The player walks into the end of the shift, and stops there.
        Until(() => Text("ShiftTime") == "20:55", 800);
        Play("wait 4.5", "hold D");
        Until(() => Find("GameOverImage") != null, 2);
        Play("release D");
        Assert.Equal("21:00", Text("ShiftTime"));
        AssertGameOver("Score: 0");

        // A fresh shift: two served customers push the score from 0 past the 1500 goal, which ends
        // the game before the clock runs out.
        Program.Start("MainShopScene");
        ServeOneCustomer();
        Assert.Null(Find("GameOverImage"));
        ServeOneCustomer();
        Assert.True(int.Parse(Text("Score")[7..]) > 1500);
        AssertGameOver(Text("Score"));

        Play("press Escape");
        Assert.True(Engine.Quitting);
    }

    static void ServeOneCustomer()
    {
        ToScanningGame();
        // Where is evaluated as the loop reaches each item, so an item already carried onto the
        // scan area by an earlier drag is skipped.
        foreach (var item in ItemsRightmostFirst().Where(item => !Scanned(item)))
        {
            Drag(item.transform.position, ScanArea);
        }
        // The wait lets the scene load back at the end of the frame.
        Play("click Back", "wait 0.1");
    }

    static void AssertGameOver(string score)
    {
        Assert.Equal(score, Text("GameOverScore"));
        var player = Find("Player").transform;
        var before = player.position;
        Play("hold D", "wait 1", "release D");
        // After the game ends, holding D must leave the player exactly where it stood.
        Assert.Equal(before, player.position);
    }

    [Fact]
    public void ACustomerComesAfterTheIntervalWithThreeOrFourOfTheFiveItems()
    {
        var seen = new HashSet<string>();
        // Fifteen fresh shops, one customer each, must between them show all five item names.
        for (int customer = 0; customer < 15; customer++)
        {
            Program.Start("MainShopScene");
            // The customer must arrive between 4.9 s and 5.2 s.
            Play("wait 4.9");
            Assert.Null(Find("Customer(Clone)"));
            Assert.Equal("NotReady", Find("Counter").GetComponent<SpriteRenderer>().sprite.name);
            Play("wait 0.3");
            Assert.Equal(new Vector3(6, 1.35f), Find("Customer(Clone)").transform.position);
            var items = Find("Customer(Clone)").GetComponent<NPCScript>().GetItems();
            Assert.InRange(items.Length, 3, 4);
            Assert.Equal(items.Length, items.Distinct().Count());
            Assert.Equal("Ready", Find("Counter").GetComponent<SpriteRenderer>().sprite.name);
            seen.UnionWith(items);
        }
        Assert.Equal(FiveItems, seen.OrderBy(item => item));
    }

    [Fact]
    public void TheCounterShowsTheWaitingCustomersItemsAndOpensTheScanningGame()
    {
        Program.Start("MainShopScene");
        // Reaches the counter before the first customer, who comes after about 5 s, so no proceed
        // screen opens.
        Play("hold D", "wait 3", "release D");
        Assert.Null(Find("ScanningProceed"));

        // Steps back and waits until past the arrival time, so a customer is waiting when the
        // player walks in again.
        Play("hold A", "wait 1.5", "release A", "wait 1");
        var items = Find("Customer(Clone)").GetComponent<NPCScript>().GetItems();
        Play("hold D", "wait 1.5", "release D");
        Assert.Equal("This customer purchased: " + string.Join(", ", items), Text("PurchasedItems"));
        Play("click Back");
        Assert.Null(Find("ScanningProceed"));

        // Backs off and walks in again to reopen the counter screen, then proceeds.
        Play("hold A", "wait 1", "release A", "hold D", "wait 1.5", "release D", "click Proceed", "wait 0.1");
        Assert.Equal("Minigame2", Scene);
        // Names are compared sorted because the order in which the items appear is not checked.
        Assert.Equal(items.Select(item => item + "(Clone)").OrderBy(name => name), Items.Select(o => o.name).OrderBy(name => name));
        Assert.Equal($"Items left: {items.Length}", Text("ItemsLeft"));
    }

    [Fact]
    public void EachItemScansOnceForMoneyAndTheLastEndsTheScanningGame()
    {
        Program.Start("MainShopScene");
        var items = ToScanningGame();
        double money = 0;
        foreach (var item in ItemsRightmostFirst())
        {
            if (Scanned(item))
            {
                continue;
            }
            // Counts scanned items before and after the drag, because one drag can scan several
            // items.
            int before = Items.Count(Scanned);
            Drag(item.transform.position, ScanArea);
            // Items that lay on one spot go over the pointer, and onto the scan area, together.
            int scanned = Items.Count(Scanned);
            // Each item adds between 10 and 50; for example, two items scanned together must add
            // between 20 and 100.
            Assert.InRange(Money() - money, 10 * (scanned - before), 50 * (scanned - before));
            Assert.Equal($"Items left: {items.Length - scanned}", Text("ItemsLeft"));
            money = Money();
            if (Find("GameOverImage") == null)
            {
                // Dragging a scanned item off and back, and dragging the scanner onto the area,
                // must add no money, so each item pays once.
                Drag(ScanArea, new Vector3(5, 3));
                Drag(new Vector3(5, 3), ScanArea);
                Drag(Find("BarcodeScanner").transform.position, ScanArea);
                Assert.Equal(money, Money());
            }
        }
        Assert.NotNull(Find("GameOverImage"));
        var resting = Items.Select(o => o.transform.position).ToList();
        // Once the game is over, items no longer follow a drag.
        Drag(ScanArea, new Vector3(5, 3));
        Assert.Equal(resting, Items.Select(o => o.transform.position));

        Play("click Back", "wait 0.1");
        Assert.Equal("MainShopScene", Scene);
        // The score is the rounded money plus 1000. For example, money 87.5 rounds to the even 88,
        // giving Score: 1088.
        Assert.Equal($"Score: {Mathf.RoundToInt((float)money) + 1000}", Text("Score"));
    }

    [Fact]
    public void TheCatchingGameScoresCaughtItemsAndPassesTheScoreToTheShop()
    {
        Program.Start("MainShopScene");
        // Walking left for 5 s reaches the catching game's proceed image.
        Play("hold A", "wait 5", "release A");
        Assert.NotNull(Find("ProceedImage"));
        Play("click Back");
        Assert.Null(Find("ProceedImage"));
        Play("hold D", "wait 1", "release D", "hold A", "wait 1.5", "release A", "click Play", "wait 0.1");
        Assert.Equal("Minigame1", Scene);

        // Steers the basket under the lowest item still above it until one is caught.
        var basket = Find("Basket").transform;
        int worth = 0;
        for (int frame = 0; Text("Score") == "Score: 0"; frame++)
        {
            Assert.True(frame < 600, "no item caught");
            // Items below y -3 no longer count. The lowest of the rest is chased, and its worth is
            // recorded each frame, so after a catch it holds the value of the item just chased.
            var falling = Items.Where(o => o.transform.position.y > -3).OrderBy(o => o.transform.position.y).FirstOrDefault();
            // Both keys are released each frame, so at most one direction is held.
            Play("release A", "release D");
            if (falling != null)
            {
                worth = falling.GetComponent<FallingObjectScript>().HowMuchScoreIsItWorth;
                float ahead = falling.transform.position.x - basket.position.x;
                // Within 0.2 of the item, the basket stops instead of swinging back and forth.
                Play(ahead < -0.2f ? "hold A" : ahead > 0.2f ? "hold D" : "release D");
            }
            Play("wait 0.0167");
        }
        Assert.Equal($"Score: {worth}", Text("Score"));

        Play("release A", "release D", "hold D", "wait 0.2");
        var right = basket.position.x;
        // D is still held here, so the newer key A must win and move the basket left.
        Play("hold A", "wait 0.2");
        Assert.True(basket.position.x < right);
        Play("release A", "release D");

        Until(() => Find("GameOverImage") != null, 20);
        // The game ends within 20 s with the timer at zero, and the basket then stays where it is.
        Assert.Equal("Time left: 0.00", Text("Timer"));
        var stopped = basket.position;
        Play("hold D", "wait 0.5", "release D");
        Assert.Equal(stopped, basket.position);
        var score = Text("Score");
        Play("click Back", "wait 0.1");
        Assert.Equal("MainShopScene", Scene);
        // The catching score carries over unchanged to the shop.
        Assert.Equal(score, Text("Score"));
    }

    [Fact]
    public void WalkingOntoTheDoorLoadsItsScene()
    {
        Program.Start("MainShopScene");
        // Holding S walks the player down onto the door within 6 s.
        Play("hold S", "wait 6");
        Assert.Equal("Minigame1", Scene);
    }

    [Fact]
    public void TheDropdownSampleAsksForASelectionThenShowsTheValues()
    {
        Program.Start("DropdownSample");
        Play("click Submit");
        Assert.Equal("Error: Please make a selection", Text("Text"));
        Play("pick DropdownB 2", "click Submit");
        Assert.Equal("Selected values:\n0 - 2", Text("Text"));
    }
}
