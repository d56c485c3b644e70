/*
 * In-level hint button together with its balance-level tip rows. TipBtn sends a player with no
 * hints left to the rewarded-ad panel. Otherwise it requests the hint from the server when online,
 * or records the behaviour when offline, and passes the result to LevelTip. LevelTip charges one
 * hint per level, builds the arrow rows for balance levels, pauses the game and flies the hint
 * icon into the level's tip control, after which the game resumes and a guide prefab for the level
 * type may load.
 */
using UnityEngine;
using Utility;
using System.Collections.Generic;
using System.Collections;
using System;


public class UILevelTip : MonoBehaviour
{

   

    public GameObject LineParent;//砖块提示的父片集

    public GameObject numObj; //砖块提示数量的预制件
    public GameObject sprAddObj;//砖块提示中加号的图片预制件

    /// <summary>
    /// Rows created by MakeBalanceTip, kept here so that LevelEndCloseLevelTip can destroy them.
    /// </summary>
    private List<GameObject> objList = new List<GameObject>();//砖块生成时最好的提示图片
    public GameObject itemPrefab;

    public Transform hintIcon;


    /// <summary>
    /// True once the hint has been paid for in the current level; while it is set, TipBtn returns
    /// at its first check.
    /// </summary>
    private bool init = false;   //砖块提示信息初始化标示
    public bool display = false; //砖块提示第一阶段时，切换到提示第二阶段状态表示

    /// <summary>
    /// Instance ID of the LevelLifeTime that the init and display flags belong to.
    /// </summary>
    private int Curid;
    void Start()
    {

    }    

    //关卡中的砖块提示按钮
    public void TipBtn()
    {
        if (init) return;
        AudioManager.Instance.PlayAudion(AudionClipName.Click_7.ToString());


        // With no hints left, the rewarded-ad panel opens and nothing is spent.
        if (GameSaveManager.Instance.gameData.hintCount <= 0)   //提示次数小于0
        {
            string levelID = string.Empty;

            if (LevelLifeTime.Instance.levelCtrl is EditorLevelCtrl)//编辑器
            {
                levelID = CustomEditorLevelManager.instance.cusLevelInfo.levelGUID;
            }
            else
            {
                levelID = LevelMgr.Instance.curLevel.ID.ToString();
            }


            AdsRewardPanel.OpenAdsRewardPanel(2, null);
            return;
        }

        // A different LevelLifeTime instance ID is treated as a new level, so the per-level flags
        // are reset.
        if (Curid != LevelLifeTime.Instance.GetInstanceID())
        {
            Curid = LevelLifeTime.Instance.GetInstanceID();
            init = false;
            display = false;
        }

        if (GameSaveManager.Instance.gameData.hintCount == 0)
        {
            UPDLevel.instance.TipBtnClick();
            return;
        }

        if (!init)
        {
            // When online, the hint is charged only after the server replies, and LevelTip stops
            // on a result code other than 1. When offline, the use is recorded through
            // SyncDataManager and the tip is shown at once.
            if (PlayerMgr.Instance.isInternet)
            {
                NetworkSendManager.Instance.SendStoryLevelHint(LevelMgr.Instance.curLevel.ID, (res) =>
                {
                    LevelTip(res);
                });
            }
            else
            {
                SyncDataManager.Instance.SendBehavior(SyncData.BehaviorType.HintLevel);
                LevelTip(null);
            }

        }

        else LevelTip(null);
    }


    //关卡结束时关闭关卡提示功能
    public void LevelEndCloseLevelTip()
    {
        // Hides this panel, clears init so the next level charges again, turns the tip display
        // off, and destroys the built rows from last to first.
        this.gameObject.SetActive(false);
        init = false;
        LevelLifeTime.Instance.levelCtrl.tipCtrl.DisplayTipOff();

        for (int i = objList.Count - 1; i >= 0; i--)
        {
            Destroy(objList[i]);
        }
    }


