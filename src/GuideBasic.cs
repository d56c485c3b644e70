using UnityEngine;
using Utility;

/// <summary>
/// The hint guide of a level type (views GuideLogicN_2): shown once per type, closed by a click.
/// </summary>
public class GuideBasic : MonoBehaviour
{
    public GlobalConfig.LevelType levelType;

    public void ShowHintGuide()
    {
        gameObject.SetActive(true);
        // guideHint is the save's list: saved, the guide of this type shows only once.
        LevelMgr.Instance.guideHint.Add((int)levelType);
        GameSaveManager.Instance.SaveGameData();
    }

    void OnClick()
    {
        Destroy(gameObject);
    }
}
