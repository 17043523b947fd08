// Stand-in for the vendor's activation web service (a licence server, which can't be had here): it always refuses.
using System.ComponentModel;

namespace TempTCMSv2Service
{
    public class TCMSv2Service : Component
    {
        public bool SendActivationKey(string application, string hardDiskNo, string serialNo, string user, string organisation, string email)
        {
            return false;
        }
    }
}
