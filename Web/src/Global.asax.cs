/*
 * Hooks application events: on start it runs the shared configuration setup, and on an unhandled
 * error it writes the server's last error to the system event log as a web-source error. Requests
 * whose current URL contains "#" are not logged. Every other handler is empty.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;

namespace Web
{
	public class Global : System.Web.HttpApplication
	{
		private System.ComponentModel.IContainer components = null;

		public Global()
		{
			InitializeComponent();
		}

		protected void Application_Start(Object sender, EventArgs e)
		{
			SystemFramework.ApplicationConfiguration.OnApplicationStart();
		}
 
		protected void Session_Start(Object sender, EventArgs e)
		{
		}

		protected void Application_BeginRequest(Object sender, EventArgs e)
		{
		}

		protected void Application_EndRequest(Object sender, EventArgs e)
		{
		}

		protected void Application_AuthenticateRequest(Object sender, EventArgs e)
		{
		}

		protected void Application_Error(Object sender, EventArgs e)
		{
			// Returning here leaves the error unrecorded for any URL with a "#" in it.
			if(SystemFramework.SysVariable.CurrentUrl.IndexOf("#")!=-1)
			{
				return;
			}
			SystemFramework.SystemEvent.WriteEvent(SystemFramework.EventLevelCode.Error,SystemFramework.EventSourceCode.Web,Server.GetLastError(),"未知异常");
		}

		protected void Session_End(Object sender, EventArgs e)
		{
		}

		protected void Application_End(Object sender, EventArgs e)
		{
		}

		private void InitializeComponent()
		{    
			this.components = new System.ComponentModel.Container();
		}
	}
}
