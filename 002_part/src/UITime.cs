using UnityEngine;
using System;

public class UITime : MonoBehaviour {
    LevelInfo info;
    dfLabel label;

	// Use this for initialization
	void Start ()
    {
        info = LevelManager.Instance.LevelInfo;
        label = GetComponent<dfLabel>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        TimeSpan time = info.levelWatch.Elapsed;
        // Whole minutes are unbounded and seconds are padded, so 125 seconds shows as 2:05.
        string text = string.Format("{0}:{1:00}", (int)time.TotalMinutes, time.Seconds);
        label.Text = text;
	}
}
