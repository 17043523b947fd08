using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Profile;
using System.Web.SessionState;

/// <summary>
/// Page for user logout.
/// </summary>
public class Logout : System.Web.UI.Page, IRequiresSessionState
{
    #region Controls

    protected Literal ltrLogout;

    #endregion

    #region Properties
    
    protected new DefaultProfile Profile
    {
        // The cast throws InvalidCastException if the configured profile is not a DefaultProfile.
        get { return (DefaultProfile)this.Context.Profile; }
    }

    protected new HttpApplication ApplicationInstance
    {
        get { return this.Context.ApplicationInstance; }
    }

    #endregion
    
    #region Page Events handler
    
    /// <summary>
    /// Perform logging out
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Only an authenticated user is signed out; anonymous requests skip this and are still
        // redirected to the login page.
        if (User.Identity.IsAuthenticated)
        {
            // Step 1: Close user's session
            Authentication auth = new Authentication();
            auth.AuthenticateSignOut();
        }
        // Step 2: Redirect to Login page
        Response.Redirect("~\\aspx\\Login.aspx");
    }

    #endregion
}
