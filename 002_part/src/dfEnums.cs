/*
 * Enumerations for layout, input, markup, drag and drop, gestures and tween states. Those without
 * explicit values number from zero in the order listed. The three marked Flags are bit sets meant
 * to be combined.
 */
using System;

[Flags]
public enum dfAnchorStyle {
	None = 0,
	Top = 1,
	Bottom = 2,
	Left = 4,
	Right = 8,
	/// <summary>
	/// All is Top|Bottom|Left|Right (1+2+4+8 = 15). The centring and proportional values use
	/// separate higher bits, so they can combine with the edges.
	/// </summary>
	All = 15,
	CenterHorizontal = 64,
	CenterVertical = 128,
	Proportional = 256
}

public enum dfClippingMethod {
	Software,
	Shader
}

public enum dfControlOrientation {
	Horizontal,
	Vertical
}

public enum dfDragDropState {
	None,
	Dragging,
	Dropped,
	Denied,
	Cancelled,
	CancelledNoTarget
}

public enum dfFillDirection {
	Horizontal,
	Vertical
}

public enum dfGestureState {
	None,
	Possible,
	Began,
	Changed,
	Ended,
	Cancelled,
	Failed
}

public enum dfIntersectionType {
	None,
	Inside,
	Intersecting
}

/// <summary>
/// The lowercase names follow the CSS display keywords, with hyphenated keywords written in camel
/// case.
/// </summary>
public enum dfMarkupDisplayType {
	inline,
	block,
	listItem,
	inlineBlock,
	table,
	inlineTable,
	tableRowGroup,
	tableHeaderGroup,
	tableFooterGroup,
	tableRow,
	tableColumnGroup,
	tableColumn,
	tableCell,
	tableCaption,
	none,
	inherit
}

public enum dfMarkupTextAlign {
	Left,
	Right,
	Center,
	Justify
}

public enum dfMarkupTextDecoration {
	None,
	Underline,
	Overline,
	LineThrough
}

public enum dfMarkupTokenType {
	Invalid,
	Text,
	Whitespace,
	Newline,
	StartTag,
	EndTag
}

public enum dfMarkupVerticalAlign {
	Baseline,
	Top,
	Middle,
	Bottom,
	None
}

public enum dfMobileKeyboardTrigger {
	Manual,
	ShowOnFocus,
	ShowOnClick
}

[Flags]
public enum dfMouseButtons {
	None = 0,
	Left = 1,
	Right = 2,
	/// <summary>
	/// Buttons combine with OR, so Left and Right held together give 3.
	/// </summary>
	Middle = 4
}

public enum dfPivotPoint {
	TopLeft,
	TopCenter,
	TopRight,
	MiddleLeft,
	MiddleCenter,
	MiddleRight,
	BottomLeft,
	BottomCenter,
	BottomRight
}

public enum dfPlayDirection {
	Forward,
	Reverse
}

public enum dfProgressFillMode {
	Stretch,
	Fill
}

[Flags]
public enum dfSpriteFlip {
	None = 0,
	FlipHorizontal = 1,
	FlipVertical = 2
}

public enum dfTextScaleMode {
	None,
	ControlSize,
	ScreenResolution
}

public enum dfTweenLoopType {
	Once,
	Loop,
	PingPong
}

public enum dfTweenState {
	Stopped,
	Paused,
	Playing,
	Started
}

public enum dfVerticalAlignment {
	Top,
	Middle,
	Bottom
}
