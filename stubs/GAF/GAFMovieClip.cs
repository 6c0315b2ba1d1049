// Stand-in for GAF (GAF.Core.GAFMovieClip), a Flash animation player: it draws nothing, but its
// frames advance at the clip's frame rate on unscaled time and loop at the last frame.
using UnityEngine;

namespace GAF.Core
{
	public class GAFMovieClip : MonoBehaviour
	{
		public uint totalFrames = 60;
		public float frameRate = 30;
		bool playing = true;
		float frameTime;

		public uint internalFrameNumber { get; private set; }

		public void play() { playing = true; }
		public void pause() { playing = false; }
		public bool isPlaying() { return playing; }
		public float duration() { return totalFrames / frameRate; }

		public void gotoAndPlay(uint frame)
		{
			internalFrameNumber = frame % totalFrames;
			frameTime = 0;
			playing = true;
		}

		void Update()
		{
			if (!playing) return;
			frameTime += Time.unscaledDeltaTime;
			while (frameTime >= 1f / frameRate) {
				frameTime -= 1f / frameRate;
				internalFrameNumber = (internalFrameNumber + 1) % totalFrames;
			}
		}
	}
}
