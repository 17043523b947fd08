/*
 * Registration page that runs its setup on the first request, or whenever either registration
 * session value is missing. There it sends the user to the login page when Encryption.CheckCPU
 * returns true, and otherwise fills the serial number, user and organisation from Encryption and
 * stores the last two in session. Submitting joins the three product ID boxes into one upper-case,
 * dash-separated ID and passes it with the activation key to Encryption.WriteCPU, moving to the
 * home page on success. Requesting a key calls a web service and shows one of two messages. All
 * message wording comes from hidden fields, so the markup supplies the text.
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

// Registration

/// <summary>
/// Registration page for the system.
/// </summary>
public class Register : System.Web.UI.Page, IRequiresSessionState
{
    #region Controls

    protected Literal ltrRegister;
    protected Label lblSerialNo;
    protected Label txtSerialNo;
    protected Label lblPID;
    protected TextBox txtPID_1;
    protected TextBox txtPID_2;
    protected TextBox txtPID_3;
    protected Label lblActivation_Key;
    protected TextBox txtActivation_Key;
    protected Label lblRegisterTo;
    protected TextBox txtUser;
    protected Label lblOrganisation;
    protected TextBox txtOrganisation;
    protected Label lblEmail;
    protected TextBox txtEmail;
    protected LinkButton btnRequest;
    protected Button btnSubmit;
    protected Literal ltrException;
    protected Literal ltrMessage;
    protected HtmlTable tbl;
    /// <summary>
    /// Hidden fields that hold message texts; the handlers copy them into the literals.
    /// </summary>
    protected HiddenField errNoRegister;
    protected HiddenField errNoPID;
    protected HiddenField errNoKey;
    protected HiddenField errEmail;
    protected HiddenField ltrKeyGranted;
    protected HiddenField ltrKeyDenied;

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

    #region Page Events handler

    protected void Page_Load(object sender, EventArgs e)
    {
        // Cleared on every request so an error from an earlier postback does not stay on screen.
        ltrException.Text = string.Empty;
        // The setup also runs on a postback when either session value is gone, for example after
        // the session expires; it then overwrites whatever the user typed into the user and
        // organisation boxes.
        if ((!IsPostBack) || (Session["RegisterUser"] == null || Session["Organisation"] == null))
        {
            // Check CPU
            if (Encryption.CheckCPU())
            { 
                // Response.Redirect ends the request here, so the fields below are filled only
                // when CheckCPU returns false.
                Response.Redirect("~\\aspx\\Login.aspx");    
            }
            txtSerialNo.Text        = Encryption.Serial_No;
            txtUser.Text            = Encryption.RegisteredUser;
            txtOrganisation.Text    = Encryption.Orginization;

            Session["RegisterUser"]    = Encryption.RegisteredUser;
            Session["Organisation"]     = Encryption.Orginization;
        }
    }

    #endregion

    #region Event Handling

    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        // Example: boxes ab1, cd2 and ef3 give AB1-CD2-EF3; the key is upper-cased too, so
        // lower-case entry produces the same strings.
        string strPID = txtPID_1.Text.ToUpper() + "-" + txtPID_2.Text.ToUpper() + "-" + txtPID_3.Text.ToUpper();
        if (Encryption.WriteCPU(strPID, txtActivation_Key.Text.ToUpper()))
            Response.Redirect("~\\default.aspx");    
        else
            ltrException.Text = errNoRegister.Value;
    }

    protected void btnOnline_Click(object sender, EventArgs e)
    {
        string PID = string.Empty;
        
        TempTCMSv2Service.TCMSv2Service tcms = new TempTCMSv2Service.TCMSv2Service();
        if (!PID.Equals(string.Empty))
        {
            tcms.Dispose();
            string Application = "TCMSv2 Viewer";
            string HardDiskNo = string.Empty;
            string SerialNo = txtSerialNo.Text;
            string ProductCode = string.Empty;
            string User = txtUser.Text;
            string Organisation = txtOrganisation.Text;
                            
            // Concatenate all the values
            string[] strValues  = { PID, "|", Application, "|", HardDiskNo, "|", SerialNo, "|", ProductCode, "|", User, "|", Organisation };
            // Joins the fields with pipes in fixed order, so empty fields keep their position; for
            // example, an empty HardDiskNo shows as two adjacent pipes.
            string Container    = string.Concat(strValues);
            
            // Encrypt Values
            string Encode_QueryStr = Encryption.Encrypt(Container);
            
            // Pass-in
            string uri = "http://localhost/registeronline/default.aspx?id=" + Encode_QueryStr;
            
            Response.Redirect(uri); 
        }
    }
    protected void btnRequest_Click(object sender, EventArgs e)
    { 
        string Application = "TCMSv2 Viewer";
        string HardDiskNo = string.Empty;
        string SerialNo = txtSerialNo.Text;
        string ProductCode = string.Empty;
        string User = txtUser.Text;
        string Organisation = txtOrganisation.Text;
        string Email = txtEmail.Text;
       
        bool ret = false;

        TempTCMSv2Service.TCMSv2Service tcms = new TempTCMSv2Service.TCMSv2Service();
        // Any exception from the service call is swallowed and leaves ret false, so a failed call
        // shows the denied message.
        try
        {
            ret = tcms.SendActivationKey(Application, HardDiskNo, SerialNo, User, Organisation, Email);
        }
        catch
        {
        }
        tcms.Dispose();

        // The request link is hidden after one attempt, whatever the outcome.
        btnRequest.Visible = false;

        // Success text goes to ltrMessage and failure text to ltrException, so each keeps its own
        // place on the page.
        if (ret)
        {
            ltrMessage.Text = ltrKeyGranted.Value;
        }
        else
        {
            ltrException.Text = ltrKeyDenied.Value; 
        }
    }

    #endregion
}
