/*
 * Camera helpers. GetScreenRect gives the world rectangle seen by the main orthographic camera,
 * and PercentByAspectCamera maps the current screen size or aspect to a fixed number. The last
 * three methods convert between RectTransform sizes, screen-space heights and pixel heights.
 */
using UnityEngine;

public static class CameraTools
{
    public static Rect GetScreenRect()
    {
        Camera camera = Camera.main;
        // orthographicSize is half the visible height. A size of 5 at aspect 0.5625 gives 10 by
        // 5.625 units, with the rect's corner at the camera position minus (2.8125, 5).
        float height = 2f * camera.orthographicSize;
        float width = height * camera.aspect;
        return new Rect(camera.transform.position.x - (width / 2),
                        camera.transform.position.y - (height / 2),
                        width,
                        height);
    }

    public static float PercentByAspectCamera()
    {
        Camera camera = Camera.main;

        // Exact pixel resolutions are checked first, so 480x800 returns 33 even though its aspect
        // of 0.6 would otherwise give 20. Sizes with no exact match fall through to the aspect
        // groups and finally to 22.
        if (Screen.width == 320 && Screen.height == 480)
        {
            return 35;
        }
        else if (Screen.width == 480 && Screen.height == 800)
        {
            return 33;
        }
        else if (Screen.width == 480 && Screen.height == 854)
        {
            return 30;
        }
        else if (Screen.width == 600 && Screen.height == 1024)
        {
            return 25;
        }
        else if (Screen.width == 800 && Screen.height == 1280)
        {
            return 17;
        }
        else if (Mathf.Approximately(camera.aspect, 0.6f) || Mathf.Approximately(camera.aspect, 0.625f) || Mathf.Approximately(camera.aspect, 0.6666667f) || Mathf.Approximately(camera.aspect, 0.5555556f) || Mathf.Approximately(camera.aspect, 0.5859375f))
        {
            return 20;
        }
        else if (Mathf.Approximately(camera.aspect, 0.5633803f) || Mathf.Approximately(camera.aspect, 0.5625f))
        {
            return 23;
        }
        else if (Mathf.Approximately(camera.aspect, 0.75f))
        {
            return 15;
        }
        else {
            return 22;
        }
        
    }

    public static Vector2 RectTransformToScreenSpace(RectTransform transform)
    {
        return Vector2.Scale(transform.rect.size, transform.lossyScale);
    }

    /// <summary>
    /// Scales by the ratio of pixel height to screenSpaceHeight: a value of 2 with a height of 10
    /// on a 1920-pixel screen gives 384. FromPixelHeightToScreenSpace reverses it.
    /// </summary>
    public static float FromScreenSpaceToPixelHeight(float value, float screenSpaceHeight)
    {
        return value * Screen.height / screenSpaceHeight;
    }

    public static float FromPixelHeightToScreenSpace(float value, float screenSpaceHeight)
    {
        return value * screenSpaceHeight / Screen.height;
    }
}
