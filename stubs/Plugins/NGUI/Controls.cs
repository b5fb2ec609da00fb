// Stands in for the NGUI interface library: event listener, popup list, slider, input and camera.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public delegate void BoolDelegate(GameObject go, bool state);

    public VoidDelegate onClick;
    public BoolDelegate onPress;

    private void OnClick()
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }

    private void OnPress(bool isPressed)
    {
        if (onPress != null)
        {
            onPress(gameObject, isPressed);
        }
    }
}

public class UIPopupList : MonoBehaviour
{
    public List<string> items = new List<string>();
    public GameObject eventReceiver;
    public string functionName = "OnSelectionChange";

    private string mSelection;

    // A new selection is sent to the receiver's functionName with the selection as its argument.
    public string selection
    {
        get { return mSelection; }
        set
        {
            if (mSelection == value)
            {
                return;
            }
            mSelection = value;
            if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
            {
                eventReceiver.SendMessage(functionName, mSelection, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}

public class UISlider : MonoBehaviour
{
    public int numberOfSteps;
    public GameObject eventReceiver;
    public string functionName = "OnSliderChange";

    private float mValue;

    // Kept within 0..1 and, with more than one step, snapped to the nearest step; a change is sent
    // to the receiver's functionName with the new value.
    public float sliderValue
    {
        get { return mValue; }
        set
        {
            float v = value < 0f ? 0f : (value > 1f ? 1f : value);
            if (numberOfSteps > 1)
            {
                v = (float)Math.Round(v * (numberOfSteps - 1)) / (numberOfSteps - 1);
            }
            if (v == mValue)
            {
                return;
            }
            mValue = v;
            if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
            {
                eventReceiver.SendMessage(functionName, mValue, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}

public class UIInput : MonoBehaviour
{
    public string text = string.Empty;
}

public class UICamera : MonoBehaviour
{
    // True while a text input holds the keyboard.
    public static bool inputHasFocus;
}
