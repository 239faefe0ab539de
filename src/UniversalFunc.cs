using System.Globalization;
using UnityEngine;

public static class UniversalFunc {

    /// <summary>
    /// True when value is one of the entries of list; a null list holds nothing.
    /// </summary>
    public static bool isExist(string value, string[] list) {
        if (list == null) return false;
        for (int i = 0; i < list.Length; i++) {
            if (list[i] == value) return true;
        }
        return false;
    }

    /// <summary>
    /// Hex colour with no '#': "RRGGBB" (opaque) or "RRGGBBAA". Anything else gives white.
    /// </summary>
    public static Color parseColor(string hex) {
        return parseColor(hex, Color.white);
    }

    public static Color parseColor(string hex, Color fallback) {
        if (hex == null || (hex.Length != 6 && hex.Length != 8)) return fallback;
        float[] channels = new float[] { 0, 0, 0, 1 };
        for (int i = 0; i < hex.Length / 2; i++) {
            int value;
            if (!int.TryParse(hex.Substring(i * 2, 2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value)) {
                return fallback;
            }
            channels[i] = value / 255f;
        }
        return new Color(channels[0], channels[1], channels[2], channels[3]);
    }

    /// <summary>
    /// The sign of x: -1 below zero, otherwise 1 (zero counts as positive).
    /// </summary>
    public static float laydau(float x) {
        return x < 0 ? -1 : 1;
    }

    /// <summary>
    /// Direction of v in degrees, counter-clockwise from the x axis (-180..180).
    /// </summary>
    public static float vector2ToAngle(Vector2 v) {
        return Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;
    }

    /// <summary>
    /// A rotation about z that turns the x axis towards v, plus offset degrees.
    /// </summary>
    public static Quaternion vector2toQuaternion(Vector2 v, float offset) {
        return Quaternion.Euler(0, 0, vector2ToAngle(v) + offset);
    }
}
