/*
 * Device settings that GameSaveManager stores as JSON; playerGUID defaults to None.
 */
using System;

[Serializable]
public class LocalSettingsData
{
    public bool MusicOpen;
    public bool SoundOpen;
    public LanguageSetting languageSet;

    public string playerGUID = "None";
}
