/*
 * Creates tooltips under the canvas holding this component and places them beside a target UI
 * element. Start sets the static instance and records the canvas size in world units, so
 * AddTooltip depends on Start having run. AddTooltip wraps the text word by word to the canvas
 * width, moves the tooltip above the target or slightly down when there is no room above, and
 * clamps it horizontally inside the screen padding.
 */
using UnityEngine;
using UnityEngine.UI;

public class TooltipController : IxdeniaBehaviour
{
    private static float SCREEN_PADDING = 20f;
    private static float BUTTON_PADDING = 20f;
    public GameObject tooltipPrefab;
    public static TooltipController instance;

    float canvasHeight;
    float canvasWidth;

    void Start()
    {
        instance = this;

        Vector3[] corners = new Vector3[4];
        RectTransform rectTransform = GetComponent<RectTransform>();
        rectTransform.GetWorldCorners(corners);   
        // Corner 0 is bottom-left, 1 top-left, 2 top-right, so these differences give height and
        // width.
        canvasHeight = corners[1].y - corners[0].y;
        canvasWidth = corners[2].x - corners[0].x;

    }

    public static void AddTooltip(string text, bool wrap, GameObject parent)
    {
        GameObject tooltip = Instantiate(instance.tooltipPrefab, instance.transform);
        tooltip.GetComponent<RectTransform>().position = getCenter(parent.GetComponent<RectTransform>());
        string[] words = text.Split(' ');
        string newText = string.Empty;
        // Each word is tried appended to the text built so far, and the canvas is forced to update
        // so the measured width reflects it. Example: on a 400-wide canvas the limit is 400 - 2 *
        // 20 = 360, and a word that pushes the width to 360 or more starts a new line.
        foreach (string word in words)
        {
            tooltip.GetComponentInChildren<Text>().text = (newText + " " + word).Trim();
            Canvas.ForceUpdateCanvases();
            if (getWidth(tooltip.GetComponent<RectTransform>()) < instance.canvasWidth - SCREEN_PADDING * 2)
            {
                newText += " " + word;
            } else
            {
                newText += "\n" + word;
            }
            newText = newText.Trim();
        }
        tooltip.GetComponentInChildren<Text>().text = newText;

        Canvas.ForceUpdateCanvases();

        Vector3[] corners = new Vector3[4];
        RectTransform rectTransform = tooltip.GetComponent<RectTransform>();
        rectTransform.GetWorldCorners(corners);
        float abstandy = corners[1].y - corners[0].y;
        float abstandx = corners[2].x - corners[0].x;
        
        // Example: canvas height 600, tooltip height 100, target center y 500; 500 + 100 + 20 =
        // 620 exceeds 580, so the tooltip shifts 20 down instead of moving up.
        if (tooltip.GetComponent<RectTransform>().position.y + abstandy + BUTTON_PADDING > instance.canvasHeight - SCREEN_PADDING)
        {
            tooltip.GetComponent<RectTransform>().position = tooltip.GetComponent<RectTransform>().position - new Vector3(0, BUTTON_PADDING, 0);

        }
        else
        {
            tooltip.GetComponent<RectTransform>().position = tooltip.GetComponent<RectTransform>().position + new Vector3(0, abstandy + BUTTON_PADDING, 0);

        }

        // Left clamp. Example: width 200 at x 90 gives 90 - 100 - 20 < 0, so x becomes 20 + 100 =
        // 120. Z is reset to 0.
        if (tooltip.GetComponent<RectTransform>().position.x - abstandx / 2f - BUTTON_PADDING < 0f)
        {
            tooltip.GetComponent<RectTransform>().position = new Vector3(SCREEN_PADDING + abstandx / 2f, tooltip.GetComponent<RectTransform>().position.y, 0);
        }
        // Right clamp runs after the left one, so it wins when the tooltip is too wide for both.
        // Example: canvas 400, width 200, x 350 gives 470 > 400, so x becomes 400 - 20 - 100 =
        // 280.
        if (tooltip.GetComponent<RectTransform>().position.x + abstandx / 2f + SCREEN_PADDING> instance.canvasWidth)
        {
            tooltip.GetComponent<RectTransform>().position = new Vector3(instance.canvasWidth - SCREEN_PADDING - abstandx / 2f, tooltip.GetComponent<RectTransform>().position.y, 0);
        }
        
    }

    private static float getWidth(RectTransform rt)
    {
        Vector3[] corners = new Vector3[4];
        rt.GetWorldCorners(corners);
        return corners[2].x - corners[0].x;
    }

    /// <summary>
    /// Midpoint of the bottom-left and top-right corners, with z set to 0.
    /// </summary>
    private static Vector3 getCenter(RectTransform rt)
    {
        Vector3[] corners = new Vector3[4];
        rt.GetWorldCorners(corners);

        return new Vector3((corners[2].x + corners[0].x)/2f, (corners[1].y + corners[0].y) / 2f, 0);

    }

}
