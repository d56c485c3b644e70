/*
 * Treats the level as a balance beam. Blocks left of the middle column count against blocks on the
 * right, and the difference lowers the left half and raises the right. MakeBalance gets the step
 * from GetOffset and reparents blocks, the player and configurable objects under two pivot
 * transforms. It then tweens both pivots. When both tweens end, TweenDone restores the parents and
 * ReCreatePlatform rebuilds platforms and unlocks movement. UpY and DownY track the vertical span
 * the moved items reach; IsOutCameraSize widens them and keeps them between 1 and the level's row
 * count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Utility;
public class BalanceControl
{
	private     LevelData           _data;
	/// <summary>
	/// Filled from the level's object list on the first MakeBalance call and reused afterwards.
	/// </summary>
	private     ConfigurableObject[] objs;
	private     GameObject          balanceMask;
	public      float               UpY;
	public      float               DownY;
	private     float               startY;
	public      bool                balancing;

	public      BalanceBorder       Upborder;
	public      BalanceBorder       Downborder;

	public      Transform           leftSide;
	public      Transform           rightSide;
	private     EventDelegate       eventDele;
	/// <summary>
	/// Imbalance (left count minus right count) the pivots currently show; GetOffset compares
	/// against it and ResetInfo clears it.
	/// </summary>
	public      int                 offset;
	/// <summary>
	/// Step last returned by GetOffset; IsOutCameraSize reads it as well.
	/// </summary>
	public      int                 shift;

	public BalanceControl(LevelData data)
	{
		this._data = data;
		Init();
		// Bounds start at the middle row plus and minus the camera offset; e.g. Row 10 and Offset
		// 3 give UpY 8 and DownY 2.
		UpY = LevelLifeTime.Instance.levelCtrl.LevelData.Row / 2 + LevelLifeTime.Instance.levelCtrl.folCamera.Offset;
		DownY = LevelLifeTime.Instance.levelCtrl.LevelData.Row / 2 - LevelLifeTime.Instance.levelCtrl.folCamera.Offset;
		startY = LevelLifeTime.Instance.levelCtrl.LevelData.Row / 2;
	}

	public     void     Init()
	{
		// The pivots are never moved back, so each tween starts where the previous one ended.
		leftSide    =   new GameObject("LeftSide").transform;
		rightSide   =   new GameObject("RightSide").transform;

		// A 50 by 50 box collider, inactive until DisableInput turns it on along with ignoring UI
		// events.
		balanceMask                             =   new GameObject("BalanceMask");
		balanceMask.transform.localScale        =   new Vector3(50f, 50f, 1f);
		balanceMask.transform.position          =   new Vector3(10f, 10f, -5f);
		balanceMask.AddComponent<BoxCollider2D>();
		balanceMask.SetActive(false);
	}
	public void BorderEnable()
	{
		Upborder.gameObject.SetActive(true);
		Upborder.Begin(LevelLifeTime.Instance.levelCtrl.folCamera.transform);
		Downborder.gameObject.SetActive(true);
		Downborder.Begin(LevelLifeTime.Instance.levelCtrl.folCamera.transform);
	}

	/// <summary>
	/// Returns false without moving anything when the step is 0. Otherwise it starts the tweens and
	/// returns true at once, before they finish, so callback is the way to learn the move is done.
	/// </summary>
	public bool MakeBalance(EventDelegate.Callback callback = null)
	{
		if (objs == null)
		{
			objs = LevelLifeTime.Instance.levelCtrl.objList.ToArray();
		}
		// GetOffset updates the stored offset, so it must run only once per balance.
		shift = GetOffset();
		if (shift == 0)
		{
			EnableInput();
			return false;
		}
		// Movement stays locked until ReCreatePlatform clears this.
		LevelLifeTime.Instance.levelCtrl.characterControl.canNotMove = true;
		balancing = true;

		for (int i = 0; i < LevelLifeTime.Instance.levelCtrl.BlockList.Count; i++)
		{
			BlockBase blockItem = LevelLifeTime.Instance.levelCtrl.BlockList[i];
			if (blockItem.transform.position.x < _data.Line / 2 - 0.5f)
			{
				Vector3 shiftedPos = blockItem.transform.position + Vector3.down * shift;
				// Only widens UpY and DownY; the item itself moves with its pivot.
				IsOutCameraSize(shiftedPos);
				// Reparenting keeps the world position and lets one tween carry the whole side.
				blockItem.transform.parent = leftSide;
			}
			else
			{
				Vector3 shiftedPos = blockItem.transform.position + Vector3.up * shift;
				IsOutCameraSize(shiftedPos);
				blockItem.transform.parent = rightSide;
			}
		}
		Vector3 playerPos = LevelLifeTime.Instance.levelCtrl.Player.transform.position;
		if (playerPos.x < _data.Line / 2 - 0.5f)
		{
			Vector3 shiftedPos = playerPos + Vector3.down * shift;
			IsOutCameraSize(shiftedPos);
			LevelLifeTime.Instance.levelCtrl.Player.transform.parent = leftSide;
		}
		else
		{
			Vector3 shiftedPos = playerPos + Vector3.up * shift;
			IsOutCameraSize(shiftedPos);
			LevelLifeTime.Instance.levelCtrl.Player.transform.parent = rightSide;
		}


		for (int i = 0; i < objs.Length; i++)
		{
			// Objects above y 200 are left out of the move; TweenDone skips cubes there the same
			// way.
			if (objs[i].transform.position.y > 200f)
			{
				continue;
			}
			if (objs[i].transform.position.x < _data.Line / 2 - 0.5f)
			{
				Vector3 shiftedPos = objs[i].transform.position + Vector3.down * shift;
				IsOutCameraSize(shiftedPos);
				objs[i].transform.parent = leftSide;
			}
			else
			{
				Vector3 shiftedPos = objs[i].transform.position + Vector3.up * shift;
				IsOutCameraSize(shiftedPos);
				objs[i].transform.parent = rightSide;
			}
		}

		// Besides the mask, ignoring UI events also stops AndroidReturnKeyCtrl from acting on the
		// back key until EnableInput.
		DisableInput();

		// Left goes down and right goes up by shift units; a negative shift reverses both directions.
		TweenPosition leftTween = TweenPosition.Begin(leftSide.gameObject, 0.5f, leftSide.position + Vector3.down * shift);

		TweenPosition rightTween = TweenPosition.Begin(rightSide.gameObject, 0.5f, rightSide.position + Vector3.up * shift);

		// Both lambdas capture these flags, and whichever tween ends second sees the other flag
		// set. So TweenDone and callback run once per balance.
		bool leftDone = false, rightDone = false;
		leftTween.AddOnFinished(() =>
		{
			Debug.Log("leftDone");
			leftDone = true;
			if (rightDone)
			{
				TweenDone();
				if (callback != null)
				{
					callback();
				}
			}
		}).oneShot = true;

		rightTween.AddOnFinished(() =>
		{
			Debug.Log("rightDone");
			rightDone = true;
			if (leftDone)
			{
				TweenDone();
				if (callback != null)
				{
					callback();
				}
			}
		}).oneShot = true;

		return true;
	}


	/// <summary>
	/// Undoes the pivot parenting. The player goes to the scene root, cubes go to their owner
	/// platform or the root, and blocks go to their owner platform or else myMonther. Platforms are
	/// then rebuilt and input reopened.
	/// </summary>
	private void TweenDone()
	{
		LevelLifeTime.Instance.levelCtrl.Player.transform.parent = null;
		for (int i = 0; i < LevelLifeTime.Instance.levelCtrl.cubeCtrl.allCubeList.Count; i++)
		{
			Cube currCube = LevelLifeTime.Instance.levelCtrl.cubeCtrl.allCubeList[i];
			if (currCube.CubeTrans.position.y > 200f)
				continue;
			if (currCube.onwerPlatform != null)
			{
				currCube.CubeTrans.parent = currCube.onwerPlatform.transform;
			}
			else
			{
				currCube.CubeTrans.parent = null;
			}
		}

		for (int i = 0; i < LevelLifeTime.Instance.levelCtrl.BlockList.Count; i++)
		{
			BlockBase blockItem = LevelLifeTime.Instance.levelCtrl.BlockList[i];
			// Each block is expected to carry a Cube component.
			Cube currCube = blockItem.GetComponent<Cube>();
			if (currCube.onwerPlatform == null)
			{
				currCube.CubeTrans.parent = currCube.myMonther.transform;
			}
			else
			{
				currCube.CubeTrans.parent = currCube.onwerPlatform.transform;
			}
		}
		ReCreatePlatform();
		EnableInput();
	}
	/// <summary>
	/// The shift is applied on top of a position already shifted by the caller, so the test
	/// point is moved twice.
	/// </summary>
	private void IsOutCameraSize(Vector2 pos)
	{
		// Each point outside the bounds widens them by one unit, whatever its distance; e.g. DownY
		// 2 and a test y of -3 give DownY 1.
		if (pos.x < _data.Line / 2 - 0.5f)
		{
			Vector2 testPos = pos + Vector2.down * shift;
			if (testPos.y < DownY)
			{
				DownY--;
			}
			if (testPos.y > UpY)
			{
				UpY++;
			}
		}
		else
		{
			Vector2 testPos = pos + Vector2.up * shift;
			if (testPos.y < DownY)
			{
				DownY--;
			}
			if (testPos.y > UpY)
			{
				UpY++;
			}
		}


		// The clamps keep the span within rows 1 to Row.
		if (DownY < 1)
		{
			DownY = 1;
		}

		if (UpY > LevelLifeTime.Instance.levelCtrl.LevelData.Row)
		{
			UpY = LevelLifeTime.Instance.levelCtrl.LevelData.Row;
		}
	}
	/// <summary>
	/// Counts blocks on each side of the middle column. Every branch below returns the new
	/// imbalance minus the stored offset and stores the new one. E.g. stored 2, then 5 left versus
	/// 2 right: imbalance 3, returns 1, stores 3. A later even split returns -3 and stores 0.
	/// </summary>
	public int GetOffset()
	{
		var leftCount = 0;
		var rightCount = 0;
		for (int i = 0; i < LevelLifeTime.Instance.levelCtrl.BlockList.Count; i++)
		{
			BlockBase blockItem = LevelLifeTime.Instance.levelCtrl.BlockList[i];
			if (blockItem.transform.position.x < _data.Line / 2 - 0.5f)
			{
				leftCount++;
			}
			else
			{
				rightCount++;
			}
		}
		var offset = leftCount - rightCount;

		if (offset == 0)
		{
			offset = -this.offset;
			this.offset = 0;
		}
		else if (offset > 0)
		{
			if (this.offset > offset)
			{
				var imbalance = offset;
				offset -= this.offset;
				this.offset = imbalance;
			}
			else if (this.offset == offset)
			{
				offset = 0;
			}
			else
			{
				var imbalance = offset;
				offset -= this.offset;
				this.offset = imbalance;
			}
		}
		else
		{
			if (this.offset == offset)
			{
				offset = 0;
			}
			else if (offset < this.offset)
			{
				var imbalance = offset;
				offset -= this.offset;
				this.offset = imbalance;
			}
			else
			{
				var imbalance = offset;
				offset -= this.offset;
				this.offset = imbalance;
			}
		}

		return offset;
	}
	private void ReCreatePlatform()
	{
		// A null reference while playing the sound is only logged, so the rebuild and input unlock
		// below still happen.
		try
		{
			SingletonMonoBehaviour<AudioManager>.Instance.PlayAudion(AudionClipName.BalanceChange.ToString());
		}
		catch (NullReferenceException e)
		{
			Debug.LogError(e);
		}
		// Platforms are rebuilt before links are searched and before the player may move again.
		LevelLifeTime.Instance.levelCtrl.cubeCtrl.ReCreatePlatform();
		LevelLifeTime.Instance.levelCtrl.plaControl.FindPlatformLink();
		LevelLifeTime.Instance.levelCtrl.characterControl.canNotMove = false;
		Singleton<EventManager>.Instance.DispatchEvent(EventID.BalanceChange);
		// In the editor's final test, block positions after the move are dispatched as a recorded
		// frame.
		if (LevelLifeTime.Instance.levelCtrl is EditorLevelCtrl && (LevelLifeTime.Instance.levelCtrl as EditorLevelCtrl).finalTest)
		{
			List<Vector2> poss = new List<Vector2>();
			foreach (var item in LevelLifeTime.Instance.levelCtrl.BlockList)
			{
				poss.Add(item.transform.position);
			}
			Singleton<EventManager>.Instance.DispatchEvent(EventID.onFrameChanged, (LevelLifeTime.Instance.levelCtrl as EditorLevelCtrl).levelTip.GetRecord("拖动", null, false, false, false, false, poss.ToArray()));
		}
		// Cleared last, once every rebuild step is done.
		balancing = false;
	}
	/// <summary>
	/// 屏蔽所有点击事件
	/// </summary>
	public void DisableInput()
	{
		if (balanceMask != null)
			balanceMask.SetActive(true);
		UICamera.ignoreAllEvents = true;
	}

	/// <summary>
	/// 恢复点击事件
	/// </summary>
	public void EnableInput()
	{
		if (balanceMask != null)
			balanceMask.SetActive(false);
		UICamera.ignoreAllEvents = false;
	}

	/// <summary>
	/// Stops both borders but, unlike ResetInfo, leaves them active and keeps the stored offset.
	/// </summary>
	public void OffLine()
	{
		Upborder.Stop();
		Downborder.Stop();
	}

	public void ResetInfo()
	{
		shift = 0;
		// Zeroing this makes the next GetOffset return the whole current imbalance.
		offset = 0;
		Upborder.Stop();
		Upborder.gameObject.SetActive(false);
		Downborder.Stop();
		Downborder.gameObject.SetActive(false);
		EnableInput();
	}
}
