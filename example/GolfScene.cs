// The scene of the game, built in code where Unity would load it from the editor's scene file: the menu, four courses
// of 18 holes, the game canvas, the cameras and the balls, with blank art. Press turns a typed button press into the
// handler call that the scene's button makes; Screen tells what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Holds the objects that the scene's scripts are wired to, plus the part lists that Screen reads
/// back by name.
/// </summary>
public class GolfScene
{
    /// <summary>
    /// Distance along +z from each tee to its target and cup; Ground's fairway runs 2 past it, to z
    /// = 22.
    /// </summary>
    public const float HoleLength = 20;
    /// <summary>
    /// Set anew by each Load, so anything kept from an older scene refers to objects that
    /// SceneManager.LoadScene has since dropped.
    /// </summary>
    public static GolfScene Current;
    public Menu menu;
    public UpgradeButtons upgrades;
    public SinglePlayer single;
    public TwoPlayer two;
    /// <summary>
    /// Scorecard cells: rows[0] for player 1 and rows[1] for player 2, 18 cells each, with hole 1
    /// at index 0.
    /// </summary>
    public Text[][] rows;
    /// <summary>
    /// Objects that Screen names when they are active: the menu panels in one list, and the game's
    /// panels, cameras and hole paths in the other.
    /// </summary>
    readonly List<GameObject> menuParts = new List<GameObject>(), gameParts = new List<GameObject>();
    readonly Text holeText, scoreText, total1, total2;
    readonly GameObject mainPanel;

    public static void Load()
    {
        // Registering must come first, because LoadScene looks the builder up by index 0 and a
        // missing key throws; the builder stores the new scene in Current.
        SceneManager.Register(0, () => Current = new GolfScene());
        SceneManager.LoadScene(0);
        // One frame runs before Load returns, so the scripts have had a frame before the first
        // press or Screen.
        Engine.Frame();
    }

