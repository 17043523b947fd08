/*
 * Login page code that, on first load, sends the browser to DataConfig.aspx unless a Data.Config
 * file is in the application root, and otherwise puts focus in the user ID box. Its button
 * handlers write diagnostic text straight into the response. That text covers the entered user ID
 * and hidden field value, an encrypt and decrypt round trip through Encryption, rows from a badge
 * table read over OleDb, and processor, volume and disk details from WMI. The handlers share no
 * state beyond the page controls, so each one works on its own postback.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Profile;
using System.Web.SessionState;
using System.Security.Cryptography;
using System.Data.OleDb;

using System.IO;

using System.Management;

public class Login : System.Web.UI.Page, IRequiresSessionState
{
    #region Controls

    protected Label lblUserID;
    protected TextBox txtUserID;
    protected Label lblPassword;
    protected TextBox txtUserPW;
    protected Button btnLogin;
    protected LinkButton btnFirst;
    protected Button btnDisk;
    /// <summary>
    /// Hidden field whose value btnFirst_Click writes, HTML-encoded, next to the user ID.
    /// </summary>
    protected HiddenField hidUserFP;

    #endregion

    #region Properties
    
    /// <summary>
    /// Hides the inherited Profile member with a typed view; the cast throws InvalidCastException
    /// if the context profile is not a DefaultProfile.
    /// </summary>
    protected new DefaultProfile Profile
    {
        get { return (DefaultProfile)this.Context.Profile; }
    }

    /// <summary>
    /// Hides the inherited member and returns the current context's application object.
    /// </summary>
    protected new HttpApplication ApplicationInstance
    {
        get { return this.Context.ApplicationInstance; }
    }

    #endregion
        
    #region Page Event Handlers
    
    protected void Page_Load(object sender, EventArgs e)
    {
        // Only the first request checks for the config file; postbacks skip the check and go
        // straight to the button handlers.
        if (!IsPostBack)
        {
            // Ensure Data.Config is created
            string configPath = Request.PhysicalApplicationPath + "\\" + "Data.Config";
            if (File.Exists(configPath))
            {
                txtUserID.Focus();
            }
            else
            {
                // Response.Redirect with one argument ends the request, so no code after it runs
                // on this load.
                Response.Redirect("DataConfig.aspx");   // Ensure Data.Config is created
            }
        }
    }

    protected void btnFirst_Click(object sender, EventArgs e)
    {
       // Response.Write output goes out before the rendered page, so it appears above the form;
       // the trailing pipe ends the second field.
       Response.Write("First Time Login: " + HttpUtility.HtmlEncode(txtUserID.Text) + "|" + HttpUtility.HtmlEncode(hidUserFP.Value) + "|");
    }
    
    protected void btnLogin_Click(object sender, EventArgs e)
    {
        Response.Write("Login: " + HttpUtility.HtmlEncode(txtUserID.Text) + "|<br>");
        
        // Round-trips a fixed text and writes both the cipher text and its decryption, so the page
        // shows whether Encrypt and Decrypt agree for the key given here.
        string str1 = Encryption.Encrypt("Hello World !");
        string str2 = Encryption.Decrypt(str1, "DECRYPTION_KEY_PLACEHOLDER");
        
        Response.Write(str1 + "<br>" + str2 + "<br>");

        // Get Data.Config
        string DataSource   = "VFP";
        string Provider     = "VFPOLEDB.1";
        string DBPath       = @"c:\program files\rensabex\tcmsv2\";
        string DBUser       = string.Empty;
        string DBPwd        = string.Empty;
        string SystemVer    = string.Empty;
        
        // Builds the defaults as one pipe-separated record in the layout the loop below splits:
        // field 0 is the source name, field 1 the provider and field 2 the folder.
        string configPath = DataSource + "|" + Provider + "|" + DBPath + "|" + DBUser + "|" + DBPwd + "|" + SystemVer + "|";
        // Provider and DBPath are cleared, so only a matching record from the data file fills
        // them; with no match the connection string gets an empty provider and path.
        Provider = DBPath = string.Empty;
        configPath = string.Empty;
        
        string[] arrData = ResourceData.ReadDataString(configPath);
        // Only the first entry is checked here; the loop stops at the first null entry, so
        // trailing nulls in the array end the scan.
        if (arrData[0] != null)
        {
            for (int i = 0; i < arrData.Length && arrData[i] != null; i++)
            { 
                if (!arrData[i].StartsWith("connectionStrings"))
                { 
                    // Read next line
                    ++i;
                    string[] arrDBPath = arrData[i].Split('|');
                    // Only a record whose first field equals DataSource is used, and a later match
                    // overwrites an earlier one.
                    if (arrDBPath[0].Equals(DataSource))
                    {
                        Provider = arrDBPath[1];
                        DBPath = arrDBPath[2];
                        
                        Response.Write(Provider + "|" + DBPath + "|<br>");
                    }
                }
            }   // End of For
        }   // End of If

        // Test data Connectivity
        OleDbConnection cn = null;
        OleDbDataAdapter sda = null;
        DataSet dsBadge = null;

        // Connection String VFP   
        string ConnStr = string.Format("Provider=" + Provider + ";Data Source=" + DBPath + "badge.dbf" + ";Mode=ReadWrite;");
        
        // An empty or malformed provider makes the constructor or Open throw; the filter catches
        // OleDbException and ArgumentException and writes the message instead of failing the page.
        try
        {
            cn = new OleDbConnection(ConnStr);
            cn.Open();

            // Populate Data
            string strBadge = "SELECT * FROM badge;";
            sda = new OleDbDataAdapter(strBadge, cn);

            dsBadge = new DataSet();
            // Fill loads every row into a table named badge, which the loop reads back by that
            // name; a row without a BadgeNo or BadgeName column makes the indexer throw
            // ArgumentException, which the catch reports.
            sda.Fill(dsBadge, "badge");

            foreach (DataRow drBadgeNo in dsBadge.Tables["badge"].Rows)
                Response.Write(HttpUtility.HtmlEncode(drBadgeNo["BadgeNo"].ToString()) + "," + HttpUtility.HtmlEncode(drBadgeNo["BadgeName"].ToString()) + "<Br>");
        }
        catch (Exception ex) when (ex is OleDbException || ex is ArgumentException)
        {
            Response.Write(HttpUtility.HtmlEncode(ex.Message) + "<br>");
        }
        finally
        {
            // Close Connection
            if (cn != null) { cn.Close(); }
        }
    }

    protected void btnCPU_Click(object sender, EventArgs e)
    {
        string cpuInfo = string.Empty;
        
        ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from Win32_Processor");
        
        // Each processor overwrites cpuInfo, so with several processors only the last one's
        // ProcessorId is shown.
        foreach (ManagementObject mo in searcher.Get())
        {
            cpuInfo = mo.Properties["ProcessorId"].Value.ToString();
        }

        Response.Write("Processor ID:" + cpuInfo + "<br>");
        
        // The first two characters of the physical path give the drive, for example C: from
        // C:\inetpub\site\, which forms the WMI path Win32_LogicalDisk.DeviceId="C:".
        string strDrive = Request.PhysicalApplicationPath.Substring(0, 2);
        
        // get DiskVolume serial number
        ManagementObject disk = new ManagementObject("Win32_LogicalDisk.DeviceId=\"" + strDrive + "\"");
        // Get loads the disk's properties from WMI before they are read below.
        disk.Get();

        string serial = disk.Properties["VolumeSerialNumber"].Value.ToString();
        
        Response.Write("VolumeSerialNumber:" + serial);
        // Walks every property but writes only VolumeSerialNumber, so the serial appears a second
        // time in name,value form.
        foreach (PropertyData prop in disk.Properties)
        {
            if (prop.Name.Equals("VolumeSerialNumber"))
                Response.Write(prop.Name + "," + prop.Value + "<br>");
        }
    }

    // Hard Disk
    protected void btnDisk_Click(object sender, EventArgs e)
    {
        // Repeats the processor and volume lookups, then lists physical drives and media, reusing
        // this one searcher variable for each query.
        ManagementObjectSearcher searcher = null; 

        string cpuInfo = string.Empty;
        
        searcher = new ManagementObjectSearcher("select * from Win32_Processor");
        
        foreach (ManagementObject mo in searcher.Get())
        {
            cpuInfo = mo.Properties["ProcessorId"].Value.ToString();
        }

        Response.Write("Processor ID:" + cpuInfo + "<br>");
        
        string strDrive = Request.PhysicalApplicationPath.Substring(0, 2);
        
        // get DiskVolume serial number
        ManagementObject disk = new ManagementObject("Win32_LogicalDisk.DeviceId=\"" + strDrive + "\"");
        disk.Get();

        string serial = disk.Properties["VolumeSerialNumber"].Value.ToString();
        
        Response.Write("VolumeSerialNumber:" + serial + "<br><br>");
        
        searcher = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive");

        int counter = 0;
        foreach (ManagementObject queryObj in searcher.Get())
        {
            // Drives are numbered from zero; a null property makes ToString throw, and the empty
            // catch then drops the rest of that drive's fields while the counter still advances.
            Response.Write(counter.ToString() + "<br>");
            //Hard disk all properties 
            try {
                Response.Write("Model:" + queryObj["Model"].ToString() + "<br>");             
                Response.Write("Interface:" + queryObj["InterfaceType"].ToString() + "<br>");
                Response.Write("MediaType:" + queryObj["MediaType"].ToString() + "<br>");
                Response.Write("Manufacturer:" + queryObj["Manufacturer"].ToString() + "<br>");
                Response.Write("Name:" + queryObj["Name"].ToString() + "<br>");
                Response.Write("Caption:" + queryObj["Caption"].ToString() + "<br>");
                Response.Write("Description:" + queryObj["Description"].ToString() + "<br>");
            } 
            catch {}
            counter++;
        }
        Response.Write("<br>");

        searcher = new ManagementObjectSearcher("SELECT * FROM Win32_PhysicalMedia");

        // Media entries are numbered from zero again; an entry without a SerialNumber shows only
        // its counter line.
        counter = 0;
        foreach (ManagementObject queryObj in searcher.Get())
        {
            Response.Write(counter.ToString() + "<br>");
            try {
                Response.Write(" SerialNumber" + queryObj["SerialNumber"].ToString() + "<br>");             
            } 
            catch {}
            counter++;
        }
    }

    #endregion
}
