/*
 * Groups the level's cubes into platforms: cubes sitting next to each other, parented under a
 * Platform transform. PlaceCube asks the gravity converter for the cubes beside a placed cube.
 * Whether there is a left and a right neighbour, and whether the cube already has an
 * onwerPlatform, decides whether it joins one platform, merges two or starts a new one. The cube
 * is then added to the grid. DragCubeBack, RemoveCube and HideCube do the reverse: they detach a
 * cube from its onwerPlatform and myMonther and clean up any platform left with no cubes. OnLine
 * and ReCreatePlatform rebuild every platform from scratch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Utility;

[Serializable]
public class CubeControl : IController
{
	[SerializeField]
	public  List<Cube>          allCubeList         =   new List<Cube>();
	[SerializeField]
	public  List<CubeVisible>   visibleCubeList     =   new List<CubeVisible>();

	/// <summary>
	/// Filled by RemoveCube; these cubes keep their GameObject but have lost their collider, grid
	/// entry and platform links.
	/// </summary>
	public  List<Cube>          destroiedDestroiableCube    =   new List<Cube>();
	#region LIFETIME


	public void OnLine()
	{
		// List.Sort uses Cube's default comparison, so the order is fixed before platforms are
		// rebuilt.
		allCubeList.Sort();
		ReCreatePlatform();
	}
	
	public void ReCreatePlatform()
	{
		// Grid and platforms are cleared first, so PlaceCubes starts from an empty state.
		LevelLifeTime.Instance.levelCtrl.gridInfo.RemoveAllGriad();
		LevelLifeTime.Instance.levelCtrl.plaControl.CleanUpAllPla();
		LevelLifeTime.Instance.levelCtrl.gravityConvter.PlaceCubes();    
	}
	#endregion

	#region 拖动方块相关

	/// <summary>
	/// 拖动方块返回
	/// </summary>
	/// <param name="obj"></param>
	public void DragCubeBack(GameObject obj)
	{
		// Expects at least one of onwerPlatform and myMonther to be set; otherwise platform stays
		// null below.
		Cube cube = obj.GetComponent<Cube>();
		Platform platform = cube.onwerPlatform;
		Platform monPla = cube.myMonther;
		// A covered cube is in its platform's reject list, and then may have no owner platform.
		if (monPla)
		{
			monPla.myRejectCubes.Remove(cube);
			if (!platform)
			{
				platform = monPla;
			}
		}
		platform.CleanCube(cube);
		//如果该块原平台空了,清除平台
		if (platform.myCubes.Count == 0)
		{
			LevelLifeTime.Instance.levelCtrl.plaControl.CleanUpPla(platform);
		}

		// The grid entry is found through lstPos rather than the cube's current transform
		// position.
		LevelLifeTime.Instance.levelCtrl.gridInfo.RemoveObj(obj.GetComponent<ConfigurableObject>().lstPos);

		// Unity destroys the object at the end of the frame.
		GameObject.Destroy(obj);
	}
	public	void RemoveCube(Cube	cube)
	{
		BoxCollider2D collider2D = cube.GetComponent<BoxCollider2D>();
		Platform pla = cube.onwerPlatform;
		Platform rejectPla = cube.myMonther;

		if (rejectPla)
		{
			// A cube missing from myMonther's reject list only logs an error, and myMonther stays
			// set.
			if (rejectPla.myRejectCubes.Contains(cube))
			{
				rejectPla.myRejectCubes.Remove(cube);
				cube.myMonther = null;
				// A reject platform with no cubes of its own is cleaned up once it loses this
				// cube.
				if (rejectPla.myCubes.Count == 0)
				{
					LevelLifeTime.Instance.levelCtrl.plaControl.CleanUpPla(rejectPla);
				}
			}
			else
			{
				Debug.LogError(cube + "Why..?" + cube.GetInstanceID());
			}
		}

		if (pla)
		{
			pla.CleanCube(cube);

			if (pla.myCubes.Count == 0)
			{
				LevelLifeTime.Instance.levelCtrl.plaControl.CleanUpPla(pla);
			}
		}
		// Unlike HideCube, the cube is also listed as destroyed and its collider disabled; its
		// GameObject stays in the scene.
		LevelLifeTime.Instance.levelCtrl.gridInfo.RemoveObj(cube);
		LevelLifeTime.Instance.levelCtrl.cubeCtrl.destroiedDestroiableCube.Add(cube);
		collider2D.enabled = false;
		
	}
	
		/// <summary>
		/// 更改方块属性并隐藏
		/// </summary>
		/// <param name="obj"></param>
		public void HideCube(Transform obj)
	{
		// Detaches the cube the same way RemoveCube does, but keeps the collider enabled and does
		// not list the cube as destroyed.
		Cube cube = obj.GetComponent<Cube>();
		Platform pla = cube.onwerPlatform;
		Platform rejectPla = cube.myMonther;

		if (rejectPla)
		{
			if (rejectPla.myRejectCubes.Contains(cube))
			{
				rejectPla.myRejectCubes.Remove(cube);
				cube.myMonther = null;
				if (rejectPla.myCubes.Count == 0)
				{
					LevelLifeTime.Instance.levelCtrl.plaControl.CleanUpPla(rejectPla);
				}
			}
			else
			{
				Debug.LogError(cube + "Why..?" + cube.GetInstanceID());
			}
		}

		if (pla)
		{
			pla.CleanCube(cube);

			if (pla.myCubes.Count == 0)
			{
				LevelLifeTime.Instance.levelCtrl.plaControl.CleanUpPla(pla);
			}
		}
		// Grid removal goes through the ConfigurableObject component here, not the Cube.
		LevelLifeTime.Instance.levelCtrl.gridInfo.RemoveObj(obj.GetComponent<ConfigurableObject>());
	}

	public void PlaceCube(Transform placeCube)
	{
		Transform leftPla = null;
		Transform rightPla = null;

		int layerTemp = placeCube.gameObject.layer;
		// The cube's layer is 0 only for the side query and is restored right after it.
		placeCube.gameObject.layer = 0;
		var raycastHits = LevelLifeTime.Instance.levelCtrl.gravityConvter.GetMySideCube(placeCube.position, 1f);

        // Index 0 is read as the left neighbour hit and 1 as the right.
        var left = raycastHits[0];
        var right = raycastHits[1];
		placeCube.gameObject.layer  = layerTemp;

		Collider2D leftCollider     = left.collider;
		Collider2D rightCollider    = right.collider;

		Cube currCube               = placeCube.GetComponent<Cube>();

		// The reject link is dropped after the neighbours are found and before any platform
		// change.
		currCube.ignoreRaycast      = false;

		//排斥平台移除与自身的联系
		if (currCube.myMonther != null)
		{
			currCube.myMonther.myRejectCubes.Remove(currCube);
			currCube.myMonther = null;
		}

		bool    withPla     = false;
		if (currCube.onwerPlatform != null)
		{
			withPla = true;
		}
		if (leftCollider)
		{
			// A neighbour's parent transform is treated as its platform.
			leftPla = (leftCollider.transform.parent);
		}
		if (rightCollider)
		{
			rightPla = (rightCollider.transform.parent);
		}
		// One neighbour means joining its platform, none means a new platform, two mean merging.
		// withPla picks the variant that also takes the cube off its current platform.
		if (leftPla != null && rightPla == null)
		{
			if (withPla)
			{
				JoinPla(currCube, leftPla);
			}
			else
			{
				JoinExistPlatform(placeCube, leftPla);
			}
		}
		else if (leftPla == null && rightPla != null)
		{
			if (withPla)
			{
				JoinPla(currCube, rightPla);
			}
			else
			{
				JoinExistPlatform(placeCube, rightPla);
			}
		} 
		else if (leftPla == null && rightPla == null)
		{
			if (withPla)
			{
				NewPlat(currCube);
			}
			else
			{
				NewParentOfCube(placeCube);
			}
		}
		else if (leftPla != null && rightPla != null)
		{
			if (withPla)
			{
				IntePla(currCube, leftPla.GetComponent<Platform>(), rightPla.GetComponent<Platform>());
			}
			else
			{
				IntegratePlatform(placeCube, leftPla, rightPla);
			}
		}
		else
		{
			Debug.LogError(withPla + "withPla | " + "放置方块时，未知情况未处理..." + placeCube);
		}

		// Grid registration comes last, after the platform change.
		LevelLifeTime.Instance.levelCtrl.gridInfo.AddObj(currCube, GlobalConfig.ConfigurableObjType.Cube);
	}

	#endregion

	#region 加入平台
	/// <summary>
	/// 加入一个平台
	/// </summary>
	/// <param name="c">方块</param>
	/// <param name="joinTra">平台</param>
	public void JoinPla(Cube c, Transform joinTra)
	{
		Transform currCube                  =   c.transform;
		// c must already have an onwerPlatform.
		Platform  originPlatform            =   c.onwerPlatform;
		Platform  jionToPlatform            =   joinTra.GetComponent<Platform>();

		if (originPlatform.Equals(jionToPlatform))    //如果本体组等于放置的平台组
		{
			//修补.头尾
			if (c.Equals(originPlatform.start) || c.Equals(originPlatform.end))
			{
				// An end cube moved within its own platform only needs the ends recomputed; a
				// middle cube may split it, so that platform is regrouped.
				originPlatform.UpdateStartAndEnd();
			} //clean和增挪了平台，重新分组
			else
			{
				LevelLifeTime.Instance.levelCtrl.plaControl.ReGroupAndCreatePla(originPlatform);
			}
		}
		else if (originPlatform.myCubes.Count == 1)//如果原平台仅剩方块，方块消失。计入新平台
		{
			// A platform holding only this cube is dropped entirely before the cube joins its
			// neighbour.
			LevelLifeTime.Instance.levelCtrl.plaControl.CleanUpPla(originPlatform);
			JoinExistPlatform(currCube, jionToPlatform.slfTra);
		}
		else//原平台还有其他方块
		{
			// The cube is removed and the ends fixed before it joins, and what remains of the
			// origin is regrouped afterwards.
			originPlatform.CleanCube(c);
			originPlatform.UpdateStartAndEnd();
			JoinExistPlatform(currCube, jionToPlatform.slfTra);
			LevelLifeTime.Instance.levelCtrl.plaControl.ReGroupAndCreatePla(originPlatform);
		}


	}
	/// <summary>
	/// 移动出所处的平台
	///  产生新平台   
	/// </summary>
	/// <param name="c"></param>
	public	void    NewPlat(Cube	c)
	{
		Platform  originPlatform            =   c.onwerPlatform;
		Transform currCube                  =   c.transform;
		//如果原平台仅剩方块，将平台移动到方块位置
		if (originPlatform.myCubes.Count == 1)
		{
			// Unparenting first keeps the cube's world position while the platform moves onto it.
			// E.g. platform at (2,5) and cube at (4,5) end with both at (4,5).
			c.transform.parent = null;
			originPlatform.slfTra.position = c.transform.position;
			c.transform.parent = originPlatform.slfTra;
		}//clean和增挪了平台，重新分组
		else
		{
			originPlatform.CleanCube(c);
			NewParentOfCube(currCube);
			// Only a cube taken from the middle triggers regrouping of the origin.
			if (c.Equals(originPlatform.start) || c.Equals(originPlatform.end))
			{
			}
			else
			{
				LevelLifeTime.Instance.levelCtrl.plaControl.ReGroupAndCreatePla(originPlatform);
			}
			originPlatform.UpdateMyCube();
		}

	}
	/// <summary>
	/// 整合两个平台
	/// </summary>
	///<param name="c"></param>
	/// <param name="leftP"></param>
	/// <param name="rightP"></param>
	public void IntePla(Cube c, Platform leftP, Platform rightP)
	{
		Transform currCube                  =   c.transform;
		Platform  originPlatform            =   c.onwerPlatform;
		//方块属于被整合的平台
		if (leftP.Equals(originPlatform) || rightP.Equals(originPlatform))
		{
			// Neighbours on both sides belonging to the cube's own single platform leave nothing
			// to merge.
			if (leftP.Equals(rightP))
				return;
			c.onwerPlatform.CleanCube(c);
			if (c.Equals(originPlatform.start) || c.Equals(originPlatform.end))
			{
				// Both branches merge right into left; a middle cube also has the remainder of its
				// origin regrouped.
				IntegratePlatform(currCube, leftP.transform, rightP.transform);
				//头尾替代
			}//方块在中间需要整合造新
			else
			{
				IntegratePlatform(currCube, leftP.transform, rightP.transform);
				LevelLifeTime.Instance.levelCtrl.plaControl.ReGroupAndCreatePla(originPlatform);
			}

			//原平台仅剩方块，方块消失 整合
		}
		else if (originPlatform.myCubes.Count == 1)
		{
			LevelLifeTime.Instance.levelCtrl.plaControl.CleanUpPla(originPlatform);
			IntegratePlatform(currCube, leftP.transform, rightP.transform);
		}//增挪，整合新
		else
		{
			// Origin is emptied of the cube and regrouped before the two neighbours are merged.
			originPlatform.CleanCube(c);
			originPlatform.UpdateMyCube();
			LevelLifeTime.Instance.levelCtrl.plaControl.ReGroupAndCreatePla(originPlatform);
			IntegratePlatform(currCube, leftP.transform, rightP.transform);
		}
	}
	
	/// <summary>
	/// 增挪 加入一个已存在的平台  
	/// </summary>
	/// <param name="placeCube"></param>
	/// <param name="parent"></param>
	public void JoinExistPlatform(Transform placeCube, Transform parent)
	{
		// The cube is parented before UpdateMyCube runs on the platform.
		placeCube.parent = parent;
		parent.GetComponent<Platform>().UpdateMyCube();
	}

	/// <summary>
	/// 整合平台
	/// </summary>
	public void IntegratePlatform(Transform placeCube, Transform leftPla, Transform rightPla)
	{
		// The left platform survives. Right's cubes move under it, right is updated and cleaned
		// up, then the placed cube joins left and left is updated once.
		Platform left = leftPla.GetComponent<Platform>();
		Platform right = rightPla.GetComponent<Platform>();
		for (int i = 0; i < right.myCubes.Count; i++)
		{
			right.myCubes[i].CubeTrans.parent = leftPla;
		}
		right.UpdateMyCube();
		LevelLifeTime.Instance.levelCtrl.plaControl.CleanUpPla(right);

		placeCube.parent = leftPla;
		left.UpdateMyCube();
	}

	#endregion

	#region 创建平台
	/// <summary>
	/// 创建方块的父节点
	/// </summary>
	/// <param name="cubeObj">需要寻找父节点的方块</param>
	public void NewParentOfCube(Transform cubeObj)
	{
		GameObject platformObj = LevelLifeTime.Instance.levelCtrl.plaControl.GetPlatformObj();
		Platform pla = platformObj.GetComponent<Platform>();
		// The platform is put on the cube before parenting, so the cube sits at the platform's
		// origin.
		platformObj.transform.position = cubeObj.position;
		cubeObj.SetParent(platformObj.transform);
		LevelLifeTime.Instance.levelCtrl.plaControl.AddPlatform(pla);
		//更新方块所需
		pla.UpdateMyCube();
	}
	#endregion
	public void OffLine()
	{
		// Destroys every cube and visible cube object, then clears both lists.
		for (int i = 0; i < allCubeList.Count; i++)
		{
			UnityEngine.Object.Destroy(allCubeList[i].gameObject);
		}
		for (int i = 0; i < visibleCubeList.Count; i++)
		{
			UnityEngine.Object.Destroy(visibleCubeList[i].gameObject);
		}
		visibleCubeList.Clear();
		allCubeList.Clear();
	}

}
