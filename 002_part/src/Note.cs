/*
 * Holds only an editable text string and has no behaviour of its own.
 */
using UnityEngine;

public class Note : MonoBehaviour {
    public string text = "Type your note here";

}
