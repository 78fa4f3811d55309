using UnityEngine;

public static class MyTools
{
    /// <summary>
    /// Destroys every child at once, so the parent is empty afterwards.
    /// </summary>
    public static void DestroyChildren(Transform parent)
    {
        foreach (Transform child in parent)
        {
            Object.DestroyImmediate(child.gameObject);
        }
    }
}
