using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using LitJson;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The scanner's link: a client sends a request (the scan's file, where the picture and the plan's JSON go) to the port
/// of TCPScanningConfig.xml, ended by "__END__", and reads the reply the program sends back.
/// </summary>
public class ScanImportTests
{
    // The request over TCP to 127.0.0.1, the loop run while the program works on it; the reply.
    static JsonData Request(string input, string picture, string json)
    {
        var reply = Task.Run(() =>
        {
            using (var client = new TcpClient("127.0.0.1", AppSettings.Port))
            {
                string request = JsonMapper.ToJson(new ExportUnityDataDto { InputJsonFileFullName = input, OutputSolutionImageFileFullName = picture, OutputSolutinJsonFileFullName = json });
                client.Client.Send(Encoding.UTF8.GetBytes(request + "__END__"));
                return new StreamReader(client.GetStream()).ReadToEnd();
            }
        });
        Shell.WaitWhile(() => !reply.IsCompleted);
        Assert.True(reply.IsCompleted);
        Assert.EndsWith("__END__", reply.Result);
        return JsonMapper.ToObject(reply.Result.Substring(0, reply.Result.Length - 7));
    }

    // The design scene opened again, its listener on a free port of the config; a new plan. The scan's file of a 5 x 4 m
    // room in scan pixels (one to a centimetre), a door in its bottom wall and a window in its right wall.
    static string Listen()
    {
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        string config = Path.Combine(Application.streamingAssetsPath, "TCPScanningConfig.xml");
        File.WriteAllText(config, Regex.Replace(File.ReadAllText(config), @"\d+(?=</TcpListenPort>)", ((IPEndPoint)free.LocalEndpoint).Port.ToString()));
        free.Stop();
        Shell.Do(() => SceneManager.LoadScene("Scene_HouseLayout"));
        Shell.NewPlan();
        string scan = Path.Combine(Application.persistentDataPath, "house.json");
        File.WriteAllText(scan, "{'defaultRulerperPixel':1,'PointList':[{'gUID':'a','x':0,'y':0},{'gUID':'b','x':500,'y':0},{'gUID':'c','x':500,'y':400},{'gUID':'d','x':0,'y':400}," +
            "{'gUID':'d1','x':150,'y':0},{'gUID':'d2','x':240,'y':0},{'gUID':'w1','x':500,'y':150},{'gUID':'w2','x':500,'y':270}]," +
            "'WallList':[{'BeginPointGUID':'a','EndPointGUID':'b'},{'BeginPointGUID':'b','EndPointGUID':'c'},{'BeginPointGUID':'c','EndPointGUID':'d'},{'BeginPointGUID':'d','EndPointGUID':'a'}]," +
            "'DoorWindowList':[{'BeginPointGUID':'d1','EndPointGUID':'d2','Type':'门'},{'BeginPointGUID':'w1','EndPointGUID':'w2','Type':'窗'}]}");
        return scan;
    }

    [Fact]
    public void ScannedHouseComesIntoThePlanAndAMissingFileIsRefused()
    {
        string scan = Listen(), dir = Application.persistentDataPath;
        string picture = Path.Combine(dir, "house.jpg"), json = Path.Combine(dir, "house-unity.json");

        JsonData reply = Request(scan, picture, json);
        Assert.True((bool)reply["IsSuccess"]);
        Assert.True(File.Exists(picture));
        var plan = JsonConvert.DeserializeObject<HouseLayoutSolutionDto>(File.ReadAllText(json));
        Assert.Single(plan.RoomList);
        Assert.Equal(new[] { -250.0, 250, -200, 200 }, new[] { plan.PointList.Min(p => p.x), plan.PointList.Max(p => p.x), plan.PointList.Min(p => p.y), plan.PointList.Max(p => p.y) });
        Assert.Equal("900_200_2200", plan.WallList.SelectMany(w => w.WallDoorList).Single().realSize);
        Assert.Equal("1200_200_1500", plan.WallList.SelectMany(w => w.WallWindowList).Single().realSize);

        reply = Request(Path.Combine(dir, "none.json"), picture, json);
        Assert.False((bool)reply["IsSuccess"]);
        Assert.StartsWith("Not Find File : " + Path.Combine(dir, "none.json"), (string)reply["ErrorMessage"]);
    }

    // The scan's plan loaded back: its door and window stand on the room's walls.
    [Fact]
    public void ScannedDoorAndWindowLoadOnTheirWalls()
    {
        string json = Path.Combine(Application.persistentDataPath, "house-unity.json");
        Assert.True((bool)Request(Listen(), json + ".jpg", json)["IsSuccess"]);
        Shell.NewPlan();
        Shell.Send("CUserInterface fnLoadProgectList " + JsonMapper.ToJson(new PlayU3DData { houseLayoutSolutionID = 7, houseLayoutSolutionData = File.ReadAllText(json), ProviderVersion = 1 }));
        var openings = ShareMethods.currentProgramData.WallList.SelectMany(w => w.WallDoorList.Select(o => o.gUID).Concat(w.WallWindowList.Select(o => o.gUID)).Select(o => new[] { o, w.gUID })).ToList();
        Assert.Equal(2, openings.Count);
        Assert.All(openings, o => Assert.Equal(o[1], GameObject.Find(o[0])?.transform.parent.name));
    }
    // A scan file that is not JSON is answered with the error, and the request after it is taken.
    [Fact]
    public void ScanFileThatIsNotJsonIsAnsweredAndTheNextRequestTaken()
    {
        string scan = Listen(), bad = scan + ".txt", json = scan + "-unity.json";
        File.WriteAllText(bad, "not json");
        Assert.False((bool)Request(bad, json + ".jpg", json)["IsSuccess"]);
        Assert.True((bool)Request(scan, json + ".jpg", json)["IsSuccess"]);
    }
}
