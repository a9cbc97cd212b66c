// The host's scenes and commands: init, title and puzzle built in code as the editor's scenes hold them (each
// public field that a script uses filled with a child named after it), and the commands tap, click, key, home
// and wait, each followed by 5 s of game time at 60 frames a second.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Host drives the game only through Player: Start registers the scene builders and loads init,
/// Command turns one text line into input and then plays frames, and Screen reads back what is
/// active. A command's effects therefore appear only after the frames that Run plays.
/// </summary>
public static class Host
{
    public static void Start()
    {
        // Clearing first means a second Start begins with no objects, scenes, routines or pending
        // input left over.
        Player.Clear();
        Player.Scene("init", BuildInit);
        Player.Scene("title", BuildTitle);
        Player.Scene("puzzle", BuildPuzzle);
        Application.LoadLevel("init");
        // Run(5) plays 300 frames, rounded from 5 × 60, so the first scene has started and updated
        // before the first screen is printed.
        Run(5);
    }

    public static void Command(string line)
    {
        // With a limit of two, everything after the first space stays one argument, so "click
        // PopPause/btn_menu" gives the argument "PopPause/btn_menu". An empty line gives the word
        // "", which falls to default.
        string[] words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            // For "tap 2" the point is x = 2.5 tile widths and y = 0; an argument that is not an
            // integer throws from int.Parse.
            case "tap":
                // Over the middle of board column N, in GemGame's space, which the camera maps one to one.
                Player.Touch(new Vector3((int.Parse(arg) + 0.5f) * TileData.TILE_WIDTH, 0));
                break;
            case "click":
                // Only the first active match gets OnClick, sent to all of its components; a
                // UIButton among them runs its onClick list unless its collider is disabled.
                var target = Find(arg);
                if (target) target.SendMessage("OnClick");
                else Debug.Log("no active object " + arg);
                break;
            case "key":
                // The key counts for one frame only, because Frame resets it to None at the end of
                // every frame.
                Player.Key(Enum.Parse<KeyCode>(arg));
                break;
            case "home":
                // Every active object gets OnApplicationPause(true), and then every active object
                // gets it with false, with no frame played between the two rounds.
                foreach (bool pause in new[] { true, false })
                    foreach (var g in Player.Objects.Where(g => g.activeInHierarchy)) g.SendMessage("OnApplicationPause", pause);
                break;
            case "wait":
                // This plays its own frames before the shared Run(5) below, so "wait 2" plays 120
                // + 300 = 420 frames.
                Run(float.Parse(arg));
                break;
            default:
                Debug.Log("unknown command " + line);
                break;
        }
        // Every command, unknown ones included, ends with 300 more frames, or fewer if the game
        // quits.
        Run(5);
    }

    public static void Run(float seconds)
    {
        // The bound is seconds × 60 rounded by Math.Round, so 0.01 s gives 0.6 and one frame. A
        // negative value plays none.
        for (int i = 0; i < Math.Round(seconds * 60) && !Player.Quit; i++) Player.Frame();
    }

    public static string Screen()
    {
        // Sounds and log lines are cleared after they are printed, so each screen shows only what
        // happened since the one before.
        var text = new StringBuilder("== " + Application.loadedLevelName + " ==\n");
        var line = new StringBuilder();
        foreach (var g in Player.Objects.Where(g => g.activeInHierarchy && !Particle(g)))
        {
            string item = g.name;
            // A label shows its text in quotes; otherwise a sprite with a name shows it in
            // brackets. Any sprite's atlas is appended after "@", so the logo prints as
            // logo[logo]@title.
            if (g.GetComponent<UILabel>() is UILabel label) item += " \"" + label.text + "\"";
            else if (g.GetComponent<UISprite>() is UISprite sprite && sprite.spriteName != null) item += "[" + sprite.spriteName + "]";
            if (g.GetComponent<UISprite>()?.atlas is UIAtlas atlas) item += "@" + atlas.name;
            // A line is broken when adding the item would pass 110 characters; the two-space
            // separator is not counted in that test.
            if (line.Length + item.Length > 110) { text.AppendLine(line.ToString()); line.Clear(); }
            line.Append(line.Length > 0 ? "  " : "").Append(item);
        }
        text.AppendLine(line.ToString());
        // Each cell shows its Type + 1 padded to two characters, and an empty cell shows " .". A
        // row holding null and then Type 4 prints as "  |  .  5 |".
        if (Application.loadedLevelName == "puzzle" && GemGame.instance && GemGame.instance.map?.list != null)
        {
            foreach (var row in GemGame.instance.map.list)
                text.AppendLine("  | " + string.Join(" ", row.Select(t => t == null ? " ." : (t.Type + 1).ToString().PadLeft(2))) + " |");
            // Entries that test false are skipped; every other entry must carry a Tile.
            var queue = GemGame.instance.tileList.buffer.Where(o => o).Select(o => o.GetComponent<Tile>().data.Type + 1);
            var hold = GemGame.instance.btn_hold;
            // The hold slot is printed only while btn_hold is active, as the block's sprite name,
            // or "-" while the block is inactive.
            text.AppendLine("  queue: " + string.Join(" ", queue) + (hold.gameObject.activeInHierarchy
                ? "   hold: " + (hold.block.activeSelf ? hold.block.GetComponent<UISprite>().spriteName : "-") : ""));
        }
        if (Player.Sounds.Count > 0) text.AppendLine("sounds: " + string.Join(", ", Player.Sounds));
        foreach (var log in Player.Log) text.AppendLine("log: " + log);
        Player.Sounds.Clear();
        Player.Log.Clear();
        return text.ToString();
    }

    /// <summary>The active object of that name, or at the end of that slash path.</summary>
    public static GameObject Find(string path) =>
        Player.Objects.FirstOrDefault(g => g.activeInHierarchy && ("/" + Path(g)).EndsWith("/" + path));

    /// <summary>
    /// Find puts "/" before both sides, so only whole names match: "block" and "btn_hold/block"
    /// find GemGame/btn_hold/block, but "hold/block" does not.
    /// </summary>
    static string Path(GameObject g) => g.transform.parent == null ? g.name : Path(g.transform.parent.gameObject) + "/" + g.name;

    // Tiles and particles are left off the list: the board shows the tiles.
    static bool Particle(GameObject g) =>
        g.GetComponent<Tile>() != null || g.GetComponent<Particle>() != null || g.GetComponent<PopParticle>() != null ||
        (g.transform.parent != null && Particle(g.transform.parent.gameObject));

    /// <summary>
    /// Builders run from Player.Load while building is set, so Wake does nothing until the whole
    /// scene exists; Load then wakes each root.
    /// </summary>
    static void BuildInit()
    {
        Node("SceneInit").AddComponent<SceneInit>();
        var helper = Node("UnityHelper");
        helper.AddComponent<UnityHelper>();
        helper.AddComponent<AdsYumiUtil>();
    }

    static void BuildTitle()
    {
        var title = Node("SceneTitle").AddComponent<SceneTitle>();
        title.gameObject.AddComponent<AudioSource>();
        // Each name must be a public field of the script, or GetField gives null and Fill throws.
        Fill(title, "btn1 btn2 btn3 btn4 ThumbUp Facebook Leaderboard Achievement AudioOpenBtn lock2 lock3 AudioOpen AudioClose");
        // Popups are built inactive, so their scripts do not wake until they are shown; the title
        // keeps only their GameObjects.
        title.popLockHard = Popup<PopLockHard>("PopLockHard", "tf_score bar btn_ok btn_ViodeScore").gameObject;
        title.popLockExtreme = Popup<PopLockExtreme>("PopLockExtreme", "tf_score bar btn_ok btn_Video").gameObject;
        title.exit = Popup<Exit>("Exit", "btn_yes btn_no EN CH FT").gameObject;
        title.popParticle = ParticlePrefab();

        var sound = Node("SoundMaster").AddComponent<SoundMaster>();
        Fill(sound, "unionSource fxSource reactionSource upgradeSource1 upgradeSource2 " +
            "sound_tock sound_upgrade1 sound_upgrade2 sound_switch sound_finish1 sound_finish2");
        // The clips are named sound_union1 to sound_union12.
        sound.ar_sound_union = Clips("sound_union", 12);
        sound.ar_sound_fx = Clips("sound_fx", 8);
        sound.ar_sound_reaction = Clips("sound_reaction", 4);

        var logo = Node("logo").AddComponent<UISprite>();
        logo.spriteName = "logo";
        logo.atlas = new UIAtlas { name = "title" };
        logo.gameObject.AddComponent<AtlasManage>();
    }

    static void BuildPuzzle()
    {
        var game = Node("GemGame").AddComponent<GemGame>();
        game.mainCamera = Node("mainCamera", game.gameObject).AddComponent<Camera>();
        // The tile prefab is marked by Player.Prefab, so it never appears in Objects and its
        // scripts never run.
        game.prefab = TilePrefab();
        game.mapObject = Node("mapObject", game.gameObject);
        game.mapObject.AddComponent<MapData>();
        game.tileList = Node("tileList", game.gameObject).AddComponent<TileList>();
        // The buffer starts empty, and Screen prints it as the queue.
        game.tileList.buffer = new List<GameObject>();
        game.tileList.prefab = game.prefab;
        var hold = Node("btn_hold", game.gameObject);
        hold.AddComponent<UISprite>().spriteName = "btn_hold";
        hold.AddComponent<BoxCollider>();
        hold.AddComponent<UIButton>();
        game.btn_hold = hold.AddComponent<Hold>();
        Fill(game.btn_hold, "block");
        // The block needs a UISprite because Screen prints its spriteName.
        game.btn_hold.block.AddComponent<UISprite>();
        // The pause popup below reads btn_pause's BoxCollider, which Fill adds only to a UIButton
        // field, so this Fill has to come first.
        Fill(game, "btn_pause tf_score tf_best bg_img");
        game.bg_img.AddComponent<UISprite>();
        // There are twelve colours fading from red towards blue; for example, i = 6 gives (0.5,
        // 0.5, 0.5).
        game.bg_color = Enumerable.Range(0, 12).Select(i => new Color(1 - i / 12f, 0.5f, i / 12f)).ToList();

        var gameOver = Popup<PopGameOver>("PopGameOver", "btn_home btn_retry btn_share txt_new block tf_score tf_best");
        gameOver.ar_txt = Texts(gameOver.gameObject);
        game.popGameOver = gameOver.gameObject;
        game.popContinue = Popup<PopContinue>("PopContinue", "btn_more btn_end").gameObject;
        var next = Popup<PopNext>("PopNext", "btn_resume block fx");
        next.ar_txt = Texts(next.gameObject);
        game.popNext = next.gameObject;
        var pause = Popup<PopPause>("PopPause", "btn_resume btn_restart btn_menu");
        pause.clloder = game.btn_pause.GetComponent<BoxCollider>();
        game.popPause = pause.gameObject;
        game.popQuit = Popup<PopQuit>("PopQuit", "btn_yes btn_no EN CH FT").gameObject;
        game.popPlayVideoAD = Popup<PopVideoAD>("PopVideoAD", "btn_resume btn_platAD fx").gameObject;
        game.popComment = Popup<PopComment>("PopComment", "btn_commentOK btn_commentNO btn_commentLater fx").gameObject;
        game.popParticle = ParticlePrefab();

        var mode = Node("ViewMode").AddComponent<ViewMode>();
        mode.ar_mode = new[] { "mode_easy", "mode_hard", "mode_extra" }.Select(n => Node(n, mode.gameObject)).ToList();
    }

    /// <summary>
    /// The parent is set before SetActive, so an active child of an inactive popup still counts as
    /// inactive in its hierarchy.
    /// </summary>
    static GameObject Node(string name, GameObject parent = null, bool active = true)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.parent = parent.transform;
        g.SetActive(active);
        return g;
    }

    static T Popup<T>(string name, string fields) where T : MonoBehaviour
    {
        var popup = Node(name, null, false).AddComponent<T>();
        Fill(popup, fields);
        return popup;
    }

    // Each named field gets a child named after it, with the widget, button or collider that the script looks up.
    static void Fill(MonoBehaviour script, string fields)
    {
        foreach (string name in fields.Split(' '))
        {
            var field = script.GetType().GetField(name);
            // An AudioClip field gets a bare clip named after the field, and no child is made for
            // it.
            if (field.FieldType == typeof(AudioClip)) { field.SetValue(script, new AudioClip { name = name }); continue; }
            var child = Node(name, script.gameObject);
            // A button's child gets a sprite named after the field and a BoxCollider before the
            // UIButton itself is added, so a click finds an enabled collider.
            if (field.FieldType == typeof(UIButton))
            {
                child.AddComponent<UISprite>().spriteName = name;
                child.AddComponent<BoxCollider>();
            }
            // A GameObject field gets the child itself; any other field gets a new component of
            // the field's type on that child.
            field.SetValue(script, field.FieldType == typeof(GameObject) ? child : child.AddComponent(field.FieldType));
        }
    }

    /// <summary>
    /// The clips are numbered from 1, so Clips("sound_fx", 8) gives sound_fx1 to sound_fx8.
    /// </summary>
    static List<AudioClip> Clips(string name, int count) =>
        Enumerable.Range(1, count).Select(i => new AudioClip { name = name + i }).ToList();

    // The unlock texts by UnlockManager's types 1 to 4.
    static List<GameObject> Texts(GameObject popup) =>
        new[] { "txt_play_normal", "txt_play_hard", "txt_new_hard", "txt_new_extra" }.Select(n => Node(n, popup)).ToList();

    /// <summary>
    /// The fx child starts inactive, and the whole tile tree is marked as a prefab.
    /// </summary>
    static GameObject TilePrefab()
    {
        var tile = Node("tile");
        tile.AddComponent<UISprite>();
        var fx = Node("fx", tile, false);
        fx.AddComponent<UISprite>().spriteName = "fx";
        tile.AddComponent<Tile>().fx = fx;
        Player.Prefab(tile);
        return tile;
    }

    /// <summary>
    /// Both objects are kept as prefabs, and the PopParticle returned refers to the Particle prefab
    /// through its prefab field.
    /// </summary>
    static GameObject ParticlePrefab()
    {
        var particle = Node("Particle");
        particle.AddComponent<UISprite>();
        particle.AddComponent<Particle>();
        Player.Prefab(particle);
        var pop = Node("PopParticle");
        pop.AddComponent<PopParticle>().prefab = particle;
        Player.Prefab(pop);
        return pop;
    }
}
