/*
 * Orders dfControls that follow world objects by their distance from the camera. Each registered
 * dfFollowObject gets a record in a static shared list, and every frame the single host's Update
 * re-sorts the records so the farthest gets the lowest ZOrder. Register creates the host on demand
 * during play.
 */
using System;
using UnityEngine;

public class dfFollowObjectSorter : MonoBehaviour
{
	private static dfFollowObjectSorter _instance;

	private static dfList<FollowSortRecord> list = new dfList<FollowSortRecord>();

	public static dfFollowObjectSorter Instance
	{
		get
		{
			lock (typeof(dfFollowObjectSorter))
			{
				// A host is created only in play mode; otherwise null is returned. Creating a host
				// clears the static list so older records do not carry over.
				if (_instance == null && Application.isPlaying)
				{
					GameObject gameObject = new GameObject("Follow Object Sorter");
					_instance = gameObject.AddComponent<dfFollowObjectSorter>();
					dfFollowObjectSorter.list.Clear();
				}
				return _instance;
			}
		}
	}

	public static void Register(dfFollowObject follow)
	{
		if (Application.isPlaying)
		{
			dfFollowObjectSorter.Instance.register(follow);
		}
	}

	public static void Unregister(dfFollowObject follow)
	{
		for (int i = 0; i < dfFollowObjectSorter.list.Count; i++)
		{
			if (dfFollowObjectSorter.list[i].follow == follow)
			{
				dfFollowObjectSorter.list.RemoveAt(i);
				break;
			}
		}
	}

	public void Update()
	{
		// Ends as the smallest ZOrder in the list, and sorted records are numbered up from it, so
		// ZOrders 5, 9 and 7 become 5, 6 and 7 in distance order.
		int num = 2147483647;
		for (int i = 0; i < dfFollowObjectSorter.list.Count; i++)
		{
			dfFollowObjectSorter.FollowSortRecord followSortRecord = dfFollowObjectSorter.list[i];
			followSortRecord.distance = this.getDistance(followSortRecord.follow);
			if (followSortRecord.control.ZOrder < num)
			{
				num = followSortRecord.control.ZOrder;
			}
		}
		dfFollowObjectSorter.list.Sort();
		for (int j = 0; j < dfFollowObjectSorter.list.Count; j++)
		{
			dfControl control = dfFollowObjectSorter.list[j].control;
			control.ZOrder = num++;
		}
	}

	private void register(dfFollowObject follow)
	{
		for (int i = 0; i < dfFollowObjectSorter.list.Count; i++)
		{
			if (dfFollowObjectSorter.list[i].follow == follow)
			{
				// A follow object already in the list is not added twice.
				return;
			}
		}
		dfFollowObjectSorter.list.Add(new dfFollowObjectSorter.FollowSortRecord(follow));
	}

	private float getDistance(dfFollowObject follow)
	{
		return (follow.mainCamera.transform.position - follow.attach.transform.position).sqrMagnitude;
	}

	private class FollowSortRecord : IComparable<dfFollowObjectSorter.FollowSortRecord>
	{
		public float distance;

		public dfFollowObject follow;

		public dfControl control;

		public FollowSortRecord(dfFollowObject follow)
		{
			this.follow = follow;
            this.control = follow.GetComponent<dfControl>();
		}

		public int CompareTo(dfFollowObjectSorter.FollowSortRecord other)
		{
			// The arguments are reversed, so Sort puts the farthest record first and it receives
			// the lowest ZOrder.
			return other.distance.CompareTo(this.distance);
		}
	}
}
