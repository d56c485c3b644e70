/*
 * Helper for level text. It stores a string, picks the cube start position and info position from
 * the level's GoldNum, builds the perfect-pass description, and types text into a label one
 * character at a time as a coroutine.
 */
using UnityEngine;
using System.Collections;
using Utility;

public class UITextLogic
{

    public string text;
    private Vector3 startCubePos = new Vector3(-36, 0f, 0);
    private int cubeInterval = 56;
    private Vector3 mInitPos = new Vector3(43, 0, 0);

    public void SetText(string text)
    {
        this.text = text;
    }

    public void AdjustPos(Transform infoTrans, Vector3 pos1, Vector3 pos2, Vector3 initPos1, Vector3 initPos2)
    {
        int perfectBlockCount = LevelLifeTime.Instance.levelCtrl.LevelData.GoldNum;
        // A GoldNum of 1 selects the first position pair; any other value, including 0, selects
        // the second.
        if (perfectBlockCount == 1)
        {
            startCubePos = pos1;
            infoTrans.localPosition = initPos1;
        }
        else
        {
            startCubePos = pos2;
            infoTrans.localPosition = initPos2;
        }
    }


    public void SetCubePos(int count)
    {
        for (int i = 0; i < count; i++)
        {
        }
    }

    public void SetCubePos(Vector3 vec)
    {
    }

    public string GetPftPssDesc()
    {
        string cubeDesc = string.Empty;
        int perfectBlockCount = LevelLifeTime.Instance.levelCtrl.LevelData.GoldNum;
        for (int i = 0; i < 5; i++)
        {
            cubeDesc += "_";
        }
        // Language text 1005006 needs at least two underscores, because the three pieces wrap the
        // GoldNum and a run of five underscores; for example, pieces A, B and C with GoldNum 3
        // give A3B_____C.
        string[] texts = RTDataManager.Instance.GetLanguageTxtById(1005006).Split('_');

        return texts[0] + perfectBlockCount + texts[1] + cubeDesc + texts[2];

    }

    public IEnumerator ShoTxtWithAnim(OnComplete callback, char[] pftConArr, UILabel lab)
    {
        float waitTime = 0.05f;
        for (int i = 0; i < pftConArr.Length; i++)
        {
            // Underscores are not appended but still wait; every character waits 0.05 s, and
            // callback runs after the last one.
            if (pftConArr[i].Equals('_'))
            {
            }
            else
            {
                waitTime = 0.05f;
                lab.text = lab.text + pftConArr[i];

            }
            yield return new WaitForSeconds(waitTime);
        }

        callback();

    }

    public void MoveAwayCubes()
    {
    }

    public delegate void OnComplete();
}