    GolfScene()
    {
        var menuObject = Make("Menu", null);
        var menuCanvas = menuObject.AddComponent<Canvas>();
        menu = menuObject.AddComponent<Menu>();
        // Each menu panel starts hidden and is listed in menuParts.
        GameObject Panel(string name) => Make(name, menuObject, menuParts, false);
        menu.modePanel = Panel("Mode");
        menu.playersPanel = Panel("Players");
        menu.coursesPanel = Panel("Courses");
        menu.signInPanel = Panel("SignIn");
        menu.recordsPanel = Panel("Records");
        menu.settingsPanel = Panel("Settings");
        menu.menuCam = Make("MenuCam", null).AddComponent<Camera>();
        menu.menuCanvas = menuCanvas;
        // Numbers 1 to 4 make Course1 to Course4, so menu.courses[0] is Course1 and "Menu.Courses
        // 2" picks Course3.
        menu.courses = Enumerable.Range(1, 4).Select(Course).ToArray();

        // The game side starts inactive; after a load only the menu shows.
        var game = Make("Game", null, null, false);
        var gameCanvas = menu.gameCanvas = game.AddComponent<Canvas>();
        GameObject Part(string name, bool active = false) => Make(name, game, gameParts, active);
        Text Label(string name) => Make(name, game).AddComponent<Text>();
        var scorecard = Part("Scorecard", true);
        scorecard.AddComponent<Image>();
        // Cells are named with a two-digit hole, e.g. tag scoretexts and hole 5 give "scoretexts
        // 05", and they carry their row's tag. They are active, so they show whenever the
        // Scorecard part does.
        rows = new[] { "scoretexts", "scoretexts2" }
            .Select(tag => Enumerable.Range(1, 18).Select(h => Make($"{tag} {h:00}", scorecard, null, true, tag).AddComponent<Text>()).ToArray())
            .ToArray();
        var camPos = Make("CamPos", null);
        // Only Camera1 starts active; all three are children of CamPos, so they move and turn with
        // it.
        Camera Cam(int number) => Make("Camera" + number, camPos, gameParts, number == 1).AddComponent<Camera>();
        holeText = Label("Hole");
        scoreText = Label("Strokes");
        total1 = Label("Total1");
        total2 = Label("Total2");

        // what the scene's inspector sets on both game scripts
        var parts = new Dictionary<string, object>
        {
            ["camPos"] = camPos, ["mainPanel"] = mainPanel = Part("Main", true), ["practicePanel"] = Part("Practice"),
            ["arrowPanel"] = Part("Arrows"), ["roundCompletePanel"] = Part("RoundComplete"), ["homePanel"] = Part("Home"),
            ["obText"] = Part("OB"), ["aceText"] = Part("Ace"), ["muteMusic"] = Part("Muted"), ["scorecard"] = scorecard,
            ["canvasGame"] = gameCanvas, ["powerBar"] = Make("Power", game).AddComponent<Image>(),
            ["cam1"] = Cam(1), ["cam2"] = Cam(2), ["cam3"] = Cam(3),
            ["hitSound"] = new AudioClip { name = "hit" }, ["inHoleSound"] = new AudioClip { name = "in the hole" },
            ["splash"] = new AudioClip { name = "splash" },
            ["scoreText"] = scoreText, ["holeText"] = holeText, ["totalScoreText"] = total1,
            ["totalScoreText1"] = total1, ["totalScoreText2"] = total2,
            ["scorecardSprite"] = Enumerable.Range(1, 4).Select(c => new Sprite { name = "Scorecard" + c }).ToArray(),
        };

        // The one-player ball has no parent and so starts inactive, while the two players' balls
        // start active under the inactive TwoPlayer object; in either mode nothing shows until its
        // own object is switched on.
        var ball = Ball("Ball", null);
        single = ball.AddComponent<SinglePlayer>();
        // Aim markers are children of their ball, so they follow it.
        single.aimBalls = new[] { Make("Aim", ball) };
        menu.singlePlayer = ball;

        var twoObject = Make("TwoPlayer", null, null, false);
        two = twoObject.AddComponent<TwoPlayer>();
        two.audioSource = twoObject.AddComponent<AudioSource>();
        two.players = new[] { Ball("Ball1", twoObject), Ball("Ball2", twoObject) };
        two.aimBalls = two.players.Select(b => Make("Aim", b)).ToArray();
        two.temp = Make("Temp", twoObject);
        // Temp is parked at x = -1000, as the balls are, far from the courses, whose tees start at
        // x = 200.
        two.temp.transform.position = new Vector3(-1000, 0, 0);
        menu.twoPlayer = twoObject;
        // Each entry of parts goes into the public field of the same name on SinglePlayer and on
        // TwoPlayer. GetField returns null for a name the class lacks, and the ?. then skips that
        // entry, so one dictionary serves both scripts. A field with a matching name but another
        // type makes SetValue throw.
        foreach (var script in new MonoBehaviour[] { single, two })
        {
            foreach (var part in parts)
            {
                script.GetType().GetField(part.Key)?.SetValue(script, part.Value);
            }
        }

        // UpgradeButtons sits on the Menu object, so it is live only while the menu is.
        upgrades = menuObject.AddComponent<UpgradeButtons>();
        upgrades.selected = new Sprite { name = "selected" };
        upgrades.unselected = new Sprite { name = "unselected" };
        // Four buttons go under the settings panel. Each gets its Image first, because
        // Button.image looks the Image up on the same object.
        upgrades.button = Enumerable.Range(0, 4).Select(i => Make("Colour" + i, menu.settingsPanel)).Select(b => { b.AddComponent<Image>(); return b.AddComponent<Button>(); }).ToArray();
        upgrades.ballColor = new[] { "White", "Red", "Blue", "Yellow" }.Select(n => new Material { name = n }).ToArray();
        // Only the one-player ball is given to UpgradeButtons; Screen reads that ball's material
        // for the menu line.
        upgrades.ball = ball;
    }

    /// <summary>
    /// Makes a named, tagged object under parent (at the root when parent is null), sets whether it
    /// starts active, and adds it to shown when a list is given, so that Screen can name it.
    /// </summary>
    GameObject Make(string name, GameObject parent, List<GameObject> shown = null, bool active = true, string tag = "Untagged")
    {
        var made = new GameObject(name) { tag = tag };
        made.transform.parent = parent?.transform;
        made.SetActive(active);
        shown?.Add(made);
        return made;
    }

    /// <summary>
    /// A ball is a rigidbody with a 0.2 radius sphere, a renderer and audio, parked at x = -1000.
    /// Only balls given a parent start active and get ballAttributes.
    /// </summary>
    GameObject Ball(string name, GameObject parent)
    {
        var ball = Make(name, parent, null, parent != null);
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<SphereCollider>().radius = 0.2f;
        ball.AddComponent<Renderer>();
        ball.AddComponent<AudioSource>();
        ball.transform.position = new Vector3(-1000, 0, 0);
        if (parent != null)
        {
            ball.AddComponent<ballAttributes>();
        }
        return ball;
    }

