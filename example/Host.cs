// The host's frame loop and commands (see README): it runs frames in real time and turns typed
// commands into taps, drags and waits, printing what the main screen shows.
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the game in real time for a text interface. The constructor resets StandIn, points the save
/// folder at saveFolder when one is given, builds the scene, and runs frames until the board and
/// player exist, giving up after 20 seconds. Frame advances StandIn by the real time passed, capped
/// at 0.2 s, and remembers the newest message box text. Run splits a command, lays out the
/// collection grid, then turns it into StandIn presses, moves and releases with frames in between.
/// Show reports what the main UI texts read.
/// </summary>
public class Host
{
    /// <summary>
    /// The clock starts when the Host is created, so both the 20-second build timeout and the first
    /// frame's delta count from construction.
    /// </summary>
    readonly Stopwatch clock = Stopwatch.StartNew();
    /// <summary>
    /// Starts at 0, so the first Frame measures from construction; the 0.2 s cap keeps that delta
    /// small.
    /// </summary>
    double lastFrame;
    /// <summary>
    /// Keeps the last message text seen, even after its box is gone, so Show still prints the most
    /// recent message.
    /// </summary>
    string lastMessage = string.Empty;

    /// <summary>Builds a new scene with its save in saveFolder and runs frames until the game has
    /// loaded its data and built the player.</summary>
    public Host(string saveFolder)
    {
        StandIn.Reset();
        // The path is set before Scene.Build so the game's load reads this folder; with null,
        // whatever path Application already holds stays.
        if (saveFolder != null)
            Application.persistentDataPath = saveFolder;
        Scene.Build();
        // Ready means three things: the catManager singleton exists, the player's userCom is
        // built, and at least one cat is in the list. The null-conditionals make a missing
        // gameRoot or player count as not ready instead of throwing.
        while (catManager.inst == null || gameRoot.inst?.HeroPlayer?.userCom == null || catManager.inst.catList.Count == 0)
        {
            if (clock.Elapsed.TotalSeconds > 20)
                throw new TimeoutException("the game did not build its player: " + string.Join("; ", StandIn.errors));
            Frame();
        }
        // A further 0.3 s of frames runs before the first command is accepted.
        Wait(0.3);
    }

    /// <summary>One frame with the real time passed since the last one.</summary>
    public void Frame()
    {
        // The 5 ms sleep keeps every delta above zero and stops the loop from spinning.
        System.Threading.Thread.Sleep(5);
        double now = clock.Elapsed.TotalSeconds;
        // If a command blocked for 2 s, the game still advances only 0.2 s on the next frame; the
        // rest of that time is dropped, not replayed.
        StandIn.Frame((float)Math.Min(now - lastFrame, 0.2));
        lastFrame = now;
        // The last box in child order wins. If UIMain is missing, box is null and lastMessage
        // keeps its old value.
        msgBoxEffect box = UIMain.inst?.GetComponentsInChildren<msgBoxEffect>().LastOrDefault();
        if (box != null)
            lastMessage = box.desc.text;
    }

    public void Wait(double seconds)
    {
        double end = clock.Elapsed.TotalSeconds + seconds;
        // do-while runs at least one frame, even for a zero or negative wait.
        do Frame(); while (clock.Elapsed.TotalSeconds < end);
    }

    /// <summary>Runs one command and returns what it prints.</summary>
    public string Run(string line)
    {
        // A null separator array splits on any whitespace, and empty entries are dropped, so "tap
        // a" gives two words.
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return string.Empty;
        // The grid is placed before every command so that tapping a collection entry resolves to
        // its row-and-column position.
        LayOut();
        switch (words[0])
        {
            case "tap" when words.Length == 3:
                return Tap(new Vector2(float.Parse(words[1]), float.Parse(words[2])), null);
            case "tap" when words.Length == 2:
                GameObject target = StandIn.FindActive(words[1]);
                if (target == null)
                    return "no active object " + words[1];
                // Objects that have a Collider2D are tapped by their screen point alone. Objects
                // without one are also passed as the UI target.
                return Tap(StandIn.ScreenPoint(target), target.GetComponent<Collider2D>() == null ? target : null);
            case "drag" when words.Length == 3:
                return Drag(words[1], words[2]);
            case "wait" when words.Length == 2:
                Wait(double.Parse(words[1]));
                return string.Empty;
            case "show":
                return Show();
            case "texts" when words.Length == 2:
                GameObject panel = StandIn.FindActive(words[1]);
                if (panel == null)
                    return "no active object " + words[1];
                // Only active Text components are listed, one per line as name: text.
                return string.Join(Environment.NewLine, panel.GetComponentsInChildren<Text>().Select(t => t.name + ": " + t.text));
            case "quit":
                Quit();
                return string.Empty;
        }
        // Also reached when a known word has the wrong number of arguments, such as "tap 1 2 3".
        return "unknown command: " + line;
    }

