using System;
using System.Collections.Generic;
using UnityEngine;
using Utility;

/// <summary>
/// Shows the level's hint on the board: a marker flies from the hint icon to each cell of the
/// level's TipData.
/// </summary>
public class TipCtrl
{
    List<IPoolObject> marks = new List<IPoolObject>();

    public void SwitchTipDesplay(GameObject hintIcon, Action callBack)
    {
        DisplayTipOff();
        LevelData data = LevelLifeTime.Instance.levelCtrl.LevelData;
        if (!data.DontDisplayTip)
        {
            foreach (BlockTipData tip in data.TipData)
            {
                foreach (Vector2 cell in tip.blockPos)
                {
                    ObjectPoolManager.Instance.Acquire("TipBlock", (IPoolObject mark) =>
                    {
                        marks.Add(mark);
                        mark.myTran.position = hintIcon.transform.position;
                        TweenPosition.Begin(mark.myTran.gameObject, 0.3f, cell, true);
                    });
                }
            }
        }
        callBack();
    }

    public void DisplayTipOff()
    {
        for (int i = 0; i < marks.Count; i++)
        {
            ObjectPoolManager.Instance.Recycle(marks[i]);
        }
        marks.Clear();
    }
}
