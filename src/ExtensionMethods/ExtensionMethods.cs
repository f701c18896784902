/*
 * Unity helper extensions that destroy a transform's child objects, intersect two integer ranges,
 * convert between Unix seconds and local DateTime, and set a layer on a whole object tree.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace ExtensionMethods
{
	public static class TransformEx
	{
		//Clear the transform
		public static Transform Clear ( this Transform transform ){
			foreach ( Transform transChild in transform )
				UnityEngine.Object.Destroy( transChild.gameObject );
			return transform;
		}

	}

	public static class Vector2Ex
	{
		/// <summary>
		/// Each vector holds a start in x and an exclusive end in y, and the result is the start
		/// and length of the overlap: (2,10) and (5,8) give (5,3); ranges that do not overlap give
		/// a length of zero or less.
		/// </summary>
		public static Vector2 IntersectionRange( this Vector2 vec, Vector2 otherVec){
			int min = (int)Mathf.Max (vec.x, otherVec.x);
			int length = (int)Mathf.Min (vec.y - 1, otherVec.y - 1) - min + 1;
			return new Vector2 (min, length);
		}
	}

	public static class DateTimeEx{
		public static DateTime DateTimeFromUnixTime(int timestamp){
			DateTime running = new DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
			running = running.AddSeconds(timestamp).ToLocalTime();
			return running;
		}
		public static int UnixTimeFromDateTime(DateTime dateTime){
			// The epoch is converted to local time, so dateTime is read as a local time.
			DateTime localTime = new DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc).ToLocalTime();
			return (int)(dateTime - localTime).TotalSeconds;
		}
	}

	public static class GameObjectEx
	{
		public static void SetLayerRecursively(this GameObject obj, int newLayer)
		{
			obj.layer = newLayer;

			foreach (Transform child in obj.transform)
			{
				// Recurses depth first, so every descendant gets the layer, not only the direct
				// children.
				SetLayerRecursively(child.gameObject, newLayer);
			}
		}
	}
}
