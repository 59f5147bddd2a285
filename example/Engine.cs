// The engine's part, in place of Unity: builds the scene in code, calls the scripts' Awake and Start, then runs frames
// of 1/50 s with their Update, the mouse input and the spinner's trigger, and plays the game from commands on standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class Engine
{
    /// <summary>
    /// NonPublic is included so that private Awake, Start, Update and OnTriggerEnter methods of the
    /// scripts are found by reflection as well as public ones.
    /// </summary>
    const BindingFlags Methods = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    /// <summary>
    /// Every object the engine built, in creation order; Call and Screen walk this list, so it sets
    /// both the order scripts run in and the order texts are listed in.
    /// </summary>
    readonly List<GameObject> objects = new List<GameObject>();
    /// <summary>
    /// The six shop items; Screen reads each one's second child as its lock.
    /// </summary>
    readonly List<Transform> items = new List<Transform>();
    public readonly GameController game;
    public readonly Rotate spinner;
    readonly Transform holder;
    readonly Collider spinTrigger;
    /// <summary>
    /// The spinner's Y angle at the end of the previous frame, starting at 0; Frame compares the
    /// new angle with it to spot a wrap past 360.
    /// </summary>
    float lastTurn;

    public Engine()
    {
        // Application and Time are static, so a quit left over from an earlier engine in the same
        // process is cleared before anything runs.
        Application.hasQuit = false;
        Time.deltaTime = 1 / 50f;
        var camera = Add("MainCamera");
        Camera.main = camera.AddComponent<Camera>();
        game = camera.AddComponent<GameController>();
        game.spins = Text("spins");
        game.coins = Text("coins");
        game.multiplerText = Text("multiplerText");
        game.procentageSpins = Add("procentageSpins").AddComponent<Image>();
        game.swipe = Add("swipe");
        game.gameOverPanel = Add("gameOverPanel");
        // Deactivated before its texts are added: they are still built as its children, but Screen
        // lists only objects active in the hierarchy, so they stay out until the panel is shown.
        game.gameOverPanel.SetActive(false);
        game.gameOverScoreText = Text("gameOverScoreText", game.gameOverPanel);
        game.gameOverBestScoreText = Text("gameOverBestScoreText", game.gameOverPanel);
        game.gameOverCoinsText = Text("gameOverCoinsText", game.gameOverPanel);

        var spinnerObject = Add("Spinner");
        spinner = spinnerObject.AddComponent<Rotate>();
        holder = Add("SpinnerHolder", spinnerObject).AddComponent<SelectSpinner>().transform;
        // Six skins under the holder, Spinner1 to Spinner6, with only the first active.
        for (int i = 1; i < 7; i++)
            Add("Spinner" + i, holder.gameObject).SetActive(i == 1);
        var trigger = Add("SpinTrigger");
        trigger.tag = "Spin";
        spinTrigger = trigger.AddComponent<Collider>();

        var shop = game.shopOpen = Add("shopOpen");
        shop.SetActive(false);
        Add("Shop", shop).AddComponent<Shop>().moneyShopText = Text("moneyShopText", shop);
        var upgrade = Add("Upgrade", shop).AddComponent<Upgrade>();
        upgrade.speedCost = Text("speedCost", shop);
        upgrade.speedLevel = Text("speedLevel", shop);
        upgrade.timeCost = Text("timeCost", shop);
        upgrade.timeLevel = Text("timeLevel", shop);
        // Each item gets its Equip child first and its Lock child second, so GetChild(1) in Screen
        // is the lock; swapping the two Add calls would make Screen report equip markers as locks.
        for (int x = 1; x < 7; x++)
        {
            var item = Add("Item" + x, shop);
            item.AddComponent<Button>().x = x;
            Add("Item" + x + "Equip", item);
            Add("Item" + x + "Lock", item);
            items.Add(item.transform);
        }

        Add("IAPManager").AddComponent<IAPManager>();
        Add("ADMOB").AddComponent<admobdemo>();
        // Every script's Awake runs before any script's Start, and inactive objects such as the
        // shop's are included because activeOnly is false.
        Call("Awake", false);
        Call("Start", false);
    }

    GameObject Add(string name, GameObject parent = null)
    {
        var o = new GameObject(name);
        if (parent != null)
            o.transform.SetParent(parent.transform);
        objects.Add(o);
        return o;
    }

    Text Text(string name, GameObject parent = null) => Add(name, parent).AddComponent<Text>();

    void Call(string method, bool activeOnly)
    {
        // The objects are filtered into a new list before any script runs, so an object that a
        // script activates or deactivates during this pass is called or skipped as it stood when
        // the pass began. Type.EmptyTypes matches only a parameterless overload; a script without
        // the method gives null and is skipped.
        foreach (var o in objects.Where(o => !activeOnly || o.activeInHierarchy).ToList())
            foreach (var script in o.components.OfType<MonoBehaviour>())
                script.GetType().GetMethod(method, Methods, Type.EmptyTypes)?.Invoke(script, null);
    }

    // One frame: every active script's Update, then the physics: each whole turn forward about Y passes the trigger tagged "Spin".
    public void Frame()
    {
        Call("Update", true);
        // The stub keeps angles in 0 to 360, so a forward wrap shows as a sharp drop: from 350 to
        // 10, 10 < 170 fires the trigger, while a backward step from 10 to 350 does not. This
        // holds only while a frame turns less than 180 degrees.
        float turn = spinner.transform.eulerAngles.y;
        if (turn < lastTurn - 180)
            typeof(Rotate).GetMethod("OnTriggerEnter", Methods).Invoke(spinner, new object[] { spinTrigger });
        lastTurn = turn;
        // Keys are cleared after the frame, so GetKeyDown and GetKeyUp answer true only in the
        // frame they were set for.
        Input.keyDown = Input.keyUp = null;
    }

    public void Swipe(string direction, float pixels)
    {
        // A swipe takes two frames: the button goes down at (500, 500) in the first and comes up
        // in the second at a point moved by pixels, +x for right, +y for up and -y for down.
        Input.mousePosition = new Vector3(500, 500, 0);
        Input.keyDown = "mouse 0";
        Frame();
        Input.mousePosition = direction == "right" ? new Vector3(500 + pixels, 500, 0)
            : new Vector3(500, direction == "up" ? 500 + pixels : 500 - pixels, 0);
        Input.keyUp = "mouse 0";
        Frame();
    }

    public void Wait(float seconds)
    {
        // The frame count is seconds divided by 1/50 s, rounded: wait 6.2 runs 310 frames. A
        // script calling Quit stops the loop early.
        for (int i = 0; i < Math.Round(seconds / Time.deltaTime) && !Application.hasQuit; i++)
            Frame();
    }

    // A UI button's On Click: a public method of a script on the named object, then the frame it was clicked in.
    public bool Press(string name, string method, int? number)
    {
        // Objects are matched by name whether active or not; the first public method of that name
        // taking no argument, or one argument when a number is given, is used.
        var scripts = objects.Where(o => o.name == name).SelectMany(o => o.components.OfType<MonoBehaviour>());
        var call = scripts.Select(s => (s, m: s.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public)))
            .FirstOrDefault(c => c.m != null && c.m.GetParameters().Length == (number == null ? 0 : 1));
        // With no such method the result is false, which Command passes on as a command not
        // understood.
        if (call.m == null)
            return false;
        call.m.Invoke(call.s, number == null ? null : new object[] { number.Value });
        Frame();
        return true;
    }

    public bool Command(string line)
    {
        // Understood shapes are swipe right, up or down with optional pixels (default 300), wait
        // with seconds, and press with object, method and an optional whole number; any other
        // shape or an unparsable number gives false. For example, swipe up 150 moves the mouse up
        // by 150 pixels.
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float n = 300;
        int k = 0;
        if (w.Length is 2 or 3 && w[0] == "swipe" && w[1] is "right" or "up" or "down" && (w.Length == 2 || Number(w[2], out n)))
            Swipe(w[1], n);
        else if (w.Length == 2 && w[0] == "wait" && Number(w[1], out n))
            Wait(n);
        else
            return w.Length is 3 or 4 && w[0] == "press" && (w.Length == 3 || int.TryParse(w[3], out k))
                && Press(w[1], w[2], w.Length == 4 ? k : null);
        return true;
    }

    /// <summary>
    /// The invariant culture makes 6.2 parse the same whatever the machine's locale.
    /// </summary>
    static bool Number(string s, out float n) => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out n);

    public string Screen()
    {
        // Texts are listed in the order their objects were created, and only while active in the
        // hierarchy, so the shop's and the game-over panel's texts appear only while those are
        // open.
        var lines = objects.Where(o => o.activeInHierarchy && o.GetComponent<Text>() != null)
            .Select(o => o.name + ": " + o.GetComponent<Text>().text).ToList();
        lines.Add("progress: " + game.procentageSpins.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
        lines.Add("swipe hint: " + (game.swipe.activeSelf ? "shown" : "hidden"));
        lines.Add("shop: " + (game.shopOpen.activeSelf ? "open" : "closed"));
        lines.Add("game over panel: " + (game.gameOverPanel.activeSelf ? "shown" : "hidden"));
        lines.Add("spinner shown: " + string.Join(" ", Enumerable.Range(0, holder.childCount)
            .Select(holder.GetChild).Where(c => c.gameObject.activeSelf).Select(c => c.gameObject.name)));
        // An item counts as locked while its Lock child, at index 1, is active.
        lines.Add("locked items: " + string.Join(" ", items.Where(i => i.GetChild(1).gameObject.activeSelf).Select(i => i.gameObject.name)));
        return string.Join("\n", lines);
    }

    public static void Main()
    {
        var engine = new Engine();
        Console.WriteLine(engine.Screen());
        string line;
        // Reading stops at the end of input or once a script has called Quit; blank lines are
        // skipped, and each command is echoed after "> " with the new screen or a not-understood
        // note.
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
            if (line.Trim() != "")
                Console.WriteLine("> " + line + "\n" + (engine.Command(line) ? engine.Screen() : "not understood: " + line));
    }
}
