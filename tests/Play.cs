using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test launches the game as a new install would: no PlayerPrefs, the game's statics as at launch, then the
/// host's start, which loads init and then the title. Launch again is the app started anew, prefs kept.
/// </summary>
public abstract class Play
{
    protected Play()
    {
        CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
        PlayerPrefs.DeleteAll();
        Launch();
    }

    // The game's statics as a new process has them.
    static readonly (FieldInfo field, object value)[] statics = typeof(GemGame).Assembly.GetTypes()
        .Where(t => !t.ContainsGenericParameters)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToArray();

    protected static void Launch()
    {
        foreach (var (field, value) in statics) field.SetValue(null, value);
        Random.InitState(1);
        Host.Start();
    }

    /// <summary>Runs host commands and fails on an exception that the game logged.</summary>
    protected static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Host.Command(command);
            Assert.DoesNotContain(Player.Log, line => line.StartsWith("Exception"));
        }
    }

    /// <summary>
    /// Starts a mode from the title by its button, over the game's own save: the board as rows of block numbers
    /// (type + 1, "." empty) and the tile queue; then closes the double-score offer.
    /// </summary>
    protected static void Start(string button, string queue = null, params string[] rows)
    {
        if (rows.Length > 0)
        {
            PlayerPrefs.SetString("save_mode", button == "btn1" ? GameData.MODE_EASY : button == "btn2" ? GameData.MODE_HARD : GameData.MODE_EXTRA);
            PlayerPrefs.SetString("save_map", Types(string.Join(" ", rows)));
        }
        if (queue != null) PlayerPrefs.SetString("save_tile_list", Types(queue));
        Do("click " + button, "click PopVideoAD/btn_resume");
    }

    static string Types(string blocks) => string.Concat(blocks.Split(' ').Select(b => (b == "." ? "" : (int.Parse(b) - 1).ToString()) + ","));

    protected static string[] Board() =>
        GemGame.instance.map.list.Select(row => string.Join(" ", row.Select(t => t == null ? "." : (t.Type + 1).ToString()))).ToArray();

    protected static string Queue() =>
        string.Join(" ", GemGame.instance.tileList.buffer.Select(o => o.GetComponent<Tile>().data.Type + 1));

    protected static bool Shown(string path) => Host.Find(path) != null;

    protected static string Text(string path) => Host.Find(path).GetComponent<UILabel>().text;

    protected static int Logged(string line) => Player.Log.Count(l => l == line);
}
