using System;
using System.Management;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Encryption of texts, and the activation of the system on this machine.
/// </summary>
public static class Encryption
{
    #region Keys

    private const string Key = "DECRYPTION_KEY_PLACEHOLDER";

    private static SymmetricAlgorithm Cipher(string key)
    {
        byte[] hash = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(key));
        Aes aes = Aes.Create();
        aes.Key = hash;
        aes.IV = MD5.Create().ComputeHash(hash);
        return aes;
    }

    /// <summary>
    /// The activation key of pid on the machine of that serial number.
    /// </summary>
    private static string ActivationKey(string pid, string serial)
    {
        byte[] hash = new HMACSHA256(Encoding.UTF8.GetBytes(Key)).ComputeHash(Encoding.UTF8.GetBytes(pid + "|" + serial));
        return BitConverter.ToString(hash).Replace("-", string.Empty);
    }

    #endregion

    #region Encryption

    /// <summary>
    /// Encrypts text under the class's own key, as Base64.
    /// </summary>
    public static string Encrypt(string text)
    {
        byte[] data = Encoding.UTF8.GetBytes(text);
        using (SymmetricAlgorithm aes = Cipher(Key))
            return Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(data, 0, data.Length));
    }

    /// <summary>
    /// Decrypts what Encrypt returned, with the key given.
    /// </summary>
    public static string Decrypt(string text, string key)
    {
        byte[] data = Convert.FromBase64String(text);
        using (SymmetricAlgorithm aes = Cipher(key))
            return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(data, 0, data.Length));
    }

    #endregion

    #region Machine

    public static string Serial_No
    {
        get { return Wmi("Win32_Processor", "ProcessorId"); }
    }

    public static string RegisteredUser
    {
        get { return Wmi("Win32_OperatingSystem", "RegisteredUser"); }
    }

    public static string Orginization
    {
        get { return Wmi("Win32_OperatingSystem", "Organization"); }
    }

    private static string Wmi(string wmiClass, string property)
    {
        string value = string.Empty;
        foreach (ManagementObject mo in new ManagementObjectSearcher("select * from " + wmiClass).Get())
        {
            value = mo.Properties[property].Value.ToString();
        }
        return value;
    }

    #endregion

    #region Activation

    /// <summary>
    /// Registers pid on this machine in Data.Config when key is its activation key.
    /// </summary>
    public static bool WriteCPU(string pid, string key)
    {
        string serial = Serial_No;
        if (!key.Equals(ActivationKey(pid, serial))) return false;
        ResourceData.DeleteDataString("CPU");
        ResourceData.WriteDataString("CPU|" + pid + "|" + serial + "|" + key + "|");
        return true;
    }

    /// <summary>
    /// True when Data.Config registers this machine with a valid activation key.
    /// </summary>
    public static bool CheckCPU()
    {
        string[] arrData = ResourceData.ReadDataString(string.Empty);
        string serial = Serial_No;
        for (int i = 0; arrData[i] != null; i++)
        {
            string[] cpu = arrData[i].Split('|');
            if (cpu.Length > 3 && cpu[0].Equals("CPU") && cpu[2].Equals(serial) && cpu[3].Equals(ActivationKey(cpu[1], serial)))
                return true;
        }
        return false;
    }

    #endregion
}
