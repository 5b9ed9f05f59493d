using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class GameObjectUtils
{
    /// <summary>
    /// Collects the GameObjects of every RectTransform under parent that GetComponentsInChildren
    /// returns, leaving out parent itself, which that call also returns; a null parent gives an
    /// empty list.
    /// </summary>
    public static List<GameObject> GetUiChildObjects(GameObject parent)
    {
        List<GameObject> objects = new List<GameObject>();

        if (parent != null)
        {
            objects.AddRange(
                parent
                    .GetComponentsInChildren<RectTransform>()
                    .Where(
                        transform => transform != null
                            && transform.gameObject != null
                            && transform != parent.GetComponent<RectTransform>()
                    )
                    .Select(transform => transform.gameObject)
            );
        }

        return objects;
    }
}
