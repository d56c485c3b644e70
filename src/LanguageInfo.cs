/*
 * One language option that adds itself to the LanguageSetUI list on Awake; its click switches the
 * language, ticks its toggle and closes the picker.
 */
using UnityEngine;
using Utility;

/// <summary>
/// 每项语言设置的情报
/// </summary>
public class LanguageInfo : MonoBehaviour
{
    public LanguageSetting language;    // 中文|英文|日文
    public UIToggle toggle;             // 选中的状态
    public LanguageSetUI languageSetUI;

    void Awake()
    {
        languageSetUI.languages.Add(this);
    }

    public void OnClickSelectLanguage()
    {
        RTDataManager.Instance.ChangeLanguaSet(language);
        toggle.value = true;
        languageSetUI.OnClickClose();
    }
}
