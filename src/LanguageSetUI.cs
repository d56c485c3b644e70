/*
 * Language picker popup whose options fill the languages list from their own Awake. Opening it
 * ticks the toggle that matches the saved language setting, and when the open tween ends it pushes
 * CloseUI onto the Android back-key stack. OnClickClose pops that entry before closing, so the
 * back key has nothing left to close. A ChangeLanguage event re-syncs the toggles for as long as
 * the panel exists.
 */
using System.Collections.Generic;
using UnityEngine;
using Utility;

/// <summary>
/// 语言切换界面
/// </summary>
public class LanguageSetUI : MonoBehaviour
{
    public Transform twObj;
    public GameObject tmpMask;
    public List<LanguageInfo> languages = new List<LanguageInfo>();

    void Start() {
        EventManager.Instance.AddEventListener(EventID.ChangeLanguage, OnChangeLanguage);
    }

    void OnDestroy()
    {
        EventManager.Instance.RemoveEventListener(EventID.ChangeLanguage, OnChangeLanguage);
    }

    void OnChangeLanguage(object[] objs)
    {
        SetCurLanguage();
    }

    /// <summary>
    /// 设置toggle选中
    /// </summary>
    void SetCurLanguage()
    {
        // Only a matching entry's toggle is set to true; if no entry matches the saved setting, no
        // toggle is touched.
        for (int i = 0; i < languages.Count; i++)
        {
            if (GameSaveManager.Instance.localSettingData.languageSet == languages[i].language)
            {
                languages[i].toggle.value = true;
            }
        }
    }

    /// <summary>
    /// 打开界面
    /// </summary>
    public void OnOpen()
    {
        SetCurLanguage();
        tmpMask.SetActive(true);
        TweenerTools.Instance.OpenTween(() =>
        {
            AndroidReturnKeyCtrl.Instance.UniquePush(CloseUI);
        }, twObj, false);
    }

    public void OnClickClose()
    {
        AndroidReturnKeyCtrl.Instance.OnlyPop();
        CloseUI();
    }

    public void CloseUI()
    {
        tmpMask.SetActive(false);
        TweenerTools.Instance.ReverseTween(() => { }, twObj);
    }

}
