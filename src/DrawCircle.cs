/*
 * Draws a flat circle outline with a LineRenderer centred on this object's position at depth zNum.
 * drawingCircle sets the vertices and closeDrawCircle clears them.
 */
using UnityEngine;
using System;
public class DrawCircle : MonoBehaviour
{

    private float theta_scale = 0.03f;
    private float radius = 3.0f;
    //圆形半径
    private int size;
    private LineRenderer lineRenderer;
    public Material myLineM;
    public float zNum = 0.0f;

    private bool isDraw = false;



    void Awake()
    {
        // 2π / 0.03 is about 209.4, so size becomes 209 + 1 = 210 vertices.
        float sizeValue = (2.0f * (float)Math.PI) / theta_scale;
        size = (int)sizeValue;
        size++;
        lineRenderer = gameObject.AddComponent<LineRenderer>();
        lineRenderer.material = myLineM;
    }

    public void drawingCircle(float radiusNum)
    {
        isDraw = true;
        radius = radiusNum;
        Vector3 pos;
        float theta = 0f;
        lineRenderer.SetWidth(0.01f, 0.01f);
        lineRenderer.SetVertexCount(size);
        for (int i = 0; i < size; i++)
        {
            // Theta grows by 2π·0.03, about 0.188 radians, before each point, so the first vertex
            // is at that angle rather than at 0.
            theta += (2.0f * (float)Math.PI * theta_scale);
            float x = radius * Mathf.Cos(theta);
            float y = radius * Mathf.Sin(theta);
            // Points are offset by the world position at call time; moving the object later does
            // not move the drawn circle.
            var local = gameObject.transform.position;
            x += local.x;
            y += local.y;
            pos = new Vector3(x, y, this.zNum);
            lineRenderer.SetPosition(i, pos);
        }
    }

    public void closeDrawCircle()
    {
        isDraw = false;
        lineRenderer.SetVertexCount(0);
        radius = 0;
    }
}
