using System.Linq;
using Xunit;

public class PlanTests
{
    [Fact]
    public void RoomByTypeIsDrawnAndSaved()
    {
        Shell.NewPlan();
        var output = Shell.Send("CUserInterface fnCreateOneRoomByType 1",
            "CUserInterface fnModifySaveDataBase {\"DisplayType\":0,\"IsShowSaveSucMsg\":1}");
        string saved = Shell.Answer(output, "_UserHouseSaveToDataBase");
        Assert.NotNull(saved);
        Assert.Equal(1, ShareMethods.currentProgramData.RoomList.Count(r => r != null && r.DeleteStatus == 0));
        Assert.Contains("IsClosed=\\\"True\\\"", saved);
    }
}
