// Stand-in for TouchScript, the touch gestures library (not served by any registry here). There is
// no touch device: the host plays the device's part by tapping a tap gesture and by beginning,
// moving, ending or cancelling a pan at world points. A gesture hears touches only while it is
// active and enabled and its object's collider, if it has one, is on.
using System;
using UnityEngine;

namespace TouchScript.Gestures
{
	public class Gesture : MonoBehaviour
	{
		public event EventHandler<System.EventArgs> Cancelled;

		protected bool CanBeTouched()
		{
			Collider2D collider = GetComponent<Collider2D>();
			return isActiveAndEnabled && (collider == null || collider.enabled);
		}

		protected void Raise(EventHandler<System.EventArgs> handler)
		{
			if (handler != null)
			{
				handler(this, System.EventArgs.Empty);
			}
		}

		/// <summary>The device's part: the touch was taken away from this gesture.</summary>
		public void Cancel()
		{
			Raise(Cancelled);
		}
	}

	public class TapGesture : Gesture
	{
		public event EventHandler<System.EventArgs> Tapped;

		/// <summary>The device's part: a tap on this object.</summary>
		public void Tap()
		{
			if (CanBeTouched())
			{
				Raise(Tapped);
			}
		}
	}
}

namespace TouchScript.Gestures.Simple
{
	public class SimplePanGesture : Gesture
	{
		bool panning;

		public event EventHandler<System.EventArgs> PanStarted;
		public event EventHandler<System.EventArgs> Panned;
		public event EventHandler<System.EventArgs> PanCompleted;

		public Vector3 WorldTransformCenter { get; private set; }
		public Vector3 PreviousWorldTransformCenter { get; private set; }

		/// <summary>The device's part: a finger goes down at a world point.</summary>
		public void Begin(Vector3 point)
		{
			if (CanBeTouched())
			{
				panning = true;
				PreviousWorldTransformCenter = WorldTransformCenter = point;
				Raise(PanStarted);
			}
		}

		/// <summary>The device's part: the finger moves on to another world point.</summary>
		public void MoveTo(Vector3 point)
		{
			if (panning)
			{
				PreviousWorldTransformCenter = WorldTransformCenter;
				WorldTransformCenter = point;
				Raise(Panned);
			}
		}

		/// <summary>The device's part: the finger is lifted.</summary>
		public void End()
		{
			if (panning)
			{
				panning = false;
				Raise(PanCompleted);
			}
		}
	}
}
