/*
 * Main-scene loading panel that uses the same simulated progress scheme. Init registers for
 * CurrentSceneComplete, picks a cap from 0.85 to 0.95, and sets a first target. RenderUpdate eases
 * the slider toward that target, and SliderValueControl advances it in random steps after short
 * random pauses until it reaches the cap. Here the setup runs in the Init override rather than in
 * a public method. Once the target reaches 1, the listener is removed, the panel is destroyed and
 * UIManager's current UI object is shown.
 */
using UnityEngine;
using System.Collections;
using Utility;

public class UDPLoadingToMain : UIPanelDecorator {

    public UISlider slider;
    public float targetValue;
    public float speed;
    public bool isneedSlider;
    public float stopMax;
    public static void PanelSwitch(bool _flag)
    {

        if (_flag)
            UIManager.Instance.OpenPanelFromBundle("PN_Loading_ToMain", PanelOpenType.PopUp, false);
        else UIManager.Instance.HidePanel("PN_Loading_ToMain", PanelHideType.Destroy);
    }

    protected override void Init()
    {
        EventManager.Instance.AddEventListener(EventID.CurrentSceneComplete, ProcessComplete);
        stopMax = Random.Range(85f, 95f) / 100f;
        slider.value = 0;
        ResetSliderValue();
    }

    // Update is called once per frame
    protected override void RenderUpdate()
    {

        if (!isneedSlider)
            return;


        if (slider.value + 0.05f >= targetValue)
        {
            isneedSlider = false;
            StartCoroutine(SliderValueControl());
        }
        else
        {
            // Speed is 5 to 9 because the int Random excludes 10, so each frame closes a fixed
            // fraction of the remaining gap; at speed 5 and 60 fps that is about 8% per frame.
            slider.value = Mathf.Lerp(slider.value, targetValue, speed * Time.deltaTime);
        }

    }

    IEnumerator SliderValueControl()
    {

        if (targetValue >= 1)
        {
            EventManager.Instance.RemoveEventListener(EventID.CurrentSceneComplete, ProcessComplete);
            PanelSwitch(false);
            UIManager.Instance.curUIOpenObj.SetActive(true);
            yield return null;
        }

        yield return new WaitForSeconds(Random.Range(10, 30) / 100f);
        if (targetValue >= stopMax)
        {
            isneedSlider = false;
            yield return null;
        }
        ResetSliderValue();
    }

    void ResetSliderValue()
    {
        targetValue += ((int)Random.Range(10f, 30f) / 100f);
        if (targetValue >= stopMax)
        {
            targetValue = stopMax;
        }
        speed = Random.Range(5, 10);
        isneedSlider = true;
    }


    void ProcessComplete(object[] obj)
    {
        // Forces the target to 1 so the next arrival check finishes the load; a pending step
        // coroutine is stopped, or it would pull the target back to stopMax.
        StopAllCoroutines();
        targetValue = 1;
        speed = Random.Range(5, 10);
        isneedSlider = true;
    }
}
