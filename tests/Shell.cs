using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

// The engine stand-in is one process-wide player: the tests share it and run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the program as its shell does: the start (player/) loads Scene1 and the design scene once; each
/// Send hands a line "Object Method argument" to the program and returns what it answered to the shell
/// (the calls to UnityToPC's handlers, "> UnityToPC Method argument") and its log lines.
/// </summary>
public static class Shell
{
    static bool started;

    // Each run starts from the data that ships: the output's UnityData/Assets copied afresh to UnityData.run, the root
    // of the player's folders (the engine stand-in reads UNITY_DATA_ROOT once, on its first use). As the assembly loads:
    // Mono sets up a class's statics (PCDatabase's path, thus the root) when it compiles a test that names it.
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void FreshData()
    {
        string from = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UnityData"), to = from + ".run";
        if (Directory.Exists(to)) Directory.Delete(to, true);
        foreach (string file in Directory.GetFiles(Path.Combine(from, "Assets"), "*", SearchOption.AllDirectories))
        {
            Directory.CreateDirectory(Path.GetDirectoryName(to + file.Substring(from.Length)));
            File.Copy(file, to + file.Substring(from.Length));
        }
        Environment.SetEnvironmentVariable("UNITY_DATA_ROOT", to);
    }

    public static List<string> Send(params string[] lines)
    {
        var output = new StringWriter();
        TextWriter old = Console.Out;
        Console.SetOut(output);
        try
        {
            if (!started) { started = true; Program.Start(); }
            foreach (string line in lines) Program.Send(line);
        }
        finally { Console.SetOut(old); }
        return output.ToString().Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Length > 0).ToList();
    }

    /// <summary>The argument of the last answer that called handler, or null.</summary>
    public static string Answer(List<string> output, string handler)
    {
        string head = "> UnityToPC " + handler;
        string line = output.LastOrDefault(l => l == head || l.StartsWith(head + " "));
        return line == null ? null : line.Length > head.Length ? line.Substring(head.Length + 1) : "";
    }

    /// <summary>A new, empty plan, as the shell's "clear" gives it.</summary>
    public static void NewPlan()
    {
        Send("CUserInterface fnClearCurrentProgramData");
    }
}

// net48 lacks the attribute; the compiler takes this one.
namespace System.Runtime.CompilerServices { sealed class ModuleInitializerAttribute : Attribute { } }
