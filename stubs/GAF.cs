// Stand-in for GAF, the movie-clip player (not served by any registry here). Nothing is drawn: a
// clip keeps its current frame, advances it at the target frame rate with Time.deltaTime while
// playing, wraps when it loops and otherwise stops at the sequence's end and raises on_stop_play.
using System;
using UnityEngine;

namespace GAF.Core
{
	public enum GAFWrapMode
	{
		Once,
		Loop
	}

	public interface IGAFMovieClip
	{
		void gotoAndPlay(uint frameNumber);
		void gotoAndStop(uint frameNumber);
		uint getCurrentFrameNumber();
	}

	[Serializable]
	public class GAFSequence
	{
		public uint startFrame;
		public uint endFrame;
	}

	[Serializable]
	public class GAFSettings
	{
		public uint targetFPS = 30;
		public GAFWrapMode wrapMode = GAFWrapMode.Loop;
	}

	public class GAFMovieClip : MonoBehaviour, IGAFMovieClip
	{
		public GAFSequence currentSequence = new GAFSequence();
		public GAFSettings settings = new GAFSettings();
		public Action<IGAFMovieClip> on_stop_play;

		uint frame;
		bool playing;
		float elapsed;

		public GAFWrapMode getAnimationWrapMode()
		{
			return settings.wrapMode;
		}

		public void gotoAndPlay(uint frameNumber)
		{
			frame = frameNumber;
			elapsed = 0f;
			playing = true;
		}

		public void gotoAndStop(uint frameNumber)
		{
			frame = frameNumber;
			playing = false;
		}

		public uint getCurrentFrameNumber()
		{
			return frame;
		}

		void Update()
		{
			elapsed += playing ? Time.deltaTime : 0f;
			float frameTime = 1f / settings.targetFPS;
			while (playing && elapsed >= frameTime)
			{
				elapsed -= frameTime;
				if (frame < currentSequence.endFrame)
				{
					frame++;
				}
				else if (getAnimationWrapMode() == GAFWrapMode.Loop)
				{
					frame = currentSequence.startFrame;
				}
				else
				{
					playing = false;
					if (on_stop_play != null)
					{
						on_stop_play(this);
					}
				}
			}
		}
	}
}
