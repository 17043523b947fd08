/*
 * Drives the running site's pages through the shared Site fixture and checks both their answers
 * and the Data.Config file they leave behind. Folder builds a temporary data folder, with ft.exe
 * if asked and a small badge.dbf written byte by byte in dBASE layout. Configure saves such a
 * folder through DataConfig.aspx after deleting Data.Config, so most tests start from a known
 * configuration. Every test rewrites the same Data.Config, and all of them sit in the one "site"
 * collection, which xUnit does not run in parallel.
 */
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

[Collection("site")]
public class PagesTests
{
    /// <summary>
    /// A folder with none of these files is refused with this text; Folder(true) adds ft.exe so
    /// that the folder is accepted.
    /// </summary>
    private const string NoData = "That folder holds no data (ft.exe, dt.exe or ip.exe).";
    private readonly Site site;

    public PagesTests(Site site) => this.site = site;

    /// <summary>
    /// A new data folder, with ft.exe when asked and a badge.dbf of the records given ('*' first marks a deleted one).
    /// </summary>
    private static string Folder(bool ft, params string[] records)
    {
        string folder = Directory.CreateTempSubdirectory("security-data").FullName;
        if (ft) File.WriteAllText(Path.Combine(folder, "ft.exe"), "");
        if (records.Length == 0) return folder;
        (string Name, int Width)[] fields = { ("BADGENO", 5), ("BADGENAME", 12) };
        // The header is the 32-byte file header, plus one 32-byte descriptor for each field, plus
        // the 0x0D terminator: 32 + 64 + 1 = 97. A record is one deletion-flag byte plus the field
        // widths: 1 + 5 + 12 = 18.
        short header = (short)(32 + 32 * fields.Length + 1), length = (short)(1 + fields.Sum(f => f.Width));
        using BinaryWriter dbf = new BinaryWriter(File.Create(Path.Combine(folder, "badge.dbf")));
        // The file header is version byte 3, three zero date bytes, the record count as a 32-bit
        // int at offset 4, the header length at 8 and the record length at 10, then 20 zero bytes
        // to make 32.
        dbf.Write((byte)3); dbf.Write(new byte[3]); dbf.Write(records.Length); dbf.Write(header); dbf.Write(length); dbf.Write(new byte[20]);
        foreach ((string name, int width) in fields)
        {
            // Each descriptor is the name padded with NULs to 11 bytes, type C, four zero bytes,
            // the width at offset 16 (where Fill reads it) and 15 zero bytes, 32 in all.
            dbf.Write(Encoding.ASCII.GetBytes(name.PadRight(11, '\0') + "C")); dbf.Write(new byte[4]); dbf.Write((byte)width); dbf.Write(new byte[15]);
        }
        dbf.Write((byte)0x0D);
        // A record gets a space as its live flag unless it starts with '*'. So "B001,Ann Lee"
        // becomes " B001 " (the flag plus the 5-byte BADGENO), then "Ann Lee" padded to 12, giving
        // 18 bytes as length says.
        foreach (string[] record in records.Select(r => (r.StartsWith('*') ? r : " " + r).Split(',')))
            dbf.Write(Encoding.ASCII.GetBytes(record[0].PadRight(6) + record[1].PadRight(12)));
        return folder;
    }

    /// <summary>
    /// Deleting Data.Config first makes the post a fresh save; a saved folder is answered with a
    /// redirect to Login.aspx.
    /// </summary>
    private async Task Configure(string folder)
    {
        File.Delete(Site.DataConfig);
        var saved = await site.Post("/aspx/DataConfig.aspx", ("txtDataSource", folder), ("btnSubmit", "Save"));
        Assert.EndsWith("/aspx/Login.aspx", saved.Location);
    }

    /// <summary>
    /// Counts literal occurrences, because the text is escaped before it is matched.
    /// </summary>
    private static int Count(string body, string text) => Regex.Matches(body, Regex.Escape(text)).Count;

