/*
 * Lets a user choose the folder that holds the data files, saves it as a pipe-delimited VFP entry
 * through ResourceData, and then sends the user to the login page. On first load it reads the
 * stored entries and skips lines that start with "connectionStrings". For any other line, the line
 * after it is parsed as the record. If the VFP record's path already contains ft.exe, the page
 * redirects at once. On submit, the path must contain one of three executables before the old VFP
 * entry is replaced.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class DataConfig : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Clears the message from a previous postback so only the current attempt's error can
        // show.
        ltrException.Text = String.Empty;

        if (!IsPostBack)
        {
            txtDataSource.Text = @"c:\program files\rensabex worldwide\tcmsv2\";
           
            string[] arrData = ResourceData.ReadDataString("");

            // A null first element means nothing is stored; a null later in the array ends the
            // scan.
            if (arrData[0] != null)
            {
                for (int i = 0; i < arrData.Length; i++)
                {
                    if (arrData[i] == null) break;
                    if (arrData[i].StartsWith("connectionStrings")) continue;
                    // The pre-increment reads the following line as the record, and the loop's own
                    // increment then steps past it; field 2 is the path, matching the layout
                    // SaveDataSource writes.
                    string[] arrDBPath = arrData[++i].Split('|');
                    if (arrDBPath[0].Equals(DataName))
                    {
                        txtDataSource.Text = arrDBPath[2];

                        if (File.Exists(txtDataSource.Text + "ft.exe"))
                        {
                            Response.Redirect(@"~\aspx\Login.aspx");
                        }
                        break;
                    }
                }
            }

        }
    }
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        SaveDataSource();
    }

    #region VFP DB Information
    private string DataName = "VFP";
    private string DataProvider = "VFPOLEDB.1";
    #endregion

    private void SaveDataSource()
    {
        // Example: "d:\data" becomes "d:\data\", so file names can be appended directly below.
        if (txtDataSource.Text.Length > 0 && !txtDataSource.Text.Substring(txtDataSource.Text.Length - 1, 1).Equals(@"\"))
        {
            txtDataSource.Text += @"\";
        }

        if (!File.Exists(txtDataSource.Text + "ft.exe") &&
            !File.Exists(txtDataSource.Text + "dt.exe") &&
            !File.Exists(txtDataSource.Text + "ip.exe"))
        {
            if (IsPostBack)
            {
                ltrException.Text = errNoData.Value;
            }
            return;
        }

        bool fileExists = File.Exists(Request.PhysicalApplicationPath + "\\Data.Config");

        string strDataSource = txtDataSource.Text;
        string strUserID = String.Empty;
        string strPassword = String.Empty;
        string strExString = String.Empty;

        // Example: a path of "d:\data\" yields "VFP|VFPOLEDB.1|d:\data\||||", with user, password
        // and extra fields left empty.
        string strValues = DataName + "|" +
                            DataProvider + "|" +
                            strDataSource + "|" +
                            strUserID + "|" +
                            strPassword + "|" +
                            strExString + "|";

        // The existing VFP entry is deleted by name before the new line is written.
        ResourceData.DeleteDataString(DataName);
        ResourceData.WriteDataString(strValues);


        // Checked again after the write; the redirect happens only once Data.Config is present in
        // the application root.
        fileExists = File.Exists(Request.PhysicalApplicationPath + "\\Data.Config");

        if (fileExists)
        {
            Response.Redirect(@"~\aspx\Login.aspx");
        }
    }
}
