/// <summary>
/// The online level browser. Only its list order is used by these scripts: NetworkSendManager
/// sends it as EInternetLevelRequest.cusType.
/// </summary>
public class FindSpaceLevelPanel
{
    public enum LevelCusData
    {
        /// <summary> Most liked first. </summary>
        Like = 1,
        /// <summary> Most challenged first. </summary>
        Challenge = 2,
    }
}