    [Fact]
    public async Task RootLoginFormListsPeriodsAndWritesTheLogin()
    {
        string form = (await site.Get("/")).Body;
        Assert.Matches("This Week[\\s\\S]*This Month[\\s\\S]*Last Month", form);
        var login = await site.Post("/default.aspx", ("txtUserID", "ann"), ("txtUserPW", "secret"), ("hidUserFP", "fp1"), ("btnLogin", "Login"));
        Assert.StartsWith("ann|fp1|", login.Body);
        Assert.DoesNotContain("secret", login.Body);
    }

    [Fact]
    public async Task AspxFolderAndLogoutLeadToLoginAndTestServiceOpens()
    {
        Assert.EndsWith("/aspx/Login.aspx", (await site.Get("/aspx/")).Location);
        Assert.EndsWith("/aspx/Login.aspx", (await site.Get("/aspx/Logout.aspx")).Location);
        Assert.Equal(HttpStatusCode.OK, (await site.Get("/aspx/TestService.aspx")).Status);
    }

    [Fact]
    public async Task DataConfigSavesOnlyAFolderWithDataAndThenLeadsToLogin()
    {
        File.Delete(Site.DataConfig);
        Assert.EndsWith("/aspx/DataConfig.aspx", (await site.Get("/aspx/Login.aspx")).Location);
        var refused = await site.Post("/aspx/DataConfig.aspx", ("txtDataSource", Folder(false)), ("btnSubmit", "Save"));
        // The refusal text must appear twice in the page, and nothing may be written to
        // Data.Config.
        Assert.Equal(2, Count(refused.Body, NoData));
        Assert.False(File.Exists(Site.DataConfig));

        string first = Folder(true);
        await Configure(first);
        // The saved entry names the VFPOLEDB.1 provider and the folder with a trailing backslash,
        // followed by empty fields.
        Assert.Contains("VFP|VFPOLEDB.1|" + first + "\\||||", File.ReadAllText(Site.DataConfig));
        Assert.EndsWith("/aspx/Login.aspx", (await site.Get("/aspx/DataConfig.aspx")).Location);
        Assert.Contains("txtUserID", (await site.Get("/aspx/Login.aspx")).Body);

        // The saved folder lost its data: DataConfig asks again, and the new folder replaces the old entry.
        File.Delete(Path.Combine(first, "ft.exe"));
        string second = Folder(true);
        Assert.Contains(first, (await site.Get("/aspx/DataConfig.aspx")).Body);
        await site.Post("/aspx/DataConfig.aspx", ("txtDataSource", second), ("btnSubmit", "Save"));
        string config = File.ReadAllText(Site.DataConfig);
        Assert.Equal(1, Count(config, "VFP|"));
        Assert.Contains(second, config);
    }

    [Fact]
    public async Task LoginWritesTheUserTheRoundTripTheDataSourceAndTheBadges()
    {
        string folder = Folder(true, "B001,Ann Lee", "*B002,Gone", "B003,Bo Tan");
        await Configure(folder);
        string body = (await site.Post("/aspx/Login.aspx", ("txtUserID", "ann"), ("txtUserPW", "secret"), ("btnLogin", "Login"))).Body;
        // The answer must begin with the user, a Base64 string, the greeting, the provider and the
        // folder, then the live badges in file order separated by <Br>. The deleted B002 record
        // must be skipped.
        Assert.Matches("^Login: ann\\|<br>[A-Za-z0-9+/=]+<br>Hello World !<br>VFPOLEDB.1\\|" + Regex.Escape(folder) + "\\\\\\|<br>B001,Ann Lee<Br>B003,Bo Tan<Br>", body);
        Assert.DoesNotContain("Gone", body);
        Assert.DoesNotContain("secret", body);

        // A folder with ft.exe but no badge.dbf must still give a normal page with the greeting.
        await Configure(Folder(true));
        var noTable = await site.Post("/aspx/Login.aspx", ("txtUserID", "ann"), ("btnLogin", "Login"));
        Assert.Equal(HttpStatusCode.OK, noTable.Status);
        Assert.Contains("Hello World !", noTable.Body);

        // A Data.Config that holds no VFP entry leaves the provider empty.
        File.WriteAllText(Site.DataConfig, "connectionStrings\n");
        Assert.Equal(HttpStatusCode.OK, (await site.Post("/aspx/Login.aspx", ("txtUserID", "ann"), ("btnLogin", "Login"))).Status);
    }

