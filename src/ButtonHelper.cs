/*
 * Sets a UI Button's interactable state and its normal and highlighted tints together, so its look
 * follows whether it can be pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public static class ButtonHelper
{
    public static void MakeButtonEnabled(Button button, bool enabled)
    {
        MakeButtonEnabled(button.gameObject, enabled);
    }

    public static void MakeButtonEnabled(GameObject button, bool enabled)
    {
        Button b = button.GetComponent<Button>();
        // Button.colors returns a struct copy, so the edited block must be assigned back.
        ColorBlock colorBlock = b.colors;

        b.interactable = enabled;
        Color c;
        if (enabled)
        {
            c = new Color(255.0f, 255.0f, 255.0f, 255.0f);
        }
        else
        {
            c = new Color(125.0f, 125.0f, 125.0f, 255.0f);
        }

        colorBlock.normalColor = c;
        colorBlock.highlightedColor = c;

        b.colors = colorBlock;
    }
}
