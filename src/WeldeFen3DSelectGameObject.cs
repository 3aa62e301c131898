/*
 * Works out which object a screen click hits in the 3D view. It prefers the nearest hit but lets
 * the ray pass through a piece of furniture's outer collider when the ray meets no mesh of that
 * furniture before the next furniture hit. Get3DHitGameObject casts through everything, sorts hits
 * by distance, drops layer 15 hits and walks the rest front to back.
 * checkSegmentIntersectionFurnitureGObj supplies the mesh test for a pair of furniture hits.
 * Results come back through out parameters, which stay null and zero when nothing is hit.
 */
using Dest.Math;
using System.Collections.Generic;
using UnityEngine;

public class WeldeFen3DSelectGameObject
{
    
    /// <summary>
    /// Tests the segment from sermentA to segmentB against every triangle of the given meshes in
    /// world space, and stops at the first triangle it meets at a single point.
    /// </summary>
    private static bool checkSegmentIntersectionFurnitureGObj(
        MeshFilter[] MeshFilters, Vector3 sermentA, Vector3 segmentB)
    {
        try
        {
            Debug.DrawLine(sermentA, segmentB, Color.red, 1500);
            Segment3 segment = new Segment3(sermentA, segmentB);
            bool result = false;
            foreach (MeshFilter filter in MeshFilters)
            {
                // Null filters and any mesh named Furniture_XNT are left out of the test.
                if (filter == null || filter.name == "Furniture_XNT") continue;
                int[] triangles = filter.mesh.triangles;
                Vector3[] points = filter.mesh.vertices;
                // triangles holds three vertex indices per triangle, so j steps by 3. Example: 12
                // indices give 4 triangles.
                for (int j = 0; j < triangles.Length; j+=3)
                {
                    Vector3 vertexA = points[triangles[j]];
                    Vector3 vertexB = points[triangles[j + 1]];
                    Vector3 vertexC = points[triangles[j + 2]];

                    // Mesh vertices are local to the filter's transform. Converting each corner to
                    // world space puts them in the same space as the hit points.
                    Vector3 worldA = filter.transform.TransformPoint(vertexA);
                    Vector3 worldB = filter.transform.TransformPoint(vertexB);
                    Vector3 worldC = filter.transform.TransformPoint(vertexC);

                    Triangle3 triangle = new Triangle3(worldA,worldB,worldC);
                    IntersectionTypes type;
                    bool check = Intersection.TestSegment3Triangle3(ref segment,ref triangle,out type);
                    // Only a crossing at a single point counts. Any other intersection type is
                    // treated as no hit for that triangle.
                    if (type == IntersectionTypes.Point)
                    {
                        result = true;
                        break;
                    }
                }
                if (result == true) break;
            }
            return result;
        }
        catch
        {
            // Any exception is answered as an intersection, so the caller then selects the front
            // furniture.
            return true;
        }
        
    }

    /// <summary>
    /// 获取单击拖动平面场景中的目标物体信息
    /// </summary>
    /// <param name="screenPosition"></param>
    /// <param name="hitGObj"></param>
    /// <param name="curHitPoint"></param>
    public static void Get3DHitGameObject(Vector3 screenPosition, out GameObject hitGObj, out Vector3 curHitPoint)
    {
        hitGObj = null;
        curHitPoint = Vector3.zero;
        Ray inputRay = GlobalObject.camera3D.ScreenPointToRay(screenPosition);
        //无吊顶模式
        LayerMask raylayers = (LayerMask)(~(1 << 22));
        if (DrawCeilingPartition.current.isDrawCeilingState)
        {
            //在吊顶模式下，只检测吊顶层
            raylayers = 1 << 22;
        }
        // Physics.RaycastAll does not return hits in distance order, so several hits are sorted
        // below.
        RaycastHit[] camHits = Physics.RaycastAll(inputRay, 10000, raylayers);
        if (camHits.Length >= 1)
        {
            // With one hit this is the answer. With several it is replaced in the loop below, or
            // kept if every hit is on layer 15.
            hitGObj = camHits[0].collider.gameObject;
            curHitPoint = camHits[0].point;
        }

        if (camHits.Length > 1)
        {
            //所有射线结果根据距离排序
            for (int i = 0; i < camHits.Length; i++)
            {
                // Exchange sort on distance, ascending, so index 0 ends as the nearest hit.
                for (int j = i + 1; j < camHits.Length; j++)
                {
                    if (camHits[i].distance > camHits[j].distance)
                    {
                        RaycastHit rh = camHits[i];
                        camHits[i] = camHits[j];
                        camHits[j] = rh;
                    }
                }
            }
            //过滤结果中的 Guide层
            List<RaycastHit> results = new List<RaycastHit>();
            for (int i = 0; i < camHits.Length; i++)
            {
                RaycastHit rh = camHits[i];
                if (rh.transform.gameObject.layer != 15)//15Guide层
                {
                    results.Add(rh);
                }
            }

            //物体穿过物体 的计算（比如墙壁的碰撞盒与窗户相同，碰撞无先后之分。箱柜通过墙裙时会选中窗户640的问题）
            for (int i = 0; i < results.Count; i++)
            {
                bool isgo = false;
                RaycastHit Hit = results[i];

                // A hit not tagged Furniture is taken at once, so a wall or floor in front of
                // furniture wins.
                if (Hit.transform.gameObject != null && !Hit.transform.gameObject.CompareTag("Furniture"))
                {
                    isgo = true;
                }
                else if (i + 1 < results.Count)
                {
                    //并且是两个家具重叠的情况
                    RaycastHit nextHit = results[i + 1];
                    //计算与 光线 Hit nextHit中的特定物体是否相交
                    if (Hit.transform.gameObject != null && nextHit.transform.gameObject != null)
                    {
                        // For two furniture hits in a row, the front one is taken only if the
                        // segment from its hit point to the next hit point crosses a mesh under
                        // the front collider's parent. Otherwise the ray counts as passing through
                        // an empty part of that collider, and the next hit is examined.
                        if (Hit.transform.gameObject.CompareTag("Furniture") && nextHit.transform.gameObject.CompareTag("Furniture"))
                        {
                            // A front collider with no parent is never taken here, and the loop
                            // moves on to the next hit.
                            if (Hit.collider.gameObject.transform.parent != null)
                            {
                                //计算与射线相交的外围碰撞盒的根物体
                                GameObject furniture = Hit.collider.transform.parent.gameObject;
                                //计算与射线相交的外围碰撞盒的根物所有的网格信息
                                MeshFilter[] meshFilters = furniture.GetComponentsInChildren<MeshFilter>();
                                //计算该射线被选中的家具的射入点与 外围碰撞盒被射线射中的第二个家具之间的射线上是否有单个家具碰到另一个家具的情况
                                bool check = checkSegmentIntersectionFurnitureGObj(meshFilters, Hit.point, nextHit.point);
                                if (check)
                                {
                                    isgo = true;
                                }
                            }
                        }
                        else
                        {
                            isgo = true;
                        }
                    }
                    else
                    {
                        isgo = true;
                    }
                }
                else
                {
                    // The last hit in the list is always taken, so the loop selects something
                    // whenever results is not empty.
                    isgo = true;
                }

                if (isgo)
                {
                    hitGObj = results[i].collider.gameObject;
                    curHitPoint = results[i].point;
                    break;
                }
            }
        }
    }
}
