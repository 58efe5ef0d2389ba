using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The start: registers the scenes, loads Home (or the scene named as the first argument;
/// --android sets the platform to Android) and runs frames, reading one command a line from
/// standard input: click NAME [N], key KEYCODE [SECONDS], wait SECONDS, send OBJECT METHOD [ARG], show,
/// touch X Y, drag X Y, release.
/// </summary>
public static class Program
{
    // The finger: its screen point, the object it pressed and the object it is over.
    static Vector2 _finger;
    static GameObject _pressed, _over;

    public static void Main(string[] args)
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Scenes.Register();
        if (args.Contains("--android")) Application.platform = RuntimePlatform.Android;
        Host.LoadScene(args.FirstOrDefault(a => !a.StartsWith("--")) ?? "Home");
        Settle();
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            try { Run(words); }
            catch (Exception ex) { Host.Errors.Add(ex); Debug.LogError(ex); }
        }
    }

    static float Number(string[] words, int index) =>
        words.Length > index ? float.Parse(words[index], CultureInfo.InvariantCulture) : 0;

    /// <summary>Two frames: a scene loaded at the end of the first has run Start by the end of the second.</summary>
    static void Settle()
    {
        Host.Step();
        Host.Step();
    }

    public static void Run(string[] words)
    {
        switch (words[0])
        {
            case "click":
                // NAME may be shared by several buttons (the game list's items): N picks the Nth, from 1.
                var buttons = Host.Objects.Where(o => o.name == words[1] && o.activeInHierarchy)
                    .Select(o => o.GetComponent<Button>()).Where(b => b != null && b.enabled).ToList();
                int n = words.Length > 2 ? int.Parse(words[2]) : 1;
                if (buttons.Count < n) Console.WriteLine("no active button " + words[1]);
                else buttons[n - 1].onClick.Invoke();
                Settle();
                break;
            case "key":
                var key = Enum.Parse<KeyCode>(words[1], true);
                float hold = Number(words, 2);
                Host.HoldKey(key, hold);
                Host.Run(Math.Max(hold, 1f / 60f) - 1f / 60f);
                // The key's last frame; a scene it loaded then (its old objects gone) starts a frame later.
                var old = Host.Objects.FirstOrDefault(o => !o.transform.root.gameObject._keep);
                Host.Run(1f / 60f);
                if (old?._destroyed == true) Host.Run(1f / 60f);
                break;
            case "wait":
                Host.Run(Number(words, 1));
                break;
            case "send":
                var target = GameObject.Find(words[1]);
                if (target == null) Console.WriteLine("no object " + words[1]);
                else target.SendMessage(words[2], words.Length > 3 ? words[3] : null);
                Settle();
                break;
            case "show":
                Console.WriteLine("scene: " + Host.SceneName);
                foreach (var o in Host.Objects.Where(o => o.activeInHierarchy))
                {
                    var text = o.GetComponent<Text>();
                    if (text != null) Console.WriteLine("text " + o.name + ": " + text.text);
                    var image = o.GetComponent<Image>();
                    if (image != null) Console.WriteLine("image " + o.name + ": " + (image.sprite?.name ?? "none"));
                    var mesh = o.GetComponent<TextMesh>();
                    if (mesh != null) Console.WriteLine("textmesh " + o.name + ": " + mesh.text);
                    if (Host.SceneName == "Samples")
                    {
                        var t = o.transform;
                        var colour = o.GetComponent<Renderer>()?.material.color ?? o.GetComponent<Graphic>()?.color;
                        Console.WriteLine(o.name + ": position " + t.position + " rotation " + t.eulerAngles + " scale " + t.localScale + (colour == null ? "" : " colour " + colour));
                    }
                }
                Console.WriteLine("buttons: " + string.Join(", ", Host.Objects.Where(o => o.activeInHierarchy && o.GetComponent<Button>() != null).Select(o => o.name)));
                Field();
                break;
            case "touch":
                _finger = new Vector2(Number(words, 1), Number(words, 2));
                Input.SetTouches(_finger);
                Hover(Under(_finger));
                _pressed = _over;
                Send<IPointerDownHandler>(_pressed, h => h.OnPointerDown(new PointerEventData()));
                Settle();
                break;
            case "drag":
                // The finger moves there over six frames, and the pressed object gets a drag on each.
                var from = _finger;
                var to = new Vector2(Number(words, 1), Number(words, 2));
                for (int i = 1; i <= 6; i++)
                {
                    _finger = Vector2.Lerp(from, to, i / 6f);
                    Input.SetTouches(_finger);
                    Hover(Under(_finger));
                    Send<IDragHandler>(_pressed, h => h.OnDrag(new PointerEventData()));
                    Host.Step();
                }
                break;
            case "release":
                Send<IPointerUpHandler>(_pressed, h => h.OnPointerUp(new PointerEventData()));
                if (_pressed != null && Under(_finger) == _pressed) Send<IPointerClickHandler>(_pressed, h => h.OnPointerClick(new PointerEventData()));
                Hover(null);
                _pressed = null;
                Input.SetTouches();
                Settle();
                break;
            default:
                Console.WriteLine("unknown command " + words[0]);
                break;
        }
    }

    /// <summary>The topmost active UI object under a screen point that takes pointer events.</summary>
    static GameObject Under(Vector2 point) => Host.Objects.LastOrDefault(o => o.activeInHierarchy && o.transform is RectTransform rect
        && o.GetComponent<IEventSystemHandler>() != null && RectTransformUtility.RectangleContainsScreenPoint(rect, point, null));

    /// <summary>Sends an event to the object's active and enabled components that handle it.</summary>
    static void Send<T>(GameObject go, Action<T> handle)
    {
        if (go != null) foreach (var h in go.GetComponents<T>()) if (h is Behaviour b && b.isActiveAndEnabled) handle(h);
    }

    /// <summary>Exit to the object the finger leaves, enter to the one it comes over.</summary>
    static void Hover(GameObject go)
    {
        if (go == _over) return;
        Send<IPointerExitHandler>(_over, h => h.OnPointerExit(new PointerEventData()));
        _over = go;
        Send<IPointerEnterHandler>(go, h => h.OnPointerEnter(new PointerEventData()));
    }

    /// <summary>During play, the field: a line a grid row, a character a cell (the legend is in the README).</summary>
    static void Field()
    {
        var gc = GameController.Instance;
        if (gc == null || gc.Blocks == null || !gc.GamePlay.activeInHierarchy) return;
        var rows = new char[gc.NumRow][];
        for (int r = 0; r < gc.NumRow; r++)
        {
            rows[r] = new char[gc.NumCol];
            for (int c = 0; c < gc.NumCol; c++) rows[r][c] = gc.Blocks[r, c].tag switch { "Stone" => '#', "Brick" => '=', _ => '.' };
        }
        var origin = gc.Blocks[0, 0].transform.position;
        // Drawn in this order: a later one covers an earlier one on the same cell (a gift's mark is its picture's number).
        foreach (var (tag, mark) in new[] { ("Gift", ' '), ("Finish", 'E'), ("Bomb", 'o'), ("Effect", '*'), ("Monster", 'M'), ("Player", 'H') })
            foreach (var o in Host.Objects.Where(o => o.activeInHierarchy && o.tag == tag))
            {
                var p = o.transform.position;
                int r = Mathf.RoundToInt((origin.y - p.y) / gc.BlockSize), c = Mathf.RoundToInt((p.x - origin.x) / gc.BlockSize);
                if (r < 0 || r >= gc.NumRow || c < 0 || c >= gc.NumCol) continue;
                // A gift shows once its brick is gone or its effect is on (X-ray), as its picture's number.
                if (tag == "Gift" && rows[r][c] == '=' && !o.transform.GetChild(0).gameObject.activeSelf) continue;
                rows[r][c] = tag == "Gift" ? o.GetComponent<SpriteRenderer>().sprite.name[^1] : mark;
            }
        Console.WriteLine("field:");
        foreach (var row in rows) Console.WriteLine(new string(row));
    }
}
