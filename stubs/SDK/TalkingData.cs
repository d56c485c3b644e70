// Stand-in for the TalkingData game analytics SDK (TalkingDataGA, TDGAAccount, TDGAMission,
// TDGAItem): nothing is sent; every call is kept, in order, in TalkingDataGA.Records.
using System.Collections.Generic;

public static class TalkingDataGA
{
    // One line per call, e.g. "TDGAMission.OnBegin(5)", "TalkingDataGA.OnEvent(ESaveLevel, {PlayerID=x})".
    public static readonly List<string> Records = new List<string>();

    public static void OnEvent(string actionId, Dictionary<string, object> parameters)
    {
        Records.Add(SdkLog.Line("TalkingDataGA.OnEvent", actionId, parameters));
    }
}

public class TDGAAccount
{
    public static TDGAAccount SetAccount(string accountId)
    {
        TalkingDataGA.Records.Add(SdkLog.Line("TDGAAccount.SetAccount", accountId));
        return new TDGAAccount();
    }

    public void SetAccountName(string accountName)
    {
        TalkingDataGA.Records.Add(SdkLog.Line("TDGAAccount.SetAccountName", accountName));
    }
}

public static class TDGAMission
{
    public static void OnBegin(string missionId)
    {
        TalkingDataGA.Records.Add(SdkLog.Line("TDGAMission.OnBegin", missionId));
    }

    public static void OnCompleted(string missionId)
    {
        TalkingDataGA.Records.Add(SdkLog.Line("TDGAMission.OnCompleted", missionId));
    }

    public static void OnFailed(string missionId, string cause)
    {
        TalkingDataGA.Records.Add(SdkLog.Line("TDGAMission.OnFailed", missionId, cause));
    }
}

public static class TDGAItem
{
    public static void OnUse(string item, int itemNumber)
    {
        TalkingDataGA.Records.Add(SdkLog.Line("TDGAItem.OnUse", item, itemNumber));
    }
}