    /// <summary>What the collection's grid layout would do: its entries in rows of five.</summary>
    static void LayOut()
    {
        Transform list = StandIn.FindActive("catshowUI/showList")?.transform;
        for (int i = 0; list != null && i < list.childCount; i++)
            list.GetChild(i).localPosition = new Vector3(i % 5 * 120 - 240, 400 - i / 5 * 120, 0);
    }

    /// <summary>The app loses focus, and the game saves.</summary>
    public void Quit() => StandIn.Focus(false);

    string Tap(Vector2 point, GameObject uiTarget)
    {
        // Press and release fall on separate frames, so the game sees a down and then an up; the
        // 0.25 s wait lets it react before output is read.
        StandIn.Press(point, uiTarget);
        Frame();
        StandIn.Release(point);
        Frame();
        Wait(0.25);
        return string.Empty;
    }

    string Drag(string from, string to)
    {
        GameObject start = StandIn.FindActive("cats/cat_" + from + "/touch");
        GameObject end = to == "recycle" ? StandIn.FindActive("recycle_root/recycle") : StandIn.FindActive("cats/cat_" + to + "/touch");
        if (start == null || end == null)
            return "no such place";
        Vector2 a = StandIn.ScreenPoint(start), b = StandIn.ScreenPoint(end);
        StandIn.Press(a);
        Frame();
        // Moves to 20%, 40%, 60%, 80% and 100% of the way. For a = (0,0) and b = (100,0) that is x
        // = 20, 40, 60, 80, 100, so the last move lands on the release point.
        for (int i = 1; i <= 5; i++)
        {
            StandIn.Move(a + (b - a) * (i / 5f));
            Frame();
        }
        StandIn.Release(b);
        Frame();
        Wait(0.25);
        return string.Empty;
    }

    string Show()
    {
        UIMain ui = UIMain.inst;
        var text = new StringBuilder();
        text.AppendLine(string.Format("money: {0}   per second: {1}   diamonds: {2}", ui.txtMoney.text, ui.txtMoneySec.text, ui.txtDiamond.text));
        text.AppendLine(string.Format("online box: {0}   cat home: {1} price {2}", ui.txtOnline.text, ui.catHomeText.text, ui.catHomePrice.text));
        if (ui.online5Icon.activeSelf)
            text.AppendLine("x5 income: " + ui.online5TimeOutText.text);
        if (ui.speed2Icon.activeSelf)
            text.AppendLine("speed x2: " + ui.speed2TimeOutText.text + (ui.speedbutPoint.gameObject.activeSelf ? " (red dot)" : string.Empty));
        text.AppendLine("board: " + string.Join(" ", catManager.inst.catList.Select(c => c.id)));
        // lvupUI and adBlack are GameObjects already, while the others are components.
        // activeInHierarchy leaves out a panel whose parent is hidden.
        var open = new[] { ui.shopUI.gameObject, ui.offgetUI.gameObject, ui.onlineget4UI.gameObject, ui.onlineget5UI.gameObject,
            ui.onlinelvupUI.gameObject, ui.onlinediamondUI.gameObject, ui.addspeedUI.gameObject, ui.howtoplayUI.gameObject,
            ui.catshowUI.gameObject, ui.lvupUI, ui.adBlack }.Where(g => g.activeInHierarchy).Select(g => g.name);
        text.AppendLine("open: " + string.Join(", ", open));
        CGuideClip guide = CGuideClip.inst;
        // A heroStep of -1 prints no tutorial line; the readme text is added only while readmeObj
        // is active.
        if (guide.heroStep != -1)
            text.AppendLine(string.Format("tutorial step {0}{1}", guide.heroStep, guide.readmeObj.activeSelf ? ": " + guide.readmetext.text : string.Empty));
        // Uses Append, so the output ends without a trailing newline.
        text.Append("message: " + lastMessage);
        return text.ToString();
    }
}
