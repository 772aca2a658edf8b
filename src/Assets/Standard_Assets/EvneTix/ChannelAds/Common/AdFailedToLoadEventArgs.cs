/*
 * EventArgs subclass whose only added data is a settable Message string.
 */
using System;

namespace EvneTix {
	namespace ChannelAds {
		namespace Common {
			public class AdFailedToLoadEventArgs : EventArgs {
				public string Message { get; set; }
			}
		}
	}
}
