/*
 * Inspector property attribute that only stores a text string given at construction.
 */
using UnityEngine;

public class CustomLabelAttribute : PropertyAttribute {

    public string text = "";

    public CustomLabelAttribute(string text) {
        this.text = text;
    }
}
