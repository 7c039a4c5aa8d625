/*
 * Counts accepted materials reaching the area, by a trigger entry or a particle hit whose tag
 * equals a material name. Each counted one raises SubTaskCompleted; reaching MaterialObjective
 * raises TaskCompleted once, and later arrivals are ignored.
 */
using System;
using UnityEngine;

public class ActionArea : MonoBehaviour
{
    public int MaterialObjective = 1;
    public ConstructionMaterialType[] AcceptedMaterials;
    private int _count;

    private void OnTriggerEnter(Collider col)
    {
        Count(col.tag);
    }

    private void OnParticleCollision(GameObject other)
    {
        Count(other.tag);
    }

    private void Count(string materialTag)
    {
        if (_count < MaterialObjective && Array.Exists(AcceptedMaterials, m => m.ToString() == materialTag))
        {
            _count++;
            GameEvents.SubTaskCompleted();
            if (_count == MaterialObjective)
            {
                GameEvents.TaskCompleted();
            }
        }
    }
}
