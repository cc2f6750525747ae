using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places a leader's creeps in formation. Spawn brings out the leader's free (inactive) creeps
/// from their spawn points; ChangeSquad moves the creeps already out to the new shape. Rows are
/// laid from the start point upwards; slots without a creep stay empty and extra creeps stay put.
/// </summary>
public static class SquadController
{
    public enum TypeCreateSquad
    {
        Spawn,
        ChangeSquad
    }

    public enum TypeSquad
    {
        Rectangle,
        Trapezoid,
        EquilateralTriangle,
        Circle,
        Rhombus
    }

    public enum TypeMove
    {
        Curve
    }

    /// <summary>
    /// numRow rows of numCol creeps, the first one at posStart, space apart.
    /// </summary>
    public static void CreateRectangleSquad<T>(TypeCreateSquad typeCreate, int numCol, int numRow, Vector3 posStart, EnemyLeaderSquard leader, Vector2 space, TypeMove typeMove) where T : Creep
    {
        List<Vector3> slots = new List<Vector3>();
        for (int row = 0; row < numRow; row++)
        {
            for (int col = 0; col < numCol; col++)
            {
                slots.Add(posStart + new Vector3(col * space.x, row * space.y));
            }
        }
        PlaceSquad<T>(typeCreate, slots, leader, typeMove);
    }

    /// <summary>
    /// The first row has numCol creeps from posStart; each row above has one fewer, centred.
    /// </summary>
    public static void CreateTrapezoidSquad<T>(TypeCreateSquad typeCreate, Vector3 posStart, int numCol, int numRow, EnemyLeaderSquard leader, Vector2 space, TypeMove typeMove) where T : Creep
    {
        List<Vector3> slots = new List<Vector3>();
        for (int row = 0; row < numRow && numCol - row > 0; row++)
        {
            for (int col = 0; col < numCol - row; col++)
            {
                slots.Add(posStart + new Vector3((col + row * 0.5f) * space.x, row * space.y));
            }
        }
        PlaceSquad<T>(typeCreate, slots, leader, typeMove);
    }

    /// <summary>
    /// A base of numCol creeps from posStart, narrowing by one per row up to a single apex.
    /// </summary>
    public static void CreateEquilateralTriangleSquad<T>(TypeCreateSquad typeCreate, int numCol, Vector3 posStart, EnemyLeaderSquard leader, Vector2 space, TypeMove typeMove) where T : Creep
    {
        CreateTrapezoidSquad<T>(typeCreate, posStart, numCol, numCol, leader, space, typeMove);
    }

    /// <summary>
    /// numEle creeps evenly round the centre, the first straight above it.
    /// </summary>
    public static void CreateCircleSquad<T>(TypeCreateSquad typeCreate, int numEle, float radius, Vector3 center, EnemyLeaderSquard leader, TypeMove typeMove) where T : Creep
    {
        List<Vector3> slots = new List<Vector3>();
        for (int i = 0; i < numEle; i++)
        {
            float angle = (90f + 360f * i / numEle) * Mathf.Deg2Rad;
            slots.Add(center + new Vector3(Mathf.Cos(angle), Mathf.Sin(angle)) * radius);
        }
        PlaceSquad<T>(typeCreate, slots, leader, typeMove);
    }

    /// <summary>
    /// A diamond from its bottom point at posStart: rows of 1 up to numRow creeps and back to 1,
    /// space apart both ways.
    /// </summary>
    public static void CreateRhombusSquad<T>(TypeCreateSquad typeCreate, int numRow, Vector3 posStart, float space, EnemyLeaderSquard leader, TypeMove typeMove) where T : Creep
    {
        List<Vector3> slots = new List<Vector3>();
        for (int row = 0; row < 2 * numRow - 1; row++)
        {
            int count = row < numRow ? row + 1 : 2 * numRow - 1 - row;
            for (int i = 0; i < count; i++)
            {
                slots.Add(posStart + new Vector3((i - (count - 1) * 0.5f) * space, row * space));
            }
        }
        PlaceSquad<T>(typeCreate, slots, leader, typeMove);
    }

    private static void PlaceSquad<T>(TypeCreateSquad typeCreate, List<Vector3> slots, EnemyLeaderSquard leader, TypeMove typeMove) where T : Creep
    {
        // Screen-derived points carry the camera's depth, so slots take the leader's z.
        float z = leader.transform.position.z;
        if (typeCreate == TypeCreateSquad.Spawn)
        {
            for (int i = 0; i < slots.Count; i++)
            {
                T creep = leader.GetCreep<T>();
                if (creep == null)
                {
                    break;
                }
                if (creep.posSpawn != null)
                {
                    creep.transform.position = creep.posSpawn.position;
                }
                creep.gameObject.SetActive(true);
                MoveToSlot(creep, slots[i], z);
            }
        }
        else
        {
            List<T> creeps = leader.GetCreepActive<T>();
            for (int i = 0; i < creeps.Count && i < slots.Count; i++)
            {
                if (creeps[i] != null)
                {
                    MoveToSlot(creeps[i], slots[i], z);
                }
            }
        }
    }

    /// <summary>
    /// Curve is the only move: a jump arc taking distance / speedMoveToSquard seconds.
    /// </summary>
    private static void MoveToSlot(Creep creep, Vector3 slot, float z)
    {
        slot.z = z;
        float time = Vector3.Distance(creep.transform.position, slot) / Mathf.Max(0.01f, creep.speedMoveToSquard);
        creep.MoveToSquardCurve(slot, time);
    }
}
