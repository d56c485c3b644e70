/*
 * Level-loading panel with a simulated progress bar. MyInit registers for CurrentSceneComplete,
 * picks a cap between 0.85 and 0.95, and sets the first target. RenderUpdate eases the slider
 * toward the target; on arrival, the SliderValueControl coroutine waits a random 0.10 to 0.29 s
 * and raises the target by another step, never past the cap. Only the CurrentSceneComplete handler
 * sets the target to 1, which lets the bar finish, destroys this panel and reactivates UIManager's
 * current UI object.
 */
using UnityEngine;
using System.Collections;
using Utility;

public class UDPLoadingToLevel : UIPanelDecorator {

    public UISlider slider;
    public float targetValue;
    public float speed;
    public bool isneedSlider;

    public float stopMax;
	
	public static void PanelSwitch(bool _flag, System.Action<UIPanelDecorator> _callBack=null)
	{
		
	if (_flag)
            UIManager.Instance.OpenPanelFromBundle ("PN_Loading_ToLevel", PanelOpenType.PopUp,false, _callBack);
		
		else  UIManager.Instance.HidePanel ("PN_Loading_ToLevel", PanelHideType.Destroy);
	}

	public void ShowLoading()
	{
		this.gameObject.SetActive (true);
	}
	public void CloseLoading()
	{
		this.gameObject.SetActive (false);

	}


    public void SetSlider(float value)
    {
        slider.value = value;
    }

   public void MyInit()
    {
        EventManager.Instance.AddEventListener(EventID.CurrentSceneComplete, ProcessComplete);
        stopMax = Random.Range(85f, 95f) / 100f;
        slider.value = 0;
        ResetSliderValue();
    }
	
	// Update is called once per frame
	protected override void RenderUpdate () {

        if (!isneedSlider)
            return;


        // Lerp only approaches the target, so being within 0.05 of it counts as arrival; for
        // example, a value of 0.36 against a target of 0.40 hands control to the coroutine.
        if (slider.value+0.05f >= targetValue)
        {
            isneedSlider = false;
            StartCoroutine(SliderValueControl());
        }
        else {
            slider.value = Mathf.Lerp(slider.value, targetValue, speed * Time.deltaTime);
        }

    }

    /// <summary>
    /// 当前点击材料显示slider为1 且UIManagers加载并行携程也确定加载完成
    /// 或loading slider自动增加状态，直接加载完成
    /// </summary> 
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
        // The float Random is truncated to a whole percent of about 10 to 30, so 0.0 + 0.23 gives
        // 0.23; the sum is then clamped to stopMax.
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
        StopAllCoroutines();
        targetValue = 1;
        speed = Random.Range(5, 10);
        isneedSlider = true;
    }
	
}