    // each hole lies along +z from its tee: the cup at HoleLength, the OB fence turned 30 degrees to the right of the
    // line to the cup and the pond 30 degrees to the left, both on a grass fairway 18 wide with Concrete all round it
    GameObject Course(int number)
    {
        // A course starts inactive, so none of its holes is live until it is switched on.
        var course = Make("Course" + number, null, null, false);
        Material grass = new Material { name = "Grass" }, concrete = new Material { name = "Concrete" };
        for (int hole = 1; hole <= 18; hole++)
        {
            // Tees lie 200 apart along x, e.g. hole 3's at (600, 0, 0). A hole's Ground reaches 90
            // from its tee, so neighbouring holes never overlap.
            var tee = new Vector3(200 * hole, 0, 0);
            GameObject Piece(string name, string tag, float x, float z, float radius = 0)
            {
                // Names carry the two-digit hole, e.g. Cup07. Only Path pieces go into gameParts,
                // so Screen names a hole's path while it is active.
                var piece = Make($"{name}{hole:00}", course, name == "Path" ? gameParts : null, true, tag);
                piece.transform.position = tee + new Vector3(x, 0, z);
                // A collider is added only where a radius is given: the cup, fence and pond. The
                // tee, target and path are bare markers.
                if (radius > 0)
                {
                    piece.AddComponent<SphereCollider>().radius = radius;
                }
                return piece;
            }
            Piece("Tee", "holeStart1", 0, 0);
            Piece("Target", "holeTarget1", 0, HoleLength);
            Piece("Cup", "Hole", 0, HoleLength, 0.3f);
            Piece("Path", "CameraPath", 0, 0);
            // The fence stays solid while the pond is made a trigger. Rigidbody.Step therefore
            // stops a ball at the fence, but only sends OnTriggerEnter at the pond.
            Piece("Fence", "OB", 6, 10, 2.5f);
            Piece("Pond", "Water", -6, 10, 2.5f).GetComponent<SphereCollider>().isTrigger = true;
            var ground = Piece("Ground", "Untagged", 0, 0);
            // Lowering the ground by the ball's 0.2 radius puts its top at the bottom of a ball
            // whose centre is at y = 0.
            ground.transform.position += new Vector3(0, -0.2f, 0);
            ground.AddComponent<MeshFilter>().mesh = Ground();
            ground.AddComponent<MeshCollider>();
            // Submesh 0, the fairway, is drawn with Grass; submesh 1, everything round it, is
            // drawn with Concrete.
            ground.AddComponent<Renderer>().sharedMaterials = new[] { grass, concrete };
        }
        return course;
    }

    static Mesh Ground()
    {
        var vertices = new List<Vector3>();
        // Rect appends a quad's four corners and returns its two triangles, indexed from the
        // vertices already there: the second call gets indices 4 to 7.
        int[] Rect(float x0, float z0, float x1, float z1)
        {
            var i = vertices.Count;
            vertices.AddRange(new[] { new Vector3(x0, 0, z0), new Vector3(x1, 0, z0), new Vector3(x1, 0, z1), new Vector3(x0, 0, z1) });
            return new[] { i, i + 1, i + 2, i, i + 2, i + 3 };
        }
        // With half = 9 the fairway is 18 wide, and it runs from z = -2 to 22, two behind the tee
        // and two past the cup.
        const float half = 9, far = 90, end = HoleLength + 2;
        var fairway = Rect(-half, -2, half, end);
        // Four concrete rects frame the fairway out to 90 each way: full-depth strips on the left
        // and right, then the pieces behind it and beyond it.
        var sides = Rect(-far, -far, -half, far).Concat(Rect(half, -far, far, far)).Concat(Rect(-half, -far, half, -2)).Concat(Rect(-half, end, half, far)).ToArray();
        // Vertices are set before SetTriangles, whose indices must refer to them.
        var mesh = new Mesh { vertices = vertices.ToArray(), subMeshCount = 2 };
        mesh.SetTriangles(fairway, 0);
        mesh.SetTriangles(sides, 1);
        return mesh;
    }

