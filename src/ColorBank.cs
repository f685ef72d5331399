using UnityEngine;

/// <summary>
/// Shared orange tints for enemy effects, written as 0–255 channel values divided into Unity's 0–1
/// range.
/// </summary>
public static class ColorBank
{
    public static Color enemyLight = new Color(255/255f, 187/255f, 73/255f);
    public static Color enemyDark = new Color(255/255f, 98/255f, 0/255f);
}
