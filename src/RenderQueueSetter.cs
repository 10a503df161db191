/*
 * Assigns each group's render queue number to every non-null material in that group, then removes
 * this component.
 */
using UnityEngine;

public class RenderQueueSetter : MonoBehaviour
{
    [System.Serializable]
    public class QueueGroup
    {
        public string name;
        public int queue;
        public Material[] materials;
    }

    public QueueGroup[] queueGroups;
    /// <summary>
    /// Checked on wake; when true the component destroys itself without touching any material.
    /// </summary>
    static bool queuesSet = false;

    void Awake()
    {
        if (queuesSet)
        {
            Destroy(this);
            return;
        }

        for (int i = 0; i < queueGroups.Length; i++)
        {
            QueueGroup queueGroup = queueGroups[i];
            for (int j = 0; j < queueGroup.materials.Length; j++)
            {
                // Empty slots in the inspector array are skipped.
                if (queueGroup.materials[j] != null)
                {
                    queueGroup.materials[j].renderQueue = queueGroup.queue;
                }
            }

        }
        Destroy(this);
    }
}