    // "Menu.Courses 0" calls that public handler, with its number, on the script of that class whose object is
    // active, then lets one frame run; "wait 1.5" runs frames for that many seconds. Returns why a press was refused:
    // the power button is on the Main panel and can't be pressed while that is hidden.
    public static string Press(string line)
    {
        // Runs of spaces are dropped, so "Menu.Players  2" still splits into two words. A blank
        // line leaves words empty, and words[0] then throws.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words[0] == "wait")
        {
            // Frames run until Time.time passes the end, so a wait can overrun by up to one frame;
            // a missing or unreadable number throws.
            for (var end = Time.time + float.Parse(words[1], CultureInfo.InvariantCulture); Time.time < end;)
            {
                Engine.Frame();
            }
            return null;
        }
        // Only the first part, the class, and the last part, the method, are used: "Menu.Courses"
        // calls Courses on Menu.
        var name = words[0].Split('.');
        var script = Engine.Scripts().FirstOrDefault(s => s.GetType().Name == name[0]);
        var handler = script?.GetType().GetMethod(name[name.Length - 1]);
        // The count of numbers must match the handler's parameters, so "Menu.Courses" with no
        // number is refused rather than invoked.
        if (handler == null || handler.GetParameters().Length != words.Length - 1)
        {
            return script == null ? name[0] + " is not on screen" : $"{name[0]} has no button {words[0]} taking {words.Length - 1} numbers";
        }
        if (handler.Name == "powerFunction" && !Current.mainPanel.activeInHierarchy)
        {
            return "the power button is not on screen";
        }
        // Each number goes through int.Parse. DoNotWrapExceptions lets an exception from the
        // handler come out as itself, not inside a TargetInvocationException.
        handler.Invoke(script, System.Reflection.BindingFlags.DoNotWrapExceptions, null, words.Skip(1).Select(w => (object)int.Parse(w)).ToArray(), null);
        // One frame runs after the call, so the next Screen shows its effect.
        Engine.Frame();
        return null;
    }

    public static string Screen()
    {
        var scene = Current;
        // Names the listed parts that are active along with all their parents, in the order they
        // were made.
        string Shown(List<GameObject> parts) => string.Join(" ", parts.Where(p => p.activeInHierarchy).Select(p => p.name));
        // While the Menu object is active, only the menu line is shown, whatever the game side
        // holds.
        if (scene.menu.gameObject.activeInHierarchy)
        {
            return $"menu: {Shown(scene.menuParts)} | ball colour {scene.upgrades.ball.GetComponent<Renderer>().material?.name}";
        }
        var screen = $"game: {Shown(scene.gameParts)} | hole {scene.holeText.text} | strokes {scene.scoreText.text} | total {scene.total1.text}";
        // Each mode adds its ball only while that mode's object is active, measured against the
        // tee and target of its current hole.
        if (scene.single.gameObject.activeInHierarchy)
        {
            screen += " | ball " + Where(scene.single.gameObject, scene.single.holeStarts[scene.single.currentHole], scene.single.holeTargets[scene.single.currentHole]);
        }
        if (scene.two.gameObject.activeInHierarchy)
        {
            GameObject tee = scene.two.holeStarts[scene.two.currentHole], target = scene.two.holeTargets[scene.two.currentHole];
            screen += $" / {scene.total2.text} | turn: player {scene.two.currentPlayer + 1} | ball 1 {Where(scene.two.players[0], tee, target)} | ball 2 {Where(scene.two.players[1], tee, target)}";
        }
        // Player 2's row is listed only in two-player play, and each row only while its cells
        // show; an empty cell prints as "-".
        foreach (var row in scene.rows.Take(scene.two.gameObject.activeInHierarchy ? 2 : 1).Where(r => r[0].gameObject.activeInHierarchy))
        {
            screen += "\nscorecard: " + string.Join(" ", row.Select(t => t.text == "" ? "-" : t.text));
        }
        return screen;
    }

    // where a ball lies from the tee of the hole, and how far it is from the cup
    static string Where(GameObject ball, GameObject tee, GameObject target)
    {
        Vector3 at = ball.transform.position, from = at - tee.transform.position;
        // A ball more than 100 from its tee, which includes the parked spot at x = -1000, reads as
        // off the course.
        if (from.magnitude > 100)
        {
            return "off the course";
        }
        // Invariant formatting keeps the decimal point a ".": a ball 10 along +z from the tee
        // gives (0.0, 10.0) and 10.0 from the cup at z = 20.
        return FormattableString.Invariant($"({from.x:0.0}, {from.z:0.0}) {Vector3.Distance(at, target.transform.position):0.0} from the cup");
    }
}
