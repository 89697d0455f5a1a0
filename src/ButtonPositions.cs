using UnityEngine;

/// <summary>
/// Where each group of buttons sits, blended by the screen's aspect ratio.
/// </summary>
public class ButtonPositions
{
    public enum Type
    {
        MenuMain,
        MenuHeadline,
        MenuSign,
        MenuOptions,
        MenuModes,
        MenuShop,
        SubMenu,
        HudMain
    }

    /// <summary>
    /// x, y pairs (z = 0) for CameraManager's seven aspect-ratio entries (1, 1.25, 1.43, 1.6,
    /// 1.666, 1.777, 2), one row per Type. They follow what each entry's view shows at z = 0 from
    /// the menu camera (x = -21) or the game camera (x = 0.5): the top edge falls from about 13 to
    /// 5 as the screen widens, the centre from 3 to -1, the bottom stays near -7.5 and the half
    /// width is about 10.5 (12.4 at 2). MenuMain and SubMenu sit at the centre (MAIN's children
    /// carry their own x of -21), the headline and the HUD near the top, the sign left of centre,
    /// options in the top right corner, modes and shop in the bottom corners.
    /// </summary>
    private readonly float[][] m_Table =
    {
        new float[] { 0.0f, 3.0f, 0.0f, 1.0f, 0.0f, 0.0f, 0.0f, -0.5f, 0.0f, -1.0f, 0.0f, -1.0f, 0.0f, -1.0f },
        new float[] { -21.0f, 10.5f, -21.0f, 6.3f, -21.0f, 4.5f, -21.0f, 3.3f, -21.0f, 2.8f, -21.0f, 2.2f, -21.0f, 2.4f },
        new float[] { -27.0f, 5.9f, -27.0f, 3.9f, -27.0f, 2.8f, -27.0f, 2.3f, -27.0f, 2.0f, -27.0f, 1.8f, -28.0f, 1.8f },
        new float[] { -12.2f, 11.5f, -12.5f, 7.3f, -12.0f, 5.5f, -11.9f, 4.3f, -11.8f, 3.8f, -11.8f, 3.2f, -10.1f, 3.4f },
        new float[] { -29.3f, -5.5f, -29.0f, -5.5f, -29.5f, -5.5f, -29.6f, -5.5f, -29.7f, -5.5f, -29.7f, -5.5f, -31.4f, -5.5f },
        new float[] { -12.7f, -5.5f, -13.0f, -5.5f, -12.5f, -5.5f, -12.4f, -5.5f, -12.3f, -5.5f, -12.3f, -5.5f, -10.6f, -5.5f },
        new float[] { -21.0f, 3.0f, -21.0f, 1.0f, -21.0f, 0.0f, -21.0f, -0.5f, -21.0f, -1.0f, -21.0f, -1.0f, -21.0f, -1.0f },
        new float[] { 0.5f, 12.0f, 0.5f, 7.8f, 0.5f, 6.0f, 0.5f, 4.8f, 0.5f, 4.3f, 0.5f, 3.7f, 0.5f, 3.9f }
    };

    /// <summary>
    /// The type's position between entries RatioIndex and RatioIndex + 1, by RatioPercent, as
    /// CameraManager.CheckRatio blends its views.
    /// </summary>
    public Vector3 GetPosition(Type type)
    {
        float[] row = m_Table[(int)type];
        int n = Mathf.Clamp(CameraManager.RatioIndex, 0, row.Length / 2 - 2);
        Vector3 from = new Vector3(row[n * 2], row[n * 2 + 1], 0.0f);
        Vector3 to = new Vector3(row[n * 2 + 2], row[n * 2 + 3], 0.0f);
        return Vector3.Lerp(from, to, CameraManager.RatioPercent);
    }
}
