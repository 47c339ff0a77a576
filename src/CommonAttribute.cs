/*
 * Declares inspector attributes and a small serializable pair type. HorizontalLineAttribute
 * carries a line thickness and padding, InspectorButtonAttribute names a method and sets a button
 * width, and MinMaxSliderAttribute stores a fixed range. The attributes derive from
 * PropertyAttribute, so each is only data that an inspector drawer reads. TwoValueAtttribute holds
 * two serialized values that code can read through First and Second, and its subclasses fix the
 * type to int, Color or RectTransform.
 */
using System;
using UnityEngine;

[System.AttributeUsage(System.AttributeTargets.Field)]
public class HorizontalLineAttribute : PropertyAttribute
{
    /// <summary>
    /// The defaults are read from the mutable static fields when the attribute is constructed, so
    /// changing kDefaultThickness or kDefaultPadding only affects attributes built afterwards.
    /// </summary>
    private int thickness = kDefaultThickness;
    private int padding = kDefaultPadding;

    public int Thickness { get { return thickness; } set { thickness = value; } }
    public int Padding { get { return padding; } set { padding = value; } }

    public static int kDefaultThickness = 2;
    public static int kDefaultPadding = 10;
}

[System.AttributeUsage(System.AttributeTargets.Field)]
public class InspectorButtonAttribute : PropertyAttribute
{
    private float _buttonWidth = kDefaultButtonWidth;
    public readonly string MethodName;
    public float ButtonWidth { get { return _buttonWidth; } set { _buttonWidth = value; } }

    public static float kDefaultButtonWidth = 80;

    public InspectorButtonAttribute(string MethodName)
    {
        this.MethodName = MethodName;
    }
}

[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
public class MinMaxSliderAttribute : PropertyAttribute
{
    public readonly float min;
    public readonly float max;

    /// <summary>
    /// Chains to the two-argument constructor, giving min 0 and max 1.
    /// </summary>
    public MinMaxSliderAttribute() : this(0f, 1f)
    {
        // by default you get a 0:1 slider
    }

    public MinMaxSliderAttribute(float min, float max)
    {
        this.min = min;
        this.max = max;
    }
}

[Serializable]
public class TwoValueAtttribute<Type>
{
    [SerializeField]
    private Type _firstValue;

    [SerializeField]
    private Type _secondValue;

    /// <summary>
    /// There are no setters, so both values can only be filled in by serialization, for example
    /// from the inspector.
    /// </summary>
    public Type First
    {
        get
        {
            return _firstValue;
        }
    }

    public Type Second
    {
        get
        {
            return _secondValue;
        }
    }
}

[Serializable]
public class IntTwoValueAtttribute : TwoValueAtttribute<int>
{
}

[Serializable]
public class ColorTwoValueAtttribute : TwoValueAtttribute<Color>
{
}

[Serializable]
public class RTTwoValueAtttribute : TwoValueAtttribute<RectTransform>
{
}
