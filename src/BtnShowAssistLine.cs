/*
 * Toggles the level's assist line and plays a click sound, then stores in FromUIClick whether the
 * line is now visible.
 */
using UnityEngine;
using Utility;

public class BtnShowAssistLine : MonoBehaviour
{
    public void SwitchAssistLine()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlayAudion(AudionClipName.Click_7.ToString());
        LevelLifeTime.Instance.SetAssistLineVisible(!LevelLifeTime.Instance.AssistLine.activeSelf);
        LevelLifeTime.Instance.FromUIClick = LevelLifeTime.Instance.AssistLine.activeSelf;
    }
}
