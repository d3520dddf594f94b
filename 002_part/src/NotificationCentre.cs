using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Posts named notifications to the components that observe the name. A post calls, on each observer, the method
/// of that name (private or public, the most derived declaration) taking nothing or a Notification.
/// Registrations outlive level loads; destroyed observers are skipped and dropped.
/// </summary>
public static class NotificationCentre {
	static Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();
	const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	public static void AddObserver(Component observer, string name) {
		if (observer == null) return;
		List<Component> list;
		if (!observers.TryGetValue(name, out list))
			observers[name] = list = new List<Component>();
		// One registration per observer and name.
		if (!list.Exists(o => ReferenceEquals(o, observer)))
			list.Add(observer);
	}

	public static void PostNotification(Component sender, string name, Dictionary<string, object> data = null) {
		List<Component> list;
		if (!observers.TryGetValue(name, out list)) return;
		var not = new Notification(sender, name, data);
		// Handlers may register, destroy or post, so the list is copied first.
		foreach (var observer in list.ToArray()) {
			if (observer == null) continue;
			var method = FindHandler(observer.GetType(), name);
			if (method != null)
				method.Invoke(observer, BindingFlags.DoNotWrapExceptions, null,
					method.GetParameters().Length == 0 ? null : new object[] { not }, null);
		}
		list.RemoveAll(o => o == null);
	}

	static MethodInfo FindHandler(System.Type type, string name) {
		for (; type != null; type = type.BaseType) {
			foreach (var m in type.GetMethods(flags)) {
				if (m.Name != name) continue;
				var ps = m.GetParameters();
				if (ps.Length == 0 || (ps.Length == 1 && ps[0].ParameterType == typeof(Notification)))
					return m;
			}
		}
		return null;
	}
}
