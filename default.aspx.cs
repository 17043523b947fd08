/*
 * Home page that, on first load, fills the period list with three fixed choices and puts focus in
 * the user ID box. On every postback it writes the entered user ID and the hidden field value into
 * the response.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Profile;
using System.Web.SessionState;

public class _Default : System.Web.UI.Page, IRequiresSessionState
{
    #region Controls

    protected Label lblUserID;
    protected HtmlInputText txtUserID;
    protected Label lblPassword;
    protected HtmlInputPassword txtUserPW;
    protected Label lblPeriod;
    protected DropDownList ddlPeriod;
    protected HtmlInputButton btnLogin;
    protected HtmlInputButton btnScan;
    protected HiddenField hidUserFP;

    #endregion

    #region Properties
    
    protected new DefaultProfile Profile
    {
        get { return (DefaultProfile)this.Context.Profile; }
    }

    protected new HttpApplication ApplicationInstance
    {
        get { return this.Context.ApplicationInstance; }
    }

    #endregion
        
    #region Page Event Handlers
    
    protected void Page_Load(object sender, EventArgs e)
    {
        // Items are added only on the first load; on postback, view state restores them, and
        // adding them again would duplicate each choice.
        if (!IsPostBack)
        { 
            // Add Period to DropDownList
            ListItem item;
            
            // Display always
            item = new ListItem("This Week", "TW");
            ddlPeriod.Items.Add(item);
            
            item = new ListItem("This Month", "TM");
            ddlPeriod.Items.Add(item);

            item = new ListItem("Last Month", "LM");
            ddlPeriod.Items.Add(item);

            txtUserID.Focus();
        }
        else
        {
            // Every postback runs User_Login, whichever control posted the form.
            User_Login();
        }
    }

    protected void User_Login()
    {
        // Both values are HTML-encoded and written above the page markup, each followed by a pipe;
        // for example, user ab with hidden value xyz gives ab|xyz|.
        Response.Write(HttpUtility.HtmlEncode(txtUserID.Value) + "|" + HttpUtility.HtmlEncode(hidUserFP.Value) + "|");
    }  

    #endregion
}
