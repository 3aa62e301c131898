using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GaiaDrawingEnginee;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Xunit.Abstractions;

// The engine stand-in is one process-wide player: the tests share it and run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
// The classes run in the order of their names, the same each run, as what one leaves in the player the next one meets.
[assembly: TestCollectionOrderer("ByName", "Tests")]

/// <summary>
/// Drives the program as its shell does: the start (player/) loads the personal centre once, where the user signs
/// in and goes into the design scene (SignIn, IntoDesign), then signs out; each
/// Send hands a line "Object Method argument" to the program and returns what it answered to the shell
/// (the calls to UnityToPC's handlers, "> UnityToPC Method argument") and its log lines.
/// </summary>
public static class Shell
{
    static bool started;

    // Each run starts from the data that ships: the output's UnityData copied afresh to UnityData.run, the root
    // of the player's folders (the engine stand-in reads UNITY_DATA_ROOT once, on its first use). As the assembly loads:
    // Mono sets up a class's statics (PCDatabase's path, thus the root) when it compiles a test that names it.
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void FreshData()
    {
        string to = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UnityData.run");
        if (Directory.Exists(to)) Directory.Delete(to, true);
        Environment.SetEnvironmentVariable("UNITY_DATA_ROOT", CopyOfData(to));
    }

    /// <summary>The data that ships (the output's UnityData) copied to the folder to, a player's data root.</summary>
    public static string CopyOfData(string to)
    {
        string from = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UnityData");
        foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            Directory.CreateDirectory(Path.GetDirectoryName(to + file.Substring(from.Length)));
            File.Copy(file, to + file.Substring(from.Length));
        }
        return to;
    }

    /// <summary>What the program printed while the action ran, line by line (empty lines left out).</summary>
    public static List<string> Capture(Action action)
    {
        var output = new StringWriter();
        TextWriter old = Console.Out;
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(old); }
        return output.ToString().Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Length > 0).ToList();
    }

    /// <summary>The start's lines as the README gives them: signed in by phone through the personal centre's panels
    /// (the account made on first use chooses its identity, IdentityAsked), into the design with the design button
    /// (IntoDesign: a new plan for a customer).</summary>
    public static readonly string[] SignIn =
    {
        "click PersonalCanvas/HomePanel/Bttom/LoginBtn",
        "type PersonalCanvas/LoginPanel/Center/PhoneInput = 13800000000",
        "click PersonalCanvas/LoginPanel/Center/Check/VeriCodeBtn",
        "type PersonalCanvas/LoginPanel/Center/Check/CheckInput = 1234",
        "click PersonalCanvas/LoginPanel/Center/LoginBtn",
    };
    public static readonly string[] IdentityAsked = { "click PersonalCanvas/CustomerIdentityPanel/40", "click PersonalCanvas/CustomerIdentityPanel/completeBtn" };
    public static readonly string[] IntoDesign =
    {
        "click PersonalCanvas/PersonHomePanel/Bottom/DesignBtn",
        "type PCCanvas/SaveSolutionPanel(Clone)/titleInput = Ms Li",
        "click PCCanvas/SaveSolutionPanel(Clone)/saveBtn",
    };

    public static List<string> Send(params string[] lines)
    {
        return Capture(() =>
        {
            if (!started) { started = true; Program.Start(); Array.ForEach(SignIn.Concat(IdentityAsked).Concat(IntoDesign).ToArray(), Program.Send); SignOut(); }
            foreach (string line in lines) Program.Send(line);
        });
    }

    /// <summary>Signed out on the server and in the program: each test starts so (after the start, or after signing in).</summary>
    public static void SignOut()
    {
        Do(() => PCController.pcController.PersonNewDeviceLogoff(AppIDType.YZAapp, (ok, data) => { }));
        ZFTools.SetCusotmerID(0);
        ZFTools.SetLoginD3UserDataJsonStr(string.Empty);
        ZFTools.SetCurSelectClientDataJsonStr(string.Empty);
        PCController.CurrentRangeType = -1;
        PCController.CurrentRangeTypes = new int[0];
    }

    /// <summary>The player quit and started again on this device (its data folder and the server kept); what it printed.</summary>
    public static List<string> Restart()
    {
        Send();
        return Capture(() => { PlayerLoop.Quit(); SceneManager.LoadScene(0); PlayerLoop.RunUntilIdle(Program.MaxFrames); });
    }

    /// <summary>An action of the user's (on a panel, a finger on a view), then the loop until idle, as after a line
    /// of the shell's; what the program printed.</summary>
    public static List<string> Do(Action action)
    {
        Send();   // the program started first, if no line has started it
        return Capture(() => { action(); PlayerLoop.RunUntilIdle(Program.MaxFrames); });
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

    public const string Save = "CUserInterface fnModifySaveDataBase {\"DisplayType\":0,\"IsShowSaveSucMsg\":1}";

    /// <summary>A new plan with one room of the shell's first type (5 m square, walls at ±250); that room.</summary>
    public static RoomDto NewRoom()
    {
        NewPlan();
        Send("CUserInterface fnCreateOneRoomByType 1");
        return ShareMethods.currentProgramData.RoomList.Single(r => r.DeleteStatus == 0);
    }

    /// <summary>The plan's first room not deleted.</summary>
    public static RoomDto LiveRoom()
    {
        return ShareMethods.currentProgramData.RoomList.First(r => r != null && r.DeleteStatus == 0);
    }

    /// <summary>A new room (NewRoom), seen in 3D, the 3D view come to rest from where the last test left it.</summary>
    public static void RoomIn3D()
    {
        NewRoom();
        Send("CUserInterface fnGo3D");
        Transform camera = GlobalObject.camera3D.transform;
        Vector3 last = camera.position + Vector3.one;
        WaitWhile(() => { bool moving = Vector3.Distance(camera.position, last) > 0.001f; last = camera.position; return moving; });
    }

    /// <summary>The 3D view turned back from the edit view's angle, which closing that view leaves, and come to rest there.</summary>
    public static void TurnBack3D()
    {
        GlobalObject.camera3D.GetComponent<TBOrbit>().idealYaw = 0;
        Send("wait 2");
    }

    /// <summary>The loop run frame by frame while busy, for up to about 3 s (a download or a file read finishing).</summary>
    public static void WaitWhile(Func<bool> busy)
    {
        for (int i = 0; i < 300 && busy(); i++) { System.Threading.Thread.Sleep(10); PlayerLoop.RunUntilIdle(1); }
    }

    /// <summary>The drawing engine of the plan.</summary>
    public static DrawingEnginee Engine { get { return AccurateDrawCreateGObj.current.drawingEnginee; } }

    /// <summary>A room's corners in the plan, "x,z x,z ...", rounded.</summary>
    public static string Corners(GaiaRoom room)
    {
        return string.Join(" ", room.Points.Select(p => Mathf.Round(p.X) + "," + Mathf.Round(p.Z)));
    }

    // The mouse on the 3D view at points of the house: the start's line (tap, doubletap, drag) at their pixels.
    public static List<string> Touch(string verb, params Vector3[] world)
    {
        return Send(verb + string.Concat(world.Select(w => { Vector3 at = GlobalObject.camera3D.WorldToScreenPoint(w); return " " + at.x + " " + at.y; })));
    }

    /// <summary>The product dragged from the menu and let go over a point of the 3D house.</summary>
    public static List<string> Drop(int id, Vector3 world)
    {
        Vector3 at = GlobalObject.camera3D.WorldToScreenPoint(world);
        string xy = at.x + "_" + at.y;
        return Send("CUserInterface fnDragProduce3DStart " + id, "CUserInterface fnMoveingProduce3D " + xy, "CUserInterface fnDragProduce3DEnd " + id + "_" + xy);
    }

    /// <summary>The middle of side A of a wall in 3D.</summary>
    public static Vector3 FaceA(RoomWallDto wall)
    {
        return ShareMethods.GetSubGameObjectBySubName(ShareMethods.getWallObjectByGUID(wall.gUID), "WallMesh_A").GetComponent<Renderer>().bounds.center;
    }
}

// net48 lacks the attribute; the compiler takes this one.
namespace System.Runtime.CompilerServices { sealed class ModuleInitializerAttribute : Attribute { } }

/// <summary>Orders the test classes by name (xunit would shuffle them each run).</summary>
public class ByName : ITestCollectionOrderer
{
    public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> collections) => collections.OrderBy(c => c.DisplayName, StringComparer.Ordinal);
}
