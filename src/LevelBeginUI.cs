/*
 * Runs the level-start intro. Reset hides the title, content and next-flag widgets and rewinds
 * their tweens, ShowBeginAnim plays them forward, and a screen click plays the beginUI tween and
 * starts the game when it finishes.
 */
using UnityEngine;

public class LevelBeginUI : MonoBehaviour {

    public UITweener title;
    public UITweener contentBg;
    public UITweener contentTxt;
    public UITweener nextFlag;
    public UITweener beginUI;
    public GameObject storyInfoObj;

    public void Reset()
    {
        // Alpha is zeroed as well as rewinding the tweens, so the widgets stay invisible until
        // ShowBeginAnim plays them.
        title.GetComponent<UIWidget>().alpha = 0;
        contentBg.GetComponent<UIWidget>().alpha = 0;
        contentTxt.GetComponent<UIWidget>().alpha = 0;
        nextFlag.GetComponent<UIWidget>().alpha = 0;
        title.ResetToBeginning();
        contentBg.ResetToBeginning();
        contentTxt.ResetToBeginning();
        nextFlag.ResetToBeginning();
        storyInfoObj.SetActive(false);
    }

    public void ShowBeginAnim()
    {
        title.PlayForward();
        storyInfoObj.SetActive(true);
        contentBg.PlayForward();
        contentTxt.PlayForward();
        nextFlag.PlayForward();
    }

    //当点击屏幕时，执行游戏开始方法
    public void OnClickScreen()
    {
        beginUI.PlayForward();
        // oneShot drops the start callback after it fires once.
        beginUI.AddOnFinished(() =>
        {
            UPDLevel.instance.pnStart.BeginGame();
        }).oneShot = true;
    }
}
