/*
 * Serializable per-language font settings, one for NGUI labels and one for TextMesh text, each
 * tagged with a LanguageCode.
 */
using System;
using UnityEngine;

[Serializable]
public struct LocalizationAttributeNGUI
{
    public LanguageCode lang;
    public int size;
    public UIFont fontNGUI;
    public Vector2 spacing;
}

[Serializable]
public struct LocalizationAttributeTextMesh
{
    public LanguageCode lang;
    public float size;
    public Font fontTTF;
    public float lineSpacing;
}
