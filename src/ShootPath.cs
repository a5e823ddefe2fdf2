/*
 * Describes one shot as a start point, an optional wall reflection point, an end point and a
 * target ball. getPathQueue turns it into the waypoints to follow in order, and ClearShootPath
 * resets it for reuse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShootPath
{
    public Vector3 startPos;//起始点

    public Vector3 endPos;//终止点

    public Vector3 reflectPos;//反射点

    public bool HitTop;//是否撞击了墙壁

    public GameObject targetBall;//目标

    public Queue<Vector3> getPathQueue()
    {
        Queue<Vector3> pathQueue = new Queue<Vector3>();
        // Vector3.zero means there is no reflection, so the queue is [reflect, end] after a bounce
        // and [end] otherwise. A reflection exactly at the origin is dropped.
        if (reflectPos != Vector3.zero)
        {
            pathQueue.Enqueue(reflectPos);
        }
        pathQueue.Enqueue(endPos);
        return pathQueue;
    }


    public void ClearShootPath()
    {
        // Resets every field to its default, which also clears the reflection marker that
        // getPathQueue checks.
        startPos = Vector3.zero;
        endPos = Vector3.zero;
        reflectPos = Vector3.zero;
        HitTop = false;
        targetBall = null;
        
    }
    
}
