using System;
using DarkTonic.MasterAudio;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

public class MathParabola
{
    public static Vector3 Parabola(Vector3 start, Vector3 end, float height, float t)
    {
        // f(x) = 4h·x(1−x) is zero at t=0 and t=1 and peaks at h when t=0.5; e.g. h=2, t=0.5 gives
        // 2.
        Func<float, float> f = x => -4 * height * x * x + 4 * height * x;

        var mid = Vector3.Lerp(start, end, t);
        // x and z follow the straight line; only y gets the arc, added on top of the linear
        // height.
        return new Vector3(mid.x, f(t) + Mathf.Lerp(start.y, end.y, t), mid.z);
    }
    
    public static Vector2 Parabola(Vector2 start, Vector2 end, float height, float t)
    {
        Func<float, float> f = x => -4 * height * x * x + 4 * height * x;

        var mid = Vector2.Lerp(start, end, t);
        return new Vector2(mid.x, f(t) + Mathf.Lerp(start.y, end.y, t));
    }

    /// <summary>
    /// Fits y as a quadratic in z through start, end and a raised midpoint, then samples 150
    /// waypoints.
    /// </summary>
    public static Vector3[] parabolicMovement(Vector3 startingPos, Vector3 arrivingPos)
    {
        int max = 150;//max acuraccy of curve
        Vector3[] waypointArray = new Vector3[max];
        //get points exclude x
        Vector3 startPoint = new Vector3(0, startingPos.y, startingPos.z);
        Vector3 endPoint = new Vector3(0, arrivingPos.y, arrivingPos.z);

        Vector3 topDifference;//finds the length from start to end
        topDifference = new Vector3();
        Vector3 jumpHeight = new Vector3(0, 1, 0);//added height to create jump
        
        // Half the distance plus one unit up; e.g. start y=0, end y=2 gives a top point at y=2.
        topDifference = ((endPoint - startPoint) / 2.0f) + jumpHeight;//divides distance by 2 to get top
        Vector3 highestPoint = startPoint + topDifference;//holds the highest point
        
        //get coefficient of parabolic movement curve for every piece of waypoint
        float x1 = startingPos.z;
        float y1 = startingPos.y;//first x,y point (startingPoint)

        float x2 = arrivingPos.z;
        float y2 = arrivingPos.y;//second x,y point (endingPoint)

        float x3 = highestPoint.z;
        float y3 = highestPoint.y;//third x,y point (highestPoint)

        // Zero when two z values match, so startingPos.z must differ from arrivingPos.z.
        float denom = (x1 - x2) * (x1 - x3) * (x2 - x3);//formula to figure out equation

        //figure out each coefficient needed to make equation for curve
        float increment = (arrivingPos.z - startingPos.z) / max;//z positions of end and start divided by wayPointsMAX put in a steady increment
        float incrementX = (arrivingPos.x - startingPos.x) / max;//x positions of end and start divided by wayPointsMAX put in a steady increment
		
        float a = (x3 * (y2 - y1) + x2 * (y1 - y3) + x1 * (y3 - y2)) / denom;//leading coefficient
        float b = (float)(Math.Pow(x3, 2f) * (y1 - y2) + Math.Pow(x2, 2f) * (y3 - y1) + Math.Pow(x1, 2f) * (y2 - y3)) / denom;//linear coefficient
        float c = (x2 * x3 * (x2 - x3) * y1 + x3 * x1 * (x3 - x1) * y2 + x1 * x2 * (x1 - x2) * y3) / denom;//constant
        // x advances linearly on its own and is not part of the fitted curve.
        float xPosIncrement = startingPos.z;
        float xPos = startingPos.x;//first x point
        //Calculate each waypoint
        for (int i = 0; i < max; i++)
        {
            // Stepping before sampling means the first waypoint lies one step past the start and
            // the last lands on arrivingPos.
            xPosIncrement = xPosIncrement + increment;
            xPos = xPos + incrementX;
            float y = (a * (xPosIncrement * xPosIncrement)) + (b * xPosIncrement) + c;//equation to find new y position
            waypointArray[i] = new Vector3(xPos, y, xPosIncrement);//new position
        }
        return waypointArray;
    }
}