    //游戏中砖块提示信息再展示
    void LevelTip(Proto.ProtoResponseBasic res)
    {

        // A null response (the offline path) always passes; a server reply passes only with result
        // code 1.
        if (res != null && res.resultCode != 1) return;
        // Empty tip data is only logged, and the flow still continues and spends the hint.
        if (LevelLifeTime.Instance.levelCtrl.LevelData.TipData.Count == 0)
        {
            Debug.Log("暂无关卡提示信息");
        }

        if (!init)
        {
            init = true;
            // Runs once per level: decrements the hint count, notifies listeners, builds balance
            // rows for balance levels, then saves the game data.
            GameSaveManager.Instance.gameData.hintCount--;
            EventManager.Instance.DispatchEvent(EventID.SomethingChanged);
            if (LevelLifeTime.Instance.levelCtrl.LevelData.LevelType == GlobalConfig.LevelType.Balance)
            {
                MakeBalanceTip(LevelLifeTime.Instance.levelCtrl.LevelData.TipData);  
            }


            GameSaveManager.Instance.SaveGameData();
   
        }
        // Only balance levels show this panel with its rows; other level types keep it hidden and
        // use only the tip control's display.
        if (LevelLifeTime.Instance.levelCtrl.LevelData.LevelType == GlobalConfig.LevelType.Balance)
        {
            this.gameObject.SetActive(true);
        }
        else
        {
            this.gameObject.SetActive(false);
        }
        // The game stays paused from here until the fly animation's completion callback clears
        // pauseGame.
        LevelLifeTime.Instance.pauseGame = true;
        ObjectPoolManager.Instance.Acquire("FX_tips01",
            delegate (IPoolObject fx)
            {
                fx.myTran.localScale = Vector3.one;
                // After 0.1 s on a suspendable timer, the hint icon flies into the tip display,
                // and its completion callback dispatches LevelHint and unpauses the game.
                TimerManager.Instance.AddTimer(0.1f, () =>
                {
                    AudioManager.Instance.PlayAudion(AudionClipName.Hint_Fly.ToString());
                    LevelLifeTime.Instance.levelCtrl.tipCtrl.SwitchTipDesplay(hintIcon.gameObject, () =>
                    {
                        EventManager.Instance.DispatchEvent(EventID.LevelHint);
                        LevelLifeTime.Instance.pauseGame = false;
                        // Guides load only for level types not listed in guideHint; each of the
                        // five listed types maps to its own prefab, and any other type loads none.
                        if (!LevelMgr.Instance.guideHint.Contains((int)LevelLifeTime.Instance.levelCtrl.LevelData.LevelType))
                        {
                            switch (LevelLifeTime.Instance.levelCtrl.LevelData.LevelType)
                            {
                                case GlobalConfig.LevelType.Normal:
                                    InitGuide("GuideLogic1_2");
                                    break;
                                case GlobalConfig.LevelType.Sleep:
                                    InitGuide("GuideLogic2_2");
                                    break;
                                case GlobalConfig.LevelType.Light:
                                    InitGuide("GuideLogic3_2");
                                    break;
                                case GlobalConfig.LevelType.Balance:
                                    InitGuide("GuideLogic4_2");
                                    break;
                                case GlobalConfig.LevelType.Gravity:
                                    InitGuide("GuideLogic5_2");
                                    break;
                            }
                        }
                    });
                }, Timer.TimerType.Suspendable, 1);

            }, hintIcon);
    }

    void InitGuide(string name)
    {
        // Loads the named prefab through the asset manager, places the loaded object at the world
        // origin and calls ShowHintGuide on it.
        AssetsManagerFor5.Instance.AddAssetTask(name + ".prefab", (asset, userData) =>
        {
            GameObject guide = asset as GameObject;
            guide.transform.position = Vector3.zero;
            guide.GetComponent<GuideBasic>().ShowHintGuide();
        });
    }


    /// <summary>
    /// Adds one row per tip entry that has direction signs, each row 60 units below the previous
    /// one, starting at y 0. A sign of 1 counts toward rightNum and any other value toward leftNum;
    /// the right count is drawn at x -41 and the left at x 41, and each is labelled xN only when N
    /// is above 1. For example, signs [1,1,0] give an icon at -41 reading x2 and an unlabelled icon
    /// at 41. Entries with null or empty signs add nothing and do not move the y position.
    /// </summary>
    void MakeBalanceTip(List<BlockTipData> _tipData)
    {
        float lastPos = 0;
        foreach (BlockTipData _data in _tipData)
        {
            if (_data.dirSign != null && _data.dirSign.Count > 0)
            {
                int rightNum = 0;
                int leftNum = 0;
                for (int j = 0; j < _data.dirSign.Count; j++)
                {
                    if (_data.dirSign[j] == 1)
                        rightNum++;
                    else leftNum++;
                }

                //生成砖块对应的图片提示
                //正方向（左侧）
                if (rightNum > 0)
                {
                    GameObject item = Instantiate(itemPrefab);
                    objList.Add(item);
                    item.SetActive(true);
                    item.transform.SetParent(LineParent.transform);
                    item.transform.localScale = Vector3.one * 0.6f;
                    item.transform.localPosition = new Vector3(-41, lastPos);
                    if (rightNum > 1)
                        item.GetComponentInChildren<UILabel>().text = "x" + rightNum.ToString();
                }

                //反方向（右侧）
                if (leftNum > 0)
                {
                    GameObject item = Instantiate(itemPrefab);
                    objList.Add(item);
                    item.SetActive(true);
                    item.transform.SetParent(LineParent.transform);
                    item.transform.localScale = Vector3.one * 0.6f;
                    item.transform.localPosition = new Vector3(41, lastPos);
                    if (leftNum > 1)
                        item.GetComponentInChildren<UILabel>().text = "x" + leftNum.ToString();
                }


                lastPos -= 60f;
            }

        }


    }

    /// <summary>
    /// Re-enables NGUI input after the given number of seconds.
    /// </summary>
    IEnumerator DelayOpenTipStore(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        UICamera.ignoreAllEvents = false;
    }

 
}
