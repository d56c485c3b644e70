using UnityEngine;
using Utility;

/// <summary>
/// Plays sounds by clip name. This build has no sound output: it keeps the background music name
/// (clips named BGM*).
/// </summary>
public class AudioManager : SingletonMonoBehaviour<AudioManager>
{
    public string currBGM;

    public void PlayAudion(string clipName)
    {
        if (clipName.StartsWith("BGM"))
        {
            currBGM = clipName;
        }
    }

    public void StopBGM(string clipName)
    {
        if (currBGM == clipName)
        {
            currBGM = null;
        }
    }
}

/// <summary>
/// Sound clip names.
/// </summary>
public enum AudionClipName
{
    BGM_Level,
    Click_New,
    Click_7,
    Hint_Fly,
    BalanceChange,
    LockBlock,
    Victory2,
}

/// <summary>
/// Effect views used in every level type.
/// </summary>
public enum Effect_Level_Common
{
    eff_Common_Click_invalid,
    eff_Common_Click_Effective,
}

/// <summary>
/// Effect views of Normal levels.
/// </summary>
public enum Effect_Level_Normal
{
    eff_normal_tuowei,
    eff_normal_tuowei_place,
}

/// <summary>
/// Effect views of Balance levels.
/// </summary>
public enum Effect_Level_Balance
{
    eff_balance_tuowei,
    eff_balance_tuowei_place,
}
