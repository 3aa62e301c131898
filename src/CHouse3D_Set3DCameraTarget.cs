/*
 * Centers this object over a floor plan and fits the orbit camera's zoom to the plan's size.
 * SetCameraTargetPosition works out the bounding box of the plan's points, moves this transform to
 * its center, and starts the SetCamera coroutine with the box's larger side. The coroutine sets
 * the orbit distances and, one frame later, hides the 3D camera again unless 3D mode is on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// 3D摄影机展示定位
/// </summary>
public class CHouse3D_Set3DCameraTarget : MonoBehaviour {
	

	/// <summary>
	/// 构造函数
	/// </summary>
	public CHouse3D_Set3DCameraTarget()
	{
	}


	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
	{
		
	}


	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
	}


	/// <summary>
	/// 设置摄像机的镜头位置初始值(根据户型图的占地面积和中心点定位)
	/// </summary>
	public void SetCameraTargetPosition(List<RoomPointDto> pointList , float roomHeight)
	{
		// With no points at all, nothing changes and the camera stays as it was.
		if(pointList.Count == 0)
		{
			return;
		}

	    GlobalObject.camera3D.gameObject.SetActive(true);

		// -11111 marks a bound that is not yet set, so the first non-deleted point fills all four
		// bounds. If every point is deleted, the center lands at -11111 and the size is 0.
		float minX = -11111f;
		float minZ = -11111f;
		float maxX = -11111f;
		float maxZ = -11111f;

		for(int i = 0 ; i < pointList.Count ; i++)
		{
			RoomPointDto roomPointDto = pointList [i];
			if(roomPointDto.DeleteStatus == 1)
			{
				continue;
			}

			if(minX == -11111f || minX > (float)roomPointDto.x / ShareMethods.exceptNum)
			{
				minX = (float)roomPointDto.x / ShareMethods.exceptNum;
			}

			if(minZ == -11111f || minZ > (float)roomPointDto.y / ShareMethods.exceptNum)
			{
				minZ = (float)roomPointDto.y / ShareMethods.exceptNum;
			}

			if(maxX == -11111f || maxX < (float)roomPointDto.x / ShareMethods.exceptNum)
			{
				maxX = (float)roomPointDto.x / ShareMethods.exceptNum;
			}

			if(maxZ == -11111f || maxZ < (float)roomPointDto.y / ShareMethods.exceptNum)
			{
				maxZ = (float)roomPointDto.y / ShareMethods.exceptNum;
			}
		}

		float centerX = minX + (maxX - minX) / 2f;
		float centerZ = minZ + (maxZ - minZ) / 2f;
		// The larger side of the box, e.g. a 12 by 8 plan gives 12.
		float pickSize = maxX - minX > maxZ - minZ?maxX - minX : maxZ - minZ;

		// A near-zero Scale is replaced with 10 before the divide below, and the new value stays
		// in the shared data.
		if(ShareMethods.currentProgramData.Scale < 0.0001f)
		{
			ShareMethods.currentProgramData.Scale = 10f;
		}

		this.transform.localPosition = new Vector3( centerX , roomHeight / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2f , centerZ );

		StartCoroutine(SetCamera( pickSize ));
	}


	private static bool isClose = false;


	/// <summary>
	/// 设置摄像机
	/// </summary>
	/// <returns>The camera.</returns>
	/// <param name="height">Height.</param>
	private IEnumerator SetCamera( float height )
	{
		TBOrbit _TBDragOrbit = CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>();
		_TBDragOrbit.idealDistance = 2 + height;
		_TBDragOrbit.enabled = true;

		// The max distance is never below 20. For a size of 12, the ideal distance is 14 and the
		// max is 20.
		if(height > 20)
		{
			CHouse3D.cHouse3D.camera3DmaxScaleSize = height;
		    _TBDragOrbit.maxDistance = height;
		}
		else
		{
			CHouse3D.cHouse3D.camera3DmaxScaleSize = 20f;
			_TBDragOrbit.maxDistance = 20f;
		}

        // Waits one frame before the camera may be hidden.
        yield return 0;

		if(!ShareMethods.is3D)
		{
			GlobalObject.camera3D.gameObject.SetActive(false);
		}
	}
}
