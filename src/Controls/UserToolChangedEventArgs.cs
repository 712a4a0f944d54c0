/*
 * Event data carrying the user tool that was active before a change and the one that replaced it.
 */
using System;

namespace TALLENEX.Applications.Cam.Controls
{
	public class UserToolChangedEventArgs : EventArgs
	{
		public UserToolChangedEventArgs(UserTool prevUserTool, UserTool newUserTool)
		{
			PrevUserTool = prevUserTool;
			NewUserTool = newUserTool;
		}

		public UserTool PrevUserTool { get; set; }
		public UserTool NewUserTool { get; set; }
	}
}
