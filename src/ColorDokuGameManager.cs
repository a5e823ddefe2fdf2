using System.Collections.Generic;

/// <summary>
/// ColorDoku's game manager. Only its list shuffle is here so far, which DualMatch also uses.
/// </summary>
public partial class ColorDokuGameManager
{
    /// <summary>
    /// Puts the list in a random order, in place (Fisher-Yates).
    /// </summary>
    public static void Shuffle<T>(List<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
    }
}
