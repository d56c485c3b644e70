/*
 * Daily present popup. ShowPresient shows the closed box and hides the confirm button and the
 * reward view. Clicking the box asks the server for the daily reward; on success the reward is
 * granted locally, the box is swapped for the reward view, and an opening effect is spawned at the
 * box. A failed request closes the popup back to the main scene and shows a hint bubble.
 */
using UnityEngine;
using Utility;

public class FestivalUIControl : MonoBehaviour
{
    public UDPMain uDPMain;
    public Transform twObj;
    public GameObject presientBox;
    public GameObject bntConfirm;
    public GameObject rewardObj;

    public void ShowPresient()
    {
        bntConfirm.SetActive(false);
        rewardObj.SetActive(false);
        presientBox.SetActive(true);
        TweenerTools.Instance.OpenTween(() => { }, twObj, true);
    }


    public void OnClickPresient()
    {
        NetworkSendManager.Instance.SendEverydayReward(response =>
        {
            if (response.resultCode == 1)
            {
                // Grants 300 gold and 5 hints locally once the server has accepted, and
                // SomethingChanged lets listeners refresh their displays.
                PlayerMgr.Instance.GoldMgr.AddGold(300);
                GameSaveManager.Instance.gameData.hintCount += 5;
                EventManager.Instance.DispatchEvent(EventID.SomethingChanged);
                bntConfirm.SetActive(true);
                rewardObj.SetActive(true);
                presientBox.SetActive(false);
                ObjectPoolManager.Instance.Acquire("eff_open_Present", poolObject =>
                {
                    var tran = poolObject.myTran;
                    tran.position = presientBox.transform.position;
                }, transform);

            }
            else
            {
                OnClickConfirm();
                BubblingHintPanel.ShowBubbilingHint(1005064);
            }

        });
    }

    public void OnClickConfirm()
    {
        TweenerTools.Instance.CloseTween(() =>
        {
            uDPMain.ActiveMainScene();
        }, twObj);
    }
}