    [Fact]
    public async Task FirstTimeLoginWritesUserAndFingerprint()
    {
        await Configure(Folder(true));
        // Posting __EVENTTARGET as btnFirst raises that control's postback event, as a WebForms
        // link postback does, without a submit button field.
        var first = await site.Post("/aspx/Login.aspx", ("txtUserID", "ann"), ("hidUserFP", "fp1"), ("__EVENTTARGET", "btnFirst"));
        Assert.StartsWith("First Time Login: ann|fp1|", first.Body);
    }

    [Fact]
    public async Task DiskAndCpuWriteTheMachinesNumbers()
    {
        await Configure(Folder(true));
        string disk = (await site.Post("/aspx/Login.aspx", ("btnDisk", "Disk"))).Body;
        Assert.Matches("^Processor ID:[0-9A-F]+<br>VolumeSerialNumber:[0-9A-F]{8}<br><br>", disk);
        // Disk details are checked only when /sys/block has an entry with a device folder, since
        // the WMI stub lists only such entries as disks.
        if (Directory.GetDirectories("/sys/block").Any(d => Directory.Exists(d + "/device")))
            Assert.Matches("0<br>Model:.+<br>Interface:", disk);
        string cpu = (await site.Post("/aspx/Login.aspx", ("btnCPU", "CPU"))).Body;
        // The backreference \1 requires the CPU page to repeat the same eight-digit volume serial
        // after "VolumeSerialNumber,".
        Assert.Matches("^Processor ID:[0-9A-F]+<br>VolumeSerialNumber:([0-9A-F]{8})VolumeSerialNumber,\\1<br>", cpu);
    }

    [Fact]
    public async Task RegisterRefusesAWrongKeyAndTheKeyRequest()
    {
        File.Delete(Site.DataConfig);
        string form = (await site.Get("/aspx/Register.aspx")).Body;
        // The Register form must show the processor ID in hex and prefill txtUser with the running
        // account's name.
        Assert.Matches("id=\"txtSerialNo\">[0-9A-F]+<", form);
        Assert.Contains("value=\"" + Environment.UserName + "\" name=\"txtUser\"", form);

        var wrong = await site.Post("/aspx/Register.aspx", ("txtPID_1", "abc"), ("txtPID_2", "def"), ("txtPID_3", "ghi"), ("txtActivation_Key", "0123"), ("btnSubmit", "Submit"));
        Assert.Equal(2, Count(wrong.Body, "The PID or activation key is wrong."));
        // A wrong key must leave no Data.Config behind, and the page must still open afterwards.
        Assert.False(File.Exists(Site.DataConfig));
        Assert.Equal(HttpStatusCode.OK, (await site.Get("/aspx/Register.aspx")).Status);

        var request = await site.Post("/aspx/Register.aspx", ("txtEmail", "ann@example.org"), ("__EVENTTARGET", "btnRequest"));
        Assert.DoesNotContain("id=\"btnRequest\"", request.Body);
        // The key request must be refused, since the activation service stub always returns false.
        Assert.Equal(2, Count(request.Body, "Your request for an activation key was refused."));

        var online = await site.Post("/aspx/Register.aspx", ("btnOnline", "Register Online"));
        Assert.Equal(HttpStatusCode.OK, online.Status);
    }
}
