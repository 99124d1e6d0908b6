/*
 * Handles ASP.NET application events. It records when the application started. On each
 * authentication step it builds a new log writer and user configuration. On an unhandled error it
 * writes the message, the request URL and the stack trace to that log. All of this state goes
 * through Globals and Config members, so Application_Error depends on
 * Application_AuthenticateRequest having already assigned Globals._LogXml.
 */
namespace Melrilin.WebApp.skyNews
{
    using System;
    using System.ComponentModel;
    using System.Web;
    using System.Web.SessionState;
    using Melrilin.LogProvider;
    using Melrilin.Strings;
    using Melrilin.WebApp.Utility;
    using System.Text;

    public class Global : HttpApplication
    {
        private System.ComponentModel.IContainer components = null;

        public Global()
        {
            InitializeComponent();
        }	
		
        #region Web 窗体设计器生成的代码

        private void InitializeComponent()
        {    
            this.components = new System.ComponentModel.Container();
        }
        #endregion

        protected void Application_Start(Object sender, EventArgs e)
        {
            Globals.ApplicationStartTime = DateTime.Now;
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

        /// <summary>
        /// Runs for every request: it resets Config.dtStartTime and assigns new objects to
        /// Globals._LogXml and Globals._userConfig, replacing whatever the previous request left
        /// there.
        /// </summary>
        protected void Application_AuthenticateRequest(Object sender, EventArgs e)
        {
            Config.dtStartTime = DateTime.Now;

            LogXml l = new LogXml();
            l.IsEnabled = Globals.EnableLog;
            l.CreateLog();
            Globals._LogXml = l;

            Globals._userConfig = new userConfig();
        }

        protected void Application_Error(Object sender, EventArgs e)
        {
            Exception currentErr = Server.GetLastError();
            // Only one level of InnerException is unwrapped, which is where a page's own exception
            // sits when it reaches here wrapped by HttpUnhandledException.
            if (currentErr.InnerException != null)
            {
                currentErr = currentErr.InnerException;
            }

            string ErrTitle = currentErr.Message;

            StringBuilder ErrInfo = new StringBuilder();
            // The raw URL and the stack trace both pass through Function.strEncode before being
            // placed inside the <p> markup of the log entry.
            ErrInfo.AppendFormat("<p>ErrorUrl: {0}</p>", Function.strEncode(Request.RawUrl));
            ErrInfo.AppendFormat("<p>STACK TRACE:<br>{0}</p>", Function.strEncode(currentErr.StackTrace));

            LogXml theLog = Globals._LogXml;
            // CreateLog is called again on the shared logger before writing the entry.
            theLog.CreateLog();
            theLog.Write(ErrTitle,ErrInfo.ToString(),Request.UserHostAddress,"SYSTEM",LogType.Error);
        }

        protected void Session_End(Object sender, EventArgs e)
        {
        }
             
        protected void Application_End(Object sender, EventArgs e)
        {

        }
    }
}
