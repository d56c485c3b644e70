/*
 * Keeps a stack of back-key handlers and, on each release of Escape (the Android back key in
 * Unity), pops the top one and runs it. Init must run first: it registers OnUpdate with
 * StaticUpdater's render update, which is what polls the key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Utility;
public class AndroidReturnKeyCtrl : Singleton<AndroidReturnKeyCtrl>
{
	public  delegate	void	ReturnKeyEvent();
	
	/// <summary>
	/// The newest handler is on top, and only the top one runs per press.
	/// </summary>
	Stack<ReturnKeyEvent>	returnKeyEventStack       =   new Stack<ReturnKeyEvent>();
	public	bool			isPause;
	public	void	Init()
	{
		Singleton<StaticUpdater>.Instance.AddRenderUpdateCallBack(OnUpdate);
	}
	/// <summary>
	/// 清楚返回键事件堆栈.
	/// </summary>
	public	void	ClearReturnKeyEvent()
	{
		returnKeyEventStack.Clear();
		Debug.Log("清楚堆栈信息.");
	}
	
	/// <summary>
	///  压栈.
	/// </summary>
	/// <param name="returnKeyEvent"></param>
	public	void	UniquePush(ReturnKeyEvent returnKeyEvent)
	{
		// Contains uses delegate equality, so the same method on the same object is kept once,
		// even when it sits lower in the stack.
		if (returnKeyEventStack.Contains(returnKeyEvent))
		{
			return;
		}
		returnKeyEventStack.Push(returnKeyEvent);
	}
	/// <summary>
	/// 只出栈不执行.
	/// </summary>
	public	void	OnlyPop()
	{
		if (returnKeyEventStack.Count > 0)
		{
			returnKeyEventStack.Pop();
		}
	}
	/// <summary>
	///  出栈并执行.
	/// </summary>
	private	void	PopAndExcute()
	{
		if (returnKeyEventStack.Count > 0)
		{
			// Popped before it is invoked, so a handler that pushes a new handler leaves that one
			// on top.
			ReturnKeyEvent  returnKeyEvent      =   returnKeyEventStack.Pop();
			returnKeyEvent();
		}  
	}
	
	public	void	OnUpdate()
	{
		// Also skipped while UICamera.ignoreAllEvents is set, which BalanceControl does for the
		// whole of its tween.
		if (Input.GetKeyUp(KeyCode.Escape) && !UICamera.ignoreAllEvents && !isPause)
		{
			PopAndExcute();
		}
	}
}
