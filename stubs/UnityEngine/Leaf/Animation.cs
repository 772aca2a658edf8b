// Stand-in for Unity's Animation and AnimationState (not Unity): Play records the clip, nothing plays.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationState
	{
		public float time;
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public bool isPlaying;
		public string lastPlayed;

		public AnimationState this[string name]
		{
			get
			{
				if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState();
				return s;
			}
		}

		public bool Play(string animation)
		{
			lastPlayed = animation;
			this[animation].time = 0;
			return true;
		}
	}
}
