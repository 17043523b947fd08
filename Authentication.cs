using System.Web;
using System.Web.Security;

/// <summary>
/// Signs users in and out of the system.
/// </summary>
public class Authentication
{
    /// <summary>
    /// Ends the Forms sign-in and the user's session.
    /// </summary>
    public void AuthenticateSignOut()
    {
        FormsAuthentication.SignOut();
        HttpContext.Current.Session.Abandon();
    }
}
