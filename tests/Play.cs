using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as a new process would: the game's statics as at launch, then the host's start,
/// which clears the player and loads init, then the title.
/// </summary>
public abstract class Play
{
    protected Play()
    {
        CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
        foreach (var type in typeof(GemGame).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
        {
            foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!field.IsLiteral && !field.IsInitOnly) field.SetValue(null, null);
            type.TypeInitializer?.Invoke(null, null);
        }
        Random.InitState(1);
        Host.Start();
    }

    /// <summary>Runs a host command and fails on an exception that the game logged.</summary>
    protected static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Host.Command(command);
            Assert.DoesNotContain(Player.Log, line => line.StartsWith("Exception"));
        }
    }
}
