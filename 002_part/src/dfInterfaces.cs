/*
 * Contracts for df components: input sources (axis, button, touch, and a keyboard and mouse
 * adapter), control hosting, multi-part rendering, virtual scrolling tiles, data binding,
 * observable values, pooling and font refresh.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public interface IAxis {
	float AxisValue { get; }
}

public interface IButton {
	bool ButtonValue { get; }
}

public interface IDFControlHost {
	/// <summary>
	/// A child can be added by type parameter or by Type, each returning the new control, or passed
	/// in as an existing control. AddPrefab takes a GameObject and returns a dfControl.
	/// </summary>
	T AddControl<T>() where T : dfControl;
	dfControl AddControl(Type controlType);
	void AddControl(dfControl child);
	dfControl AddPrefab(GameObject prefab);
}

public interface IDFMultiRender {
	dfList<dfRenderData> RenderMultiple();
}

/// <summary>
/// Touch data is read through TouchCount, the Touches list, or GetTouch by index. Update is part of
/// the contract alongside them.
/// </summary>
public interface IDFTouchInputSource {
	int TouchCount { get; }
	IList<dfTouchInfo> Touches { get; }
	void Update();
	dfTouchInfo GetTouch(int index);
}

public interface IDFVirtualScrollingTile {
	int VirtualScrollItemIndex { get; set; }
	void OnScrollPanelItemVirtualize(object backingListItem);
	dfPanel GetDfPanel();
}

public interface IDataBindingComponent {
	bool IsBound { get; }
	void Bind();
	void Unbind();
}

public interface IInputAdapter {
	bool GetKeyDown(KeyCode key);
	bool GetKeyUp(KeyCode key);
	float GetAxis(string axisName);
	Vector2 GetMousePosition();
	bool GetMouseButton(int button);
	bool GetMouseButtonDown(int button);
	bool GetMouseButtonUp(int button);
}

public interface IObservableValue {
	object Value { get; }
	bool HasChanged { get; }
}

public interface IPoolable {
	void Release();
}

public interface IRendersText {
	void UpdateFontInfo();
}
